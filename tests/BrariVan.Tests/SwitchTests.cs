/*
 * Runs MainForm.Initialize with driver command lines against a throwaway copy of the sample
 * solution and checks which windows appear, which files get written and what Environment.ExitCode
 * ends as. The constructor copies the sample's Solution folder into a fresh temp folder and points
 * RDB_DIR and RDB_CHANNELS at it. Dispose resets the exit code and deletes the folder. Run starts
 * a WinForms timer that records each visible form as its type name plus its texts, acts on it once
 * if asked, then answers Yes or closes it, so Initialize can return. One test instead starts the
 * built driver as a mono process and stops it through a mailslot folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BrariVan.Tests
{
    /// <summary>
    /// The driver's tool switches as MainForm.Main hands them to Initialize, on a copy of the sample solution
    /// (Model/sample); the dialogs a switch opens are recorded and closed.
    /// </summary>
    public class SwitchTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own GUID-named parent folder, so tests never share a
        /// solution copy; the solution sits in its "Solution" subfolder, and Dispose deletes the
        /// parent.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "brarivan-" + Guid.NewGuid().ToString("N"), "Solution");
        string Drv => Path.Combine(dir, "config.drv");

        public SwitchTests()
        {
            // The sample is found two folders above the test assembly's base directory, so this
            // depends on the build output layout.
            string sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../Model/sample"));
            foreach (string f in Directory.GetFiles(Path.Combine(sample, "Solution"), "*", SearchOption.AllDirectories))
            {
                // The relative part is cut off by length, which assumes '/' separators: sample
                // "/r/Model/sample" and f "/r/Model/sample/Solution/a/b.txt" give "a/b.txt",
                // copied to dir/a/b.txt.
                string to = Path.Combine(dir, f.Substring(sample.Length + "/Solution/".Length));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            // These are set for the whole process. The rdb folder is inside the copy, while the
            // channels file is read straight from the sample, since only its Solution folder is
            // copied.
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(dir, "rdb"));
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(sample, "rdb_channels.txt"));
            // ExitCode is process-wide and several tests assert on it, so a value left by an
            // earlier test is cleared here.
            Environment.ExitCode = 0;
        }

        public void Dispose()
        {
            Environment.ExitCode = 0;
            // Only IOException is swallowed, so a folder still in use is left behind; other
            // exceptions, such as a denied access, still fail the test.
            try { Directory.Delete(Path.GetDirectoryName(dir), true); } catch (IOException) { }
        }

        /// <summary>
        /// Flattens a control tree into one string for Contains checks. It joins the control's
        /// Text, the non-public string instance fields that reflection finds on its runtime type,
        /// the visible grid column headers and every cell's formatted value, then recurses into
        /// child controls. Null field values join as empty text.
        /// </summary>
        static string AllText(Control c) => c.Text + " " + string.Join(" ", c.GetType()
            .GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Where(fi => fi.FieldType == typeof(string)).Select(fi => fi.GetValue(c))) + " "
            + (c is DataGridView g ? string.Join(" ", g.Columns.Cast<DataGridViewColumn>().Where(x => x.Visible).Select(x => x.HeaderText)
                .Concat(g.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>()).Select(x => "" + x.FormattedValue))) + " " : "")
            + string.Join(" ", c.Controls.Cast<Control>().Select(AllText));

        /// <summary>Runs Initialize; every window it shows is recorded as "type: texts" and closed.</summary>
        static bool Run(List<string> shown, params string[] args) => Run(shown, null, args);

        /// <summary>
        /// As Run, with <paramref name="act"/> done once on each window before it is closed. Acting and closing are
        /// posted, so a dialog they open (a question on closing) runs outside the timer's tick and is met by the next one.
        /// </summary>
        static bool Run(List<string> shown, Action<Form> act, params string[] args)
        {
            // A WinForms timer ticks only while a message loop runs, which here means inside the
            // windows Initialize shows modally.
            var timer = new Timer { Interval = 300 };
            // Tracks which forms have had act run on them. Later ticks only record a form again
            // and retry the Yes or close step.
            var seen = new HashSet<Form>();
            timer.Tick += (s, e) =>
            {
                // Hidden forms are neither recorded nor closed.
                Form[] open = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
                // a form still loading (the mapping dialog loads the model behind a loading overlay) is left to finish
                if (open.Any(f => f.GetType().Name == "OverlayForm")) return;
                // A form that stays open across ticks is recorded once per tick, so shown can hold
                // the same window more than once.
                foreach (Form f in open)
                {
                    shown.Add(f.GetType().Name + ": " + AllText(f));
                    bool first = seen.Add(f);
                    // Posting lets the tick handler return first. A modal question raised by act
                    // or Close then runs its own loop, and a later tick finds it there.
                    f.BeginInvoke(new Action(() =>
                    {
                        if (first) act?.Invoke(f);
                        // act may already have closed the form, for example by clicking OK.
                        if (f.IsDisposed || !f.Visible) return;
                        // a question (save the changes?) is answered Yes, so a form that asks on closing does close
                        Button yes = f.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                        if (yes != null) yes.PerformClick(); else f.Close();
                    }));
                }
            };
            timer.Start();
            // The timer is stopped in finally, so no tick reaches windows opened by a later test.
            try { return new MainForm().Initialize(args); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        static void Click(Form f, params string[] buttons)
        {
            // Controls.Find searches all descendants by Name. A missing name or a control that is
            // not a button is skipped silently, and the buttons are clicked in the order given.
            foreach (string b in buttons) (f.Controls.Find(b, true).FirstOrDefault() as Button)?.PerformClick();
        }

        [Fact]
        public void Help_ShowsTheSwitches()
        {
            var shown = new List<string>();
            // With /? Initialize returns false, and the window shown must list the switch names.
            Assert.False(Run(shown, "/?"));
            Assert.Contains(shown, s => s.Contains("/displaymapping") && s.Contains("/updatemodel"));
        }

        [Fact]
        public void MissingDrvFile_ExitsWithOne()
        {
            var shown = new List<string>();
            // A drv path that does not exist sets exit code 1 without showing a single window.
            Assert.False(Run(shown, Path.Combine(dir, "none.drv"), "ADXPRTSComm1"));
            Assert.Equal(1, Environment.ExitCode);
            Assert.Empty(shown);
        }

        [Fact]
        public void DisplayMapping_OpensTheMappingDialog_DebugShowsTheRemoteIndex()
        {
            var shown = new List<string>();
            // Without /d the mapping dialog must not show the Remote Index text; the second run
            // adds /d and expects it.
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/displaymapping"));
            Assert.Contains(shown, s => s.StartsWith("MappingForm") && s.Contains("Model/Speed/o0"));
            Assert.DoesNotContain(shown, s => s.Contains("Remote Index"));
            shown.Clear();
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/displaymapping", "/d"));
            Assert.Contains(shown, s => s.StartsWith("MappingForm") && s.Contains("Remote Index"));
        }

        [Fact]
        public void DisplayDataStore_AddedSettingIsSavedAndShownAgain()
        {
            // Indexing [0] throws if the check box is renamed, which fails the test instead of
            // passing it silently.
            Func<Form, CheckBox> monitor = f => (CheckBox)f.Controls.Find("m_monitorFlagCheckBox", true)[0];
            // Add (the first free ID, 1), "Monitor the data" checked, OK: the setting is saved beside the model
            var shown = new List<string>();
            Assert.False(Run(shown, f =>
            {
                if (!(f is DataStoreSettingForm)) return;
                Click(f, "m_addButton");
                monitor(f).Checked = true;
                Click(f, "m_okButton");
            }, Drv, "ADXPRTSComm1", "/displaydatastore"));
            Assert.Contains(shown, s => s.StartsWith("DataStoreSettingForm"));
            // The first run must write the flag into the model's DataStorageFile.stfx.
            Assert.Contains("<MonitorFlag>true</MonitorFlag>", File.ReadAllText(Path.Combine(dir, "AD-XPRTS/M1Model/DataStorageFile.stfx")));

            // opened again, ID 1 shows the saved setting
            bool? monitored = null;
            // shown is reused uncleared here because only monitored is asserted on.
            Assert.False(Run(shown, f =>
            {
                if (!(f is DataStoreSettingForm)) return;
                ((ListView)f.Controls.Find("m_idListView", true)[0]).Items[0].Selected = true;
                monitored = monitor(f).Checked;
            }, Drv, "ADXPRTSComm1", "/displaydatastore"));
            Assert.True(monitored);
        }

        [Fact]
        public void DisplayDataStore_FormatChangedOnASavedSettingIsSaved()
        {
            var shown = new List<string>();
            // The first run saves a default setting, so the second run edits a setting that
            // already exists on disk.
            Assert.False(Run(shown, f => { if (f is DataStoreSettingForm) Click(f, "m_addButton", "m_okButton"); }, Drv, "ADXPRTSComm1", "/displaydatastore"));
            // opened again, ID 1 selected, DAT chosen, OK
            Assert.False(Run(shown, f =>
            {
                if (!(f is DataStoreSettingForm)) return;
                ((ListView)f.Controls.Find("m_idListView", true)[0]).Items[0].Selected = true;
                ((RadioButton)f.Controls.Find("m_datRadioButton", true)[0]).Checked = true;
                Click(f, "m_okButton");
            }, Drv, "ADXPRTSComm1", "/displaydatastore"));
            Assert.Contains("<DataStoreFileFormat>Dat</DataStoreFileFormat>", File.ReadAllText(Path.Combine(dir, "AD-XPRTS/M1Model/DataStorageFile.stfx")));
        }

        [Fact]
        public void DisplayDirXfer_OpensTheFolderTransferSetup()
        {
            var shown = new List<string>();
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/displaydirxfer"));
            Assert.Contains(shown, s => s.StartsWith("DirXferSetupDialog"));
        }

        [Fact]
        public void DisplayDirXfer_ATypedSourceFolderIsSavedInMacroForm()
        {
            var shown = new List<string>();
            Assert.False(Run(shown, f =>
            {
                if (f.GetType().Name != "DirXferSetupDialog") return;
                // The dialog's controls are private fields read by reflection. A renamed field
                // makes GetField return null and the test throw.
                Func<string, object> field = n => f.GetType().GetField(n, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f);
                ((Button)field("m_addButton")).PerformClick();
                var grid = (DataGridView)field("m_mainDataGridView");
                grid.CurrentCell = grid["SrcDirPathColumn", 0];
                grid.BeginEdit(false);
                // The typed path is the solution folder plus "\Data", and the saved file must hold
                // it as "$SUPPORTDIR\Data".
                grid.EditingControl.Text = dir + "\\Data";
                grid.EndEdit();
                ((Button)field("m_okButton")).PerformClick();
            }, Drv, "ADXPRTSComm1", "/displaydirxfer"));
            // Single throws unless exactly one FolderTransferSetup.xml exists anywhere under the
            // solution.
            string saved = File.ReadAllText(Directory.GetFiles(dir, "FolderTransferSetup.xml", SearchOption.AllDirectories).Single());
            Assert.Contains("<SourceDirPath>$SUPPORTDIR\\Data</SourceDirPath>", saved);
        }

        [Fact]
        public void UpdateCheck_AfterUpdateModel_ModelUpToDate_SilentShowsNothing()
        {
            var silent = new List<string>();
            Assert.False(Run(silent, Drv, "ADXPRTSComm1", "/updatecheck", "/silent"));
            // Before any update, a silent check ends with exit code 2. It is reset because the
            // next run is expected to end with 0.
            Assert.Equal(2, Environment.ExitCode);
            Environment.ExitCode = 0;
            Assert.False(Run(silent, Drv, "ADXPRTSComm1", "/updatemodel", "/s"));
            Assert.Equal(0, Environment.ExitCode);
            // The silent update must create the engine module and copy RT/M1/engine.info into the
            // model folder unchanged.
            Assert.True(File.Exists(Path.Combine(dir, "AD-XPRTS/M1Model/engine.rtmodule")));
            Assert.Equal(File.ReadAllText(Path.Combine(dir, "RT/M1/engine.info")), File.ReadAllText(Path.Combine(dir, "AD-XPRTS/M1Model/engine.info")));
            Assert.False(Run(silent, Drv, "ADXPRTSComm1", "/updatecheck", "/silent"));
            Assert.Equal(0, Environment.ExitCode);
            // All three silent runs together showed no window.
            Assert.Empty(silent);

            var shown = new List<string>();
            // The same update without /s reports its success in a window.
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/updatemodel"));
            Assert.Contains(shown, s => s.Contains("Successfully updating Model"));
        }

        [Fact]
        public void DisplayCanMonitor_NoCanDatabase_SaysSo()
        {
            var shown = new List<string>();
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/displaycanmonitor"));
            Assert.Contains(shown, s => s.Contains("There is no '.tar.gz' file"));
        }

        [Fact]
        public void DisplayDataLog_OpensTheEditorOnTheDlf()
        {
            var shown = new List<string>();
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/displaydatalog"));
            Assert.Equal(0, Environment.ExitCode);
            // the .dlf's target gets its first data log ("DataLog"), whose settings are bound down to the log file name
            Assert.Contains(shown, s => s.StartsWith("TcNgiDataLogView") && s.Contains("DataLog") && s.Contains("$LOGNAME.csv"));
        }

        [Fact]
        public void DisplayDataLog_ClickOnTheNewRowThenTheLogRow_EditorStaysWithTheLog_NoNamelessLogIsSaved()
        {
            // the new data log the editor makes for the .dlf ("DataLog"); the grid's new row, then its row, is clicked, and
            // Register (so the editor asks to save on closing, answered Yes)
            bool? kept = null;
            Assert.False(Run(new List<string>(), f =>
            {
                if (f.GetType().Name != "TcNgiDataLogView") return;
                var grid = (DataGridView)f.Controls.Find("dataGridViewConfig", true)[0];
                // The current cell moves to the grid's new row and back, after which the form must
                // still be open with row 0 still named DataLog.
                grid.CurrentCell = grid[2, grid.NewRowIndex];
                grid.CurrentCell = grid[2, 0];
                kept = f.Visible && "DataLog".Equals(grid[2, 0].Value);
                // OnCellContentClick is protected, so reflection raises the content click on cell
                // (0, 0) directly.
                typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, 0) });
            }, Drv, "ADXPRTSComm1", "/displaydatalog"));
            Assert.True(kept);
            // the row the grid added for its new row, left without a name, is not saved
            string dlf = File.ReadAllText(Path.Combine(dir, "AD-XPRTS/M1Model/DataLog.dlf"));
            // Exactly one data log name is saved, so the row the new-row click added is dropped.
            Assert.Equal(new[] { "DataLog" }, System.Xml.Linq.XDocument.Parse(dlf).Descendants("DataLogName").Select(n => n.Value));
        }

        /// <summary>Types <paramref name="text"/> into a cell of the editor's grid and ends the edit, as Enter does.</summary>
        static bool Type(DataGridView grid, int column, string text)
        {
            grid.CurrentCell = grid[column, 0];
            // BeginEdit(true) selects the cell's text, so the assigned text replaces it. EndEdit
            // returns false when validation refuses the value.
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            return grid.EndEdit();
        }

        [Fact]
        public void DisplayDataLog_NumberTypedAsTheLogName_IsRefusedWithItsMessage_SettingsDisabled()
        {
            // "123" typed over the name of the editor's new data log ("DataLog")
            bool? ended = null, settings = null;
            string error = null;
            Assert.False(Run(new List<string>(), f =>
            {
                if (f.GetType().Name != "TcNgiDataLogView") return;
                var grid = (DataGridView)f.Controls.Find("dataGridViewConfig", true)[0];
                // Typing "123" over the log name must be refused, leave the row's error text set
                // and disable the settings grid.
                ended = Type(grid, 2, "123");
                error = grid.Rows[0].ErrorText;
                settings = f.Controls.Find("dataGridViewSetting", true)[0].Enabled;
                // The edit is cancelled so the refused value does not hold up the closing step.
                grid.CancelEdit();
            }, Drv, "ADXPRTSComm1", "/displaydatalog"));
            Assert.False(ended);
            Assert.Equal("A data log name cannot start with a number.", error);
            Assert.False(settings);
        }

        [Fact]
        public void DisplayDataLog_LogLabelEmptied_IsRefusedWithItsMessage_ConfigsDisabled()
        {
            // a data log with one item, labelled "Speed"; its label is emptied
            var log = new cTALSATORConfig { DataLogName = "Log1" };
            log.Setting.ItemList.Add(new cTALSATORDataItem { DataName = "Model/Speed/o0", LogName = "Speed", DataAttribute = DataAttribute.Signal });
            var target = new cTALSATORTarget { SystemIndex = 0 };
            target.ConfigList.Add(log);
            TcNgiConfigFileAdapter.Save(new List<cTALSATORTarget> { target }, Path.Combine(dir, "AD-XPRTS/M1Model/DataLog.dlf"));
            bool? ended = null, configs = null;
            string error = null;
            Assert.False(Run(new List<string>(), f =>
            {
                if (f.GetType().Name != "TcNgiDataLogView") return;
                var grid = (DataGridView)f.Controls.Find("dataGridViewSetting", true)[0];
                // Column 3 of the settings grid holds the label; emptying it must be refused and
                // disable the config grid.
                ended = Type(grid, 3, "");
                error = grid.Rows[0].ErrorText;
                configs = f.Controls.Find("dataGridViewConfig", true)[0].Enabled;
                grid.CancelEdit();
            }, Drv, "ADXPRTSComm1", "/displaydatalog"));
            Assert.False(ended);
            Assert.Equal("Enter a log label name.", error);
            Assert.False(configs);
        }

        [Fact]
        public void DisplayDataLog_NewRowCurrentOnClosing_NoNamelessLogIsSaved()
        {
            // Register on the log ("DataLog"), so the editor asks to save on closing (answered Yes); the grid's new row is
            // clicked, the row it adds is named MyLog, then the new row is clicked again and left empty, still the current
            // row when the editor closes
            Assert.False(Run(new List<string>(), f =>
            {
                if (f.GetType().Name != "TcNgiDataLogView") return;
                var grid = (DataGridView)f.Controls.Find("dataGridViewConfig", true)[0];
                typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, 0) });
                // Row 1 is the row the grid added when its new row was clicked. After naming it
                // MyLog the new row becomes current again and stays so until the editor closes.
                grid.CurrentCell = grid[2, grid.NewRowIndex];
                grid.CurrentCell = grid[2, 1];
                grid.CurrentCell.Value = "MyLog";
                grid.CurrentCell = grid[2, grid.NewRowIndex];
            }, Drv, "ADXPRTSComm1", "/displaydatalog"));
            string dlf = File.ReadAllText(Path.Combine(dir, "AD-XPRTS/M1Model/DataLog.dlf"));
            // Both named logs are saved, in grid order, and the empty new row is not.
            Assert.Equal(new[] { "DataLog", "MyLog" }, System.Xml.Linq.XDocument.Parse(dlf).Descendants("DataLogName").Select(n => n.Value));
        }

        [Fact]
        public void DisplayRelayPanel_ShowsTheRelayCfgOfTheIOFolder_ExitsTwoWithoutOne()
        {
            var shown = new List<string>();
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/displayrelaypanel"));
            Assert.Equal(0, Environment.ExitCode);
            Assert.Contains(shown, s => s.StartsWith("fTALSATORExecutePanel") && s.Contains("SignalName General Sig1 OFF"));

            // Without the relay configuration file the panel reports it and the exit code becomes
            // 2.
            File.Delete(Path.Combine(dir, "AD-XPRTS/M1Model/IO/M1.relaycfg"));
            shown.Clear();
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/displayrelaypanel"));
            Assert.Equal(2, Environment.ExitCode);
            Assert.Contains(shown, s => s.Contains("There is not a Relay configuratin file."));
        }

        [Fact]
        public void LogLevel_TheRunningDriverLogsTheLevelGiven()
        {
            // the driver itself (no tool switch) in a process of its own, with no target address (so it connects to
            // no target stand-in that another test runs); /l 16 adds Information3 to the default log levels
            File.WriteAllLines(Drv, File.ReadAllLines(Drv).Where(l => !l.Contains(",ETHERNET_INET,")));
            // The mailslot folder sits beside the Solution folder under the temp parent, so
            // Dispose removes it as well.
            string slots = Path.Combine(Path.GetDirectoryName(dir), "mailslots"), logs = Path.Combine(dir, "logs");
            // The built driver is taken from out/BrariVan.exe two folders above the test's base
            // directory and started with log level 16, /s and /d.
            var info = new ProcessStartInfo("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../out/BrariVan.exe")}\" \"{Drv}\" ADXPRTSComm1 /l 16 /s /d")
            {
                UseShellExecute = false,
            };
            info.EnvironmentVariables["MAILSLOT_DIR"] = slots;
            // MONO_IOMAP=all asks Mono to map Windows-style separators and letter case in file
            // paths.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process driver = Process.Start(info))
            {
                try
                {
                    // The logs are read with FileShare.ReadWrite because the running driver still
                    // holds them open for writing.
                    Func<string> log = () => string.Concat(Directory.GetFiles(logs, "*.log").Select(f =>
                    {
                        using (var r = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) return r.ReadToEnd();
                    }));
                    var wait = Stopwatch.StartNew();
                    while (!log().Contains("Opened driver mailslot") && !driver.HasExited && wait.Elapsed.TotalSeconds < 120) System.Threading.Thread.Sleep(200);
                    // Before DIE no Information3 line may be logged yet.
                    Assert.DoesNotContain("| INFO3 ", log());

                    // DIE through the driver's mailslot (a message file of the mailslot stand-in); the relay control
                    // logs its ending at Information3
                    string slot = Path.Combine(slots, "adxprtscomm1"), tmp = Path.Combine(slot, "die.tmp");
                    // The message is written under a temporary name first and then moved, so the
                    // slot never holds a half-written .msg file.
                    File.WriteAllText(tmp, "DIE");
                    // The name starts with the UTC tick count padded to 19 digits, so message file
                    // names sort in time order.
                    File.Move(tmp, Path.Combine(slot, DateTime.UtcNow.Ticks.ToString("D19") + "-0-0.msg"));
                    // The driver gets 60 seconds to end after DIE, and must exit with code 0.
                    Assert.True(driver.WaitForExit(60000));
                    Assert.Equal(0, driver.ExitCode);
                    Assert.Contains("| INFO3   | cTALSATORRelayControl.PreTerminate", log());
                }
                finally
                {
                    // On any failure path a still-running driver is killed and waited for, so no
                    // stray process outlives the test.
                    if (!driver.HasExited)
                    {
                        driver.Kill();
                        driver.WaitForExit();
                    }
                }
            }
        }

        [Fact]
        public void DisplayRemapping_NothingLost_EndsWithoutPrompt()
        {
            var shown = new List<string>();
            // When remapping loses nothing, Initialize ends with exit code 0 and shows no window.
            Assert.False(Run(shown, Drv, "ADXPRTSComm1", "/displayremapping"));
            Assert.Equal(0, Environment.ExitCode);
            Assert.Empty(shown);
        }
    }
}
