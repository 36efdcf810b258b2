/*
 * Exercises calneNixRTManagementTool's App, MainForm, TimeZoneSelectionForm and calneNixExplorer
 * against the target program that the shared TargetFixture runs on 127.0.0.1. Results are checked
 * both through the tool's API and through the files the target leaves in the fixture's Root. Tests
 * create project folders, scripts and settings files under Root before acting, and several restore
 * what they change, because Root and static settings outlive each test. Private handlers and
 * controls are reached through H, and confirmation boxes are answered by H.AnswerMessageBoxes.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NordaTec.calneNixRT.Utility.calneNixRTManagementTool;
using Xunit;

namespace Small.Tests
{
    [Collection("target")]
    public class RTToolTests
    {
        private readonly TargetFixture m_target;

        public RTToolTests(TargetFixture target)
        {
            m_target = target;
            // xUnit makes a new instance for every test, so P1 and P2 are written before each one;
            // WriteAllText overwrites, so the repetition is harmless.
            foreach (string p in new[] { "P1", "P2" }) {
                Directory.CreateDirectory(Path.Combine(target.Root, "home/and/vcrproject", p));
                File.WriteAllText(Path.Combine(target.Root, "home/and/vcrproject", p, "vcrpjfile.vcrapf"), "");
            }
        }

        /// <summary>
        /// Log lines of the App built by ConnectedApp, used as assertion messages.
        /// </summary>
        private readonly List<string> m_log = new List<string>();

        private App ConnectedApp()
        {
            App app = new App(1);
            app.m_SetLogMessageEvent += (s, e) => m_log.Add(e.LogMessage);
            app.m_ChangeTargetStatusEvent += (s, e) => { };
            app.SetTargetName(0, "rt1");
            app.SetIPAddress(0, "127.0.0.1");
            Assert.True(app.TargetConnect(0));
            return app;
        }

        [Fact]
        public void StatusListsProjectsAndStartupProjectCanBeSet()
        {
            App app = ConnectedApp();
            // The test starts from no startup project, -1, which ReadStatus must report back
            // before P2 is chosen.
            app.SetStartupProjectIdx(0, -1);
            Assert.True(app.ReadStatus(0));
            List<string> projects = app.GetProjectList(0);
            Assert.Contains("P1", projects);
            Assert.Contains("P2", projects);
            Assert.Equal(-1, app.GetStartupProjectIdx(0));
            // P2's index is taken from the list ReadStatus returned, so the test holds whatever
            // order that list has.
            int p2 = projects.IndexOf("P2");
            app.SetStartupProjectIdx(0, p2);
            Assert.True(app.ReadStatus(0));
            Assert.Equal("P2", app.GetProjectList(0)[app.GetStartupProjectIdx(0)]);
            // True because the fixture's ismdlload prints a loaded module line.
            Assert.True(app.GetIsModelLoad(0));
        }

        [Fact]
        public void StatusGridListsTheSystemSettingProjectWithoutADeleteButton()
        {
            // SystemSetting stays in Root after this test, so later tests in the collection list
            // it as well.
            Directory.CreateDirectory(Path.Combine(m_target.Root, "home/and/vcrproject/SystemSetting"));
            File.WriteAllText(Path.Combine(m_target.Root, "home/and/vcrproject/SystemSetting/vcrpjfile.vcrapf"), "");
            using (MainForm form = new MainForm()) {
                // MainForm builds its own App in the private field m_app; only the address is set
                // before connecting it.
                App app = (App)H.Get(form, "m_app");
                app.SetIPAddress(0, "127.0.0.1");
                Assert.True(app.TargetConnect(0));
                H.Call(form, "ReadStatus", 0);
                DataGridView grid = (DataGridView)H.Get(form, "dgvProjectList");
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "SystemSetting");
                // The delete column's cell in this row must be a plain text cell, not a button
                // cell.
                Assert.IsType<DataGridViewTextBoxCell>(row.Cells[((DataGridViewColumn)H.Get(form, "columnDeleteButton")).Index]);
            }
        }

        [Fact]
        public void StatusShowsRunningOnlyForARunningProject()
        {
            App app = ConnectedApp();
            Assert.True(app.ReadStatus(0));
            Assert.Equal(-1, app.GetRunningProjectIdx(0));
            string vcradx = Path.Combine(m_target.Root, "home/and/vcr/VCRADX");
            Directory.CreateDirectory(Path.GetDirectoryName(vcradx));
            File.WriteAllText(vcradx, "#!/bin/sh\nwhile sleep 1; do :; done\n");
            Process.Start("chmod", "+x \"" + vcradx + "\"").WaitForExit();
            // A looping script named VCRADX is run with P2's project file as its argument;
            // ReadStatus is expected to see this process and report P2 as running.
            ProcessStartInfo psi = new ProcessStartInfo(vcradx, "\"" + Path.Combine(m_target.Root, "home/and/vcrproject/P2/vcrpjfile.vcrapf") + "\"") { UseShellExecute = false };
            using (Process project = Process.Start(psi)) {
                try {
                    Assert.True(app.ReadStatus(0));
                    Assert.Equal("P2", app.GetProjectList(0)[app.GetRunningProjectIdx(0)]);
                } finally {
                    // The kill sits in finally so the endless loop never outlives the test, even
                    // when an assertion fails.
                    project.Kill();
                    project.WaitForExit();
                }
            }
        }

        [Fact]
        public void DeleteProjectRemovesItAfterConfirmation()
        {
            Directory.CreateDirectory(Path.Combine(m_target.Root, "home/and/vcrproject/Old"));
            File.WriteAllText(Path.Combine(m_target.Root, "home/and/vcrproject/Old/vcrpjfile.vcrapf"), "");
            App app = ConnectedApp();
            Assert.True(app.ReadStatus(0));
            // DeleteProject's confirmation box is answered Yes while it is open; disposing the
            // timer ends the automatic answers.
            using (H.AnswerMessageBoxes(DialogResult.Yes))
                Assert.True(app.DeleteProject(0, app.GetProjectList(0).IndexOf("Old")), string.Join("\n", m_log));
            Assert.False(Directory.Exists(Path.Combine(m_target.Root, "home/and/vcrproject/Old")));
        }

        [Fact]
        public void IViewPackageReadsTheIViewVersion()
        {
            File.WriteAllText(Path.Combine(m_target.Root, "home/and/daemon/iview_version"), "NordaTec iView Runtime ver02.01.000\n20261201\n");
            App app = ConnectedApp();
            // PackageType is static, so VIEW is set only around ReadInfo, and TEST is put back in
            // finally for the other tests.
            NordaTec.VELBELIA.Utility.TargetManager.PackageType = NordaTec.VELBELIA.Utility.TargetManager.PACKAGE_TYPE.VIEW;
            try {
                Assert.True(app.ReadInfo(0));
            } finally {
                NordaTec.VELBELIA.Utility.TargetManager.PackageType = NordaTec.VELBELIA.Utility.TargetManager.PACKAGE_TYPE.TEST;
            }
            ListViewItem row = app.GetSoftwareInfoList(0)[0];
            // The text before ver becomes the name, ver02.01.000 becomes 2.1.0 with its leading
            // zeros dropped, and the second line's digits are shown as year-month-day with dashes.
            Assert.Equal("NordaTec iView Runtime", row.SubItems[0].Text);
            Assert.Equal("2.1.0", row.SubItems[1].Text);
            Assert.Equal("2026-12-01", row.SubItems[2].Text);
        }

        [Fact]
        public void TimeZoneIsAppliedOnTheTarget()
        {
            App app = ConnectedApp();
            using (TimeZoneSelectionForm f = new TimeZoneSelectionForm(app, 0, "UTC"))
            using (H.AnswerMessageBoxes(DialogResult.OK)) {
                ((ComboBox)H.Get(f, "comboTimeZone")).Text = "Asia/Tokyo";
                // The click handler is called directly with a null sender; the message boxes it
                // shows are answered OK.
                H.Call(f, "btnApplyTimeZone_Click", null, System.EventArgs.Empty);
                Assert.True(f.TimeZoneApplied);
                Assert.Equal("Asia/Tokyo", f.SelectedTimeZone);
            }
            // The target keeps the zone as one line in etc/timezone under Root.
            Assert.Equal("Asia/Tokyo", File.ReadAllText(Path.Combine(m_target.Root, "etc/timezone")).Trim());
        }

        [Fact]
        public void SetDateSetsTheTargetClockToThisComputersTime()
        {
            // With this offset file in place, the target's date is expected to differ from this
            // computer's until the click sets it.
            File.WriteAllText(Path.Combine(m_target.Root, "etc/clock-offset"), "-31536000");
            App app = ConnectedApp();
            using (TimeZoneSelectionForm f = new TimeZoneSelectionForm(app, 0, "UTC"))
            using (H.AnswerMessageBoxes(DialogResult.OK)) {
                H.Call(f, "btnSetDate_Click", null, System.EventArgs.Empty);
                Assert.True(f.DateApplied);
            }
            string[] now = app.RunCmd(0, "date '+%Y-%m-%d %H:%M:%S'");
            // Both values are local wall-clock times; the target's date output is parsed and must
            // lie within 5 s of DateTime.Now.
            Assert.InRange((System.DateTime.Now - System.DateTime.Parse(now[0])).TotalSeconds, -5, 5);
        }

        [Fact]
        public void SetDateSetsTheTargetClockRightInAnotherTimeZone()
        {
            string zone = Path.Combine(m_target.Root, "usr/share/zoneinfo/Asia/Tokyo");
            string standIn = File.ReadAllText(zone);
            // A real zoneinfo file replaces the fixture's four-byte one so the target can apply
            // the zone; standIn holds the old content for finally.
            File.Copy("/usr/share/zoneinfo/Asia/Tokyo", zone, true);
            File.WriteAllText(Path.Combine(m_target.Root, "etc/clock-offset"), "-31536000");
            App app = ConnectedApp();
            try {
                using (TimeZoneSelectionForm f = new TimeZoneSelectionForm(app, 0, "UTC"))
                using (H.AnswerMessageBoxes(DialogResult.OK)) {
                    ((ComboBox)H.Get(f, "comboTimeZone")).Text = "Asia/Tokyo";
                    H.Call(f, "btnApplyTimeZone_Click", null, System.EventArgs.Empty);
                    // The zone is applied before the date, so setting the date must take
                    // Asia/Tokyo into account.
                    H.Call(f, "btnSetDate_Click", null, System.EventArgs.Empty);
                }
                string[] seconds = app.RunCmd(0, "date +%s");
                // date +%s gives seconds since the Unix epoch, which do not depend on the zone, so
                // any zone mix-up shows up as hours of difference.
                Assert.InRange(System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - long.Parse(seconds[0]), -5, 5);
            } finally {
                File.WriteAllText(zone, standIn);
            }
        }

        [Fact]
        public void CopyToUsbDriveFailsWhenTheUploadFails()
        {
            App app = ConnectedApp();
            // Bench1.zip is never created in the fresh temp folder, so the upload fails and
            // CopyToUsbDrive must return false.
            Assert.False(app.CopyToUsbDrive(0, Path.Combine(H.TempDir(), "Bench1.zip"), "sdb1"));
            Assert.Contains("Error uploading file Bench1.zip", m_log);
        }

        [Theory]
        [InlineData("../etc/passwd")]
        [InlineData("UTC'; reboot")]
        public void TimeZoneNamesAreChecked(string name)
        {
            // A relative path that climbs out of the zone folder, and a name carrying a quote and
            // a second shell command, must both be refused.
            Assert.False(TimeZoneSelectionForm.IsValidLinuxTimeZone(name));
        }
    }
}

namespace Small.Tests
{
    [Collection("target")]
    public class RTExplorerTests
    {
        private readonly TargetFixture m_target;

        public RTExplorerTests(TargetFixture target)
        {
            m_target = target;
        }

        /// <summary>
        /// Unlike TargetFixture.Script, which writes only into bin, this takes a path relative to
        /// Root and creates its folders.
        /// </summary>
        private void TargetScript(string path, string body)
        {
            string file = Path.Combine(m_target.Root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "#!/bin/sh\n" + body + "\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + file + "\"").WaitForExit();
        }

        private static string CommandLine(Process p)
        {
            // cmdline holds the arguments, each ended by NUL; a process that has exited in the
            // meantime yields an empty string.
            try { return File.ReadAllText("/proc/" + p.Id + "/cmdline"); } catch (IOException) { return ""; }
        }

        [Fact]
        public void ExplorerShowsLogsProgramsNetworkAndSolutions()
        {
            // calnenix-cmd answers eth-ls with one Linux and one real-time interface, and usb-ls
            // with one drive.
            TargetScript("usr/sbin/calnenix-cmd", "case \"$1\" in eth-ls) echo 'eth0 1 1 127.0.0.1/24 127.0.0.255'; echo 'rteth0 1 1 10.0.0.1 10.0.0.255';; usb-ls) echo 'sdb1,USBSTICK';; esac");
            TargetScript("usr/sbin/calnenix-rtnet", "echo \"$@\" >> \"$HOME/rtnet.log\"");
            // The rtnet logger is placed in both usr/sbin and bin so either lookup finds it; it
            // appends its arguments to rtnet.log in $HOME, which the last assertion reads under
            // Root.
            TargetScript("bin/calnenix-rtnet", "echo \"$@\" >> \"$HOME/rtnet.log\"");
            // ps reports one process whose command is itestlisten_64.xenomai, which the Programs
            // branch must show as itestlisten.
            TargetScript("usr/bin/ps", "echo 'root 100 0.0 0.1 1000 200 ? S 10:00 0:00 /home/and/itestrt/execute/itestlisten_64.xenomai -d'");
            Directory.CreateDirectory(Path.Combine(m_target.Root, "home/and/itestrt/logs"));
            File.WriteAllText(Path.Combine(m_target.Root, "home/and/itestrt/logs/rt.log"), "started");
            string systemDir = H.TempDir();
            Directory.CreateDirectory(Path.Combine(systemDir, "Bench1"));
            File.WriteAllText(Path.Combine(systemDir, "Bench1", "powertek.ini"), "");
            System.Environment.SetEnvironmentVariable("SYSTEMDIR", systemDir);

            App app = new App(1);
            app.m_SetLogMessageEvent += (s, e) => { };
            app.m_ChangeTargetStatusEvent += (s, e) => { };
            app.SetTargetName(0, "rt1");
            app.SetIPAddress(0, "127.0.0.1");
            Assert.True(app.TargetConnect(0));
            using (calneNixExplorer f = new calneNixExplorer()) {
                f.Init(app, 0);
                TreeView tv = (TreeView)H.Get(f, "tvExplorer");
                TreeNode rt = tv.Nodes["RT"];
                Assert.NotNull(rt.Nodes["Logs"].Nodes["rt.log"]);
                Assert.NotNull(rt.Nodes["Programs"].Nodes["itestlisten"]);
                Assert.NotNull(rt.Nodes["Network"].Nodes["eth0"]);
                Assert.Equal("Bench1", tv.Nodes["SystemDir"].Nodes[0].Text);

                // Get Log File copies the log to the temp folder and opens it with notepad.exe, found in the
                // folder the programs are started from (the repository root)
                string cwd = System.Environment.CurrentDirectory;
                // The working folder is switched only for the click and put back right after it.
                System.Environment.CurrentDirectory = Path.GetDirectoryName(H.Out);
                H.Call(f, "GetLogFile_Click", new ToolStripMenuItem { Tag = rt.Nodes["Logs"].Nodes["rt.log"] }, System.EventArgs.Empty);
                System.Environment.CurrentDirectory = cwd;
                Process notepad = null;
                // Waits up to 30 s for a process whose command line ends with the opener and the
                // copied log in the temp folder; GetTempPath ends with a separator, so rt.log is
                // appended directly. The status label's text serves as the failure message.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => (notepad = Process.GetProcesses().FirstOrDefault(p =>
                    CommandLine(p).EndsWith("\0notepad.exe\0" + Path.GetTempPath() + "rt.log\0"))) != null, 30000), ((ToolStripStatusLabel)H.Get(f, "tsslStatus")).Text);
                notepad.Kill();
                notepad.WaitForExit();

                // an interface is moved before the refresh timer has read its properties
                ToolStripMenuItem move = new ToolStripMenuItem { Tag = rt.Nodes["Network"].Nodes["rteth0"] };
                H.Call(f, "MoveToLinux_Click", move, System.EventArgs.Empty);
                Assert.Equal("Moved interface to Linux", ((ToolStripStatusLabel)H.Get(f, "tsslStatus")).Text);
            }
            // This is checked after the form is disposed: the move must have called calnenix-rtnet
            // with ifdisable rteth0.
            Assert.Contains("ifdisable rteth0", File.ReadAllText(Path.Combine(m_target.Root, "rtnet.log")));
        }
    }
}
