using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BrariVan.Tests
{
    /// <summary>
    /// The driver's tool switches as MainForm.Main hands them to Initialize, on a copy of the sample solution
    /// (043_Model/sample); the dialogs a switch opens are recorded and closed.
    /// </summary>
    public class SwitchTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "brarivan-" + Guid.NewGuid().ToString("N"), "Solution");
        string Drv => Path.Combine(dir, "config.drv");

        public SwitchTests()
        {
            string sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../043_Model/sample"));
            foreach (string f in Directory.GetFiles(Path.Combine(sample, "Solution"), "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(dir, f.Substring(sample.Length + "/Solution/".Length));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(dir, "rdb"));
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(sample, "rdb_channels.txt"));
            Environment.ExitCode = 0;
        }

        public void Dispose()
        {
            Environment.ExitCode = 0;
            try { Directory.Delete(Path.GetDirectoryName(dir), true); } catch (IOException) { }
        }

        static string AllText(Control c) => c.Text + " " + string.Join(" ", c.GetType()
            .GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Where(fi => fi.FieldType == typeof(string)).Select(fi => fi.GetValue(c))) + " "
            + string.Join(" ", c.Controls.Cast<Control>().Select(AllText));

        /// <summary>Runs Initialize; every window it shows is recorded as "type: texts" and closed.</summary>
        static bool Run(List<string> shown, params string[] args)
        {
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray())
                {
                    shown.Add(f.GetType().Name + ": " + AllText(f));
                    f.Close();
                }
            };
            timer.Start();
            try { return new MainForm().Initialize(args); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        [Fact]
        public void Help_ShowsTheSwitches()
        {
            var shown = new List<string>();
            Assert.False(Run(shown, "/?"));
            Assert.Contains(shown, s => s.Contains("/displaymapping") && s.Contains("/updatemodel"));
        }

        [Fact]
        public void MissingDrvFile_ExitsWithOne()
        {
            var shown = new List<string>();
            Assert.False(Run(shown, Path.Combine(dir, "none.drv"), "ADXPRTSComm1"));
            Assert.Equal(1, Environment.ExitCode);
            Assert.Empty(shown);
        }

        [Fact]
        public void DisplayMapping_OpensTheMappingDialog()
        {
            var shown = new List<string>();
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/displaymapping"));
            Assert.Contains(shown, s => s.StartsWith("MappingForm"));
        }

        [Fact]
        public void DisplayDataStore_OpensTheDataStoreSetting()
        {
            var shown = new List<string>();
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/displaydatastore"));
            Assert.Contains(shown, s => s.StartsWith("DataStoreSettingForm"));
        }

        [Fact]
        public void DisplayDirXfer_OpensTheFolderTransferSetup()
        {
            var shown = new List<string>();
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/displaydirxfer"));
            Assert.Contains(shown, s => s.StartsWith("DirXferSetupDialog"));
        }

        [Fact]
        public void UpdateCheck_AfterUpdateModel_ModelUpToDate()
        {
            var shown = new List<string>();
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/updatecheck", "/silent"));
            Assert.Equal(2, Environment.ExitCode);
            Environment.ExitCode = 0;
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/updatemodel", "/silent"));
            Assert.Equal(0, Environment.ExitCode);
            Assert.True(File.Exists(Path.Combine(dir, "AD-XPRTS/M1Model/engine.rtmodule")));
            Assert.Equal(File.ReadAllText(Path.Combine(dir, "RT/M1/engine.info")), File.ReadAllText(Path.Combine(dir, "AD-XPRTS/M1Model/engine.info")));
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/updatecheck", "/silent"));
            Assert.Equal(0, Environment.ExitCode);
        }

        [Fact]
        public void DisplayCanMonitor_NoCanDatabase_SaysSo()
        {
            var shown = new List<string>();
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/displaycanmonitor"));
            Assert.Contains(shown, s => s.Contains("There is no '.tar.gz' file"));
        }

        [Fact]
        public void DisplayRemapping_NothingLost_EndsWithoutPrompt()
        {
            var shown = new List<string>();
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/displayremapping"));
            Assert.Equal(0, Environment.ExitCode);
            Assert.Empty(shown);
        }
    }
}
