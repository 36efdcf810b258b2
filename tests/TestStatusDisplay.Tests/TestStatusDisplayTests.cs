/*
 * Drives the TestStatusDisplay main window inside the test process against a copy of a sample
 * solution. xUnit creates a new instance of the class for each test, so the constructor copies the
 * solution to a fresh root and points environment variables (support dir, ini, mailslot dir, RDB
 * dir, channel lists) at it, and Dispose undoes the static state shared between tests: the
 * program's mailslot, the open Solution, the INI macro and the RDB connection. Tests write the
 * TestStatus struct file, then call Start, which repeats the program's own setup and shows
 * frmMain. Messages from the interpreter are posted by a shell process into the slot directory.
 * Messages the window sends out are caught by opening the data engine's slot. Pump runs the
 * WinForms message loop until a condition holds or a timeout passes, and the assertions that
 * follow report any failure.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Console.Shared;
using SolutionData;
using TestStatusDisplay;
using Xunit;

namespace TestStatusDisplay.Tests
{
    /// <summary>VCL Scope over a copy of the sample solution, with the interpreter's TestStatus struct written to the RDB stand-in.</summary>
    public class TestStatusDisplayTests : IDisposable
    {
        /// <summary>
        /// One root per test instance; the solution, mailslots, RDB files and channel list all live
        /// under it and are deleted in Dispose.
        /// </summary>
        readonly string _Root = Path.Combine(Path.GetTempPath(), "tsd-tests-" + Guid.NewGuid().ToString("N"));
        readonly string _Dir;
        /// <summary>
        /// The program class is looked up by name from frmMain's assembly, so its non-public static
        /// fields can be reached through reflection.
        /// </summary>
        static readonly Type ProgramType = typeof(frmMain).Assembly.GetType("TestStatusDisplay.Program");
        /// <summary>
        /// A static field of the program, so every test uses the same mailslot object; Dispose
        /// closes it so the next test can open it again.
        /// </summary>
        static MailslotHelper Slot => (MailslotHelper)ProgramType.GetField("MyMailslot", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        /// <summary>
        /// Set by Start; Dispose closes it if the test has not already done so.
        /// </summary>
        frmMain _Main;

        public TestStatusDisplayTests()
        {
            _Dir = Path.Combine(_Root, "Sample");
            INI.SetMacro("SupportDir", null);   // a solution opened before set it
            Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "solution"), _Dir);
            Environment.SetEnvironmentVariable("SUPPORTDIR", _Dir);
            // Points the application at the copied zenrelia.ini instead of any installed one.
            Environment.SetEnvironmentVariable("ZENRELIA_INI", Path.Combine(_Dir, "zenrelia.ini"));
            // Mailslots are kept as directories under the root; SendFromOtherProcess writes into
            // the teststatusdisplay one.
            Environment.SetEnvironmentVariable("MAILSLOT_DIR", Path.Combine(_Root, "ms"));
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(_Root, "rdb"));
            Directory.CreateDirectory(Path.Combine(_Root, "rdb"));
            // Test channels as lines of name, group and dEU value: the performance test expects
            // the scan time of 2.5 and the count of 7, and the watch test needs Voltage as a
            // virtual output.
            File.WriteAllText(Path.Combine(_Root, "channels.txt"), "voSysExecScanTime, System, dEU=2.5\nvoSysTotalCounts, System, dEU=7\nVoltage, Virtual Output, dEU=3.5\n");
            // Two channel lists joined with ':', the one shipped beside the tests first and then
            // this test's own file.
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rdb_channels.txt") + ":" + Path.Combine(_Root, "channels.txt"));
        }

        public void Dispose()
        {
            if (_Main != null && !_Main.IsDisposed)
                _Main.Close();
            Slot.Close();
            // Solution is static; it is reset only if it still holds this test's copy.
            if (Solution.Dir == _Dir) Solution.Reset();
            INI.SetMacro("SupportDir", null);
            RDB.RDBDisconnect();
            Environment.SetEnvironmentVariable("RDB_CHANNELS", null);
            // The delete may fail while files are still held; the leftover temp directory is
            // ignored.
            try { Directory.Delete(_Root, true); } catch (IOException) { }
        }

        /// <summary>
        /// Recursive copy: files of From first, then each subdirectory under the same name in To;
        /// it fails if a target file already exists, which cannot happen for a fresh root.
        /// </summary>
        static void Copy(string From, string To)
        {
            Directory.CreateDirectory(To);
            foreach (string f in Directory.GetFiles(From)) File.Copy(f, Path.Combine(To, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(From)) Copy(d, Path.Combine(To, Path.GetFileName(d)));
        }

        /// <summary>The running procedures as the interpreter publishes them: name, start mode, seconds, script line, status, parent.</summary>
        void WriteTestStatus(params (string Name, short Mode, float Secs, short Line, short Status, string Parent)[] Tests)
        {
            // The struct always has 50 slots per array, whatever the number of tests; unused slots
            // are written as zeros.
            const int N = 50;
            // File.Create truncates any earlier file, so each call replaces the whole status the
            // window reads.
            using (var w = new BinaryWriter(File.Create(Path.Combine(_Root, "rdb", "TestStatus.struct"))))
            {
                // The count of used slots comes first, followed by one fixed-length array per
                // field in column order.
                w.Write(Tests.Length);
                // Names are stored as their TestInfo.hashid value, not as text; the window matches
                // them back through the same hash.
                for (int i = 0; i < N; i++) w.Write(i < Tests.Length ? TestInfo.hashid(Tests[i].Name) : 0);
                for (int i = 0; i < N; i++) w.Write(i < Tests.Length ? Tests[i].Mode : (short)0);
                for (int i = 0; i < N; i++) w.Write(i < Tests.Length ? Tests[i].Secs : 0f);
                for (int i = 0; i < N; i++) w.Write(i < Tests.Length ? Tests[i].Line : (short)0);
                for (int i = 0; i < N; i++) w.Write(i < Tests.Length ? Tests[i].Status : (short)0);
                // A procedure without a parent gets 0 in the parent array.
                for (int i = 0; i < N; i++) w.Write(i < Tests.Length && Tests[i].Parent != null ? TestInfo.hashid(Tests[i].Parent) : 0);
                // Distinct non-zero values for used slots, zero for the rest.
                for (int i = 0; i < N; i++) w.Write(i < Tests.Length ? 1000 + i : 0);   // thread addresses
                // 24 zero bytes complete the struct after the arrays.
                w.Write(new byte[6 * 2 + 2 * 4 + 4]);
            }
        }

        /// <summary>What Program.Main does before it shows the main window (behind the mailslot it owns).</summary>
        frmMain Start()
        {
            // The window expects to own the slot, as the running program would; a second Open
            // while it is held fails the test.
            Assert.True(Slot.Open());
            // Sets the program's private SupportDir from INI.Read of $SUPPORTDIR, the value Main
            // would have stored.
            ProgramType.GetField("SupportDir", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, INI.Read("dummy", "$SUPPORTDIR", ""));
            // The test information and the solution are read from the copy before the window is
            // created, since frmMain uses both.
            TestInfo.Read(_Dir);
            Solution.Open(_Dir, "", false);
            // 0 means the connection to the RDB directory succeeded.
            Assert.Equal(0, RDB.RDBConnect("."));
            _Main = new frmMain();
            _Main.Show();
            return _Main;
        }

        /// <summary>
        /// Application.DoEvents handles pending window messages on the test thread, so timers and
        /// slot polling run between checks; Pump itself never fails and just returns once Ms has
        /// passed.
        /// </summary>
        static void Pump(Func<bool> Until, int Ms = 15000)
        {
            var end = DateTime.Now.AddMilliseconds(Ms);
            while (!Until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Posts Text to the TestStatusDisplay slot from a shell, as the interpreter does.</summary>
        void SendFromOtherProcess(string Text)
        {
            // The receiving slot's directory; messages are files ending in .msg.
            string dir = Path.Combine(_Root, "ms", "teststatusdisplay");
            // Text and the directory become $0 and $1 of the shell script, each inside single
            // quotes, so Text must not contain a single quote. The message is written to a .tmp
            // name and then renamed to .msg, so the reader never sees a half-written file.
            // Nanosecond time and the shell's process id make the name unique.
            var psi = new ProcessStartInfo("/bin/sh", "-c 'n=$(date +%s%N)-$$-1; printf \"%s\" \"$0\" > \"$1/$n.tmp\" && mv \"$1/$n.tmp\" \"$1/$n.msg\"' '" + Text + "' '" + dir + "'")
            { UseShellExecute = false };
            // Waits for the shell, so the message file exists before the caller starts pumping.
            using (var p = Process.Start(psi))
                p.WaitForExit();
        }

        /// <summary>
        /// Finds the one DataGridView named Name anywhere in the form and casts its DataSource to
        /// T; Single throws if there is none or more than one.
        /// </summary>
        static T Grid<T>(Form Form, string Name) => (T)((DataGridView)Form.Controls.Find(Name, true).Single()).DataSource;

        /// <summary>
        /// Returns null while no open procedure window has that name.
        /// </summary>
        static frmProcDlg ProcWindow(frmMain Main, string Name) =>
            Main.MdiChildren.OfType<frmProcDlg>().FirstOrDefault(f => f.ProcedureName == Name);

        [Fact]
        public void RunningProceduresOfTheTestStatusStructAreListedAndEndedOnesDroppedForTheirParent()
        {
            WriteTestStatus(("Startup", 2, 12.5f, 2, 3, null), ("Shutdown", 3, 1.25f, 1, 2, "Startup"));
            var main = Start();
            // The window polls the struct file, so the rows appear only after pumping.
            Pump(() => main._listTestStatus.Count == 2);

            var startup = main._listTestStatus.Single(r => r.Name == "Startup");
            var shutdown = main._listTestStatus.Single(r => r.Name == "Shutdown");
            Assert.Equal(TestStatusRow.START_MODE.EXECUTE, startup.StartMode);
            Assert.Equal(TestStatusRow.TEST_STATUS.RUNNING, startup.Status);
            Assert.Equal(1, startup.CurrentLine);   // the script line less the hidden final line
            Assert.Equal(12.5f, startup.RunningTime);
            // NumLines is the line count of the Startup script in the sample solution.
            Assert.Equal(3, startup.NumLines);
            // A row without a parent shows this dashed placeholder.
            Assert.Equal("-----------", startup.ParentName);
            Assert.Equal("Startup", shutdown.ParentName);
            Assert.Equal(TestStatusRow.TEST_STATUS.PAUSED, shutdown.Status);

            WriteTestStatus(("Startup", 2, 13.5f, 3, 3, null));
            Pump(() => main._listTestStatus.Count == 1);
            // The existing row object is updated in place, not replaced.
            Assert.Same(startup, main._listTestStatus.Single());
            Assert.Equal(2, startup.CurrentLine);
            Assert.NotNull(ProcWindow(main, "Startup"));   // the ended procedure's parent still runs: its window opens
        }

        [Fact]
        public void ViewProcedureOpensTheProcedureSourceInItsWindow()
        {
            WriteTestStatus(("Shutdown", 3, 1f, 1, 3, null));
            var main = Start();
            Pump(() => main._listTestStatus.Count == 1);

            Assert.True(main.ViewProcedure(main._listTestStatus[0]));
            // ViewProcedure can open the window later, so the check pumps for up to two seconds.
            Pump(() => ProcWindow(main, "Shutdown") != null, 2000);
            var dlg = ProcWindow(main, "Shutdown");
            Assert.NotNull(dlg);
            Assert.Same(main._listTestStatus[0], dlg.Procedure);
            string text = File.ReadAllText(Path.Combine(_Dir, "Test", "System", "Shutdown.tsc"));
            // Line endings are normalized on both sides before comparing with the file on disk.
            Assert.Equal(text.Replace("\r\n", "\n"), dlg.Editor.Controls.OfType<SolutionEditors.TextEditorControl>().Single().Text.Replace("\r\n", "\n"));
            // An unknown procedure name returns false and opens no window.
            Assert.False(main.ViewProcedure(null, "NoSuchProcedure"));
        }

        [Fact]
        public void EachOpenProcedureHasItsOwnTabAndTheTabsSwitchTheWatchList()
        {
            // No status file is written here, so procedures are opened by name only.
            var main = Start();
            Assert.True(main.ViewProcedure(null, "Startup"));
            Assert.True(main.ViewProcedure(null, "Shutdown"));   // the second procedure's window is the active one
            var startup = ProcWindow(main, "Startup");
            var shutdown = ProcWindow(main, "Shutdown");
            Assert.Same(shutdown, main.ActiveMdiChild);
            // The watch grid is bound to the active window's DebugValues list itself, not to a
            // copy.
            Assert.Same(shutdown.Parser.DebugValues, Grid<object>(main, "dataGridViewWatch"));
            // The tab control is the one that has a page named Startup.
            var tabs = main.Controls.OfType<TabControl>().Single(t => t.TabPages.Cast<TabPage>().Any(p => p.Text == "Startup"));   // the procedure tabs above the windows
            Assert.Equal(new[] { "Startup", "Shutdown" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
            // Selecting a tab activates its procedure window and rebinds the watch grid to that
            // window's values.
            tabs.SelectedIndex = 0;   // the user picks the first tab
            Assert.Same(startup, main.ActiveMdiChild);
            Assert.Same(startup.Parser.DebugValues, Grid<object>(main, "dataGridViewWatch"));
            // Switching tabs neither adds nor removes pages.
            Assert.Equal(2, tabs.TabCount);
        }

        /// <summary>
        /// Walks the whole control tree depth-first, each control before its children.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> AllControls(Control Parent) =>
            Parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

        [Fact]
        public void TheDebugToggleSwitchesToEditModeAndBack()
        {
            var main = Start();
            Assert.True(main.Debugging);
            var toggle = AllControls(main).OfType<DevExpress.XtraEditors.ToggleSwitch>().Single();   // the toolbar's Debug/Edit switch (shown behind the development-features check)
            Assert.False(toggle.IsOn);   // its "off" value is true: debugging
            // On means edit mode, so Debugging turns false.
            toggle.IsOn = true;
            Assert.False(main.Debugging);
            toggle.IsOn = false;
            Assert.True(main.Debugging);
        }

        [Fact]
        public void AnEditedProcedureIsSavedToItsFile()
        {
            var main = Start();
            Assert.True(main.ViewProcedure(null, "Shutdown"));   // not running: opened by name
            var dlg = ProcWindow(main, "Shutdown");
            Assert.Null(dlg.Procedure);
            // Editing is only possible with debugging off.
            main.Debugging = false;   // edit mode
            dlg.Editor.Controls.OfType<SolutionEditors.TextEditorControl>().Single().Text = "OperatorMsg = \"Done\";\n";   // typed (editing sits behind the development-features check)
            // Setting the editor's text marks the window dirty.
            Assert.True(dlg.IsDirty);
            Assert.True(dlg.Save());
            // The typed text follows a newline in the saved file, so something is written before
            // it; the dirty mark then clears.
            Assert.Contains("\nOperatorMsg = \"Done\";", File.ReadAllText(Path.Combine(_Dir, "Test", "System", "Shutdown.tsc")).Replace("\r\n", "\n"));
            Assert.False(dlg.IsDirty);
        }

        [Fact]
        public void TheDirtyMarkOnTheProcedureTabLeavesTheFocusInTheEditor()
        {
            var main = Start();
            Assert.True(main.ViewProcedure(null, "Shutdown"));
            var dlg = ProcWindow(main, "Shutdown");
            main.Debugging = false;   // edit mode
            var editor = dlg.Editor.Controls.OfType<SolutionEditors.TextEditorControl>().Single();
            Assert.True(editor.Focus());
            // A single typed character is enough to mark the window dirty.
            editor.AppendText("O");   // the first key typed
            var tabs = main.Controls.OfType<TabControl>().Single(t => t.TabPages.Cast<TabPage>().Any(p => p.Text.StartsWith("Shutdown")));
            // The tab's name gains "*" once the window is dirty, which happens asynchronously.
            Pump(() => tabs.TabPages[0].Text == "Shutdown*");
            // The tab text and the focus are read before Save, because saving clears the mark.
            string tab = tabs.TabPages[0].Text;
            bool focused = editor.Focused;   // the next keys go on into the editor
            Assert.True(dlg.Save());   // closing then asks nothing
            Assert.Equal("Shutdown*", tab);
            Assert.True(focused);
        }

        [Fact]
        public void ParseCompleteReloadsTheSolutionAndReopensTheOpenProcedures()
        {
            // The logs directory does not exist in the sample copy, so it is created for the log
            // below.
            Directory.CreateDirectory(Path.Combine(_Dir, "logs"));
            File.WriteAllText(Path.Combine(_Dir, "logs", "autotest.log"), "1 error\n");   // a build with errors shows no message
            var main = Start();
            Assert.True(main.ViewProcedure(null, "Shutdown"));
            var before = ProcWindow(main, "Shutdown");
            // The script changes on disk before the message, so the reopened window must show the
            // new text.
            File.WriteAllText(Path.Combine(_Dir, "Test", "System", "Shutdown.tsc"), "OperatorMsg = \"Rebuilt\";\n");

            // The message a finished build sends; the window reloads the solution and closes and
            // reopens its procedure windows.
            SendFromOtherProcess("$PARSECOMPLETE");
            // The old window object is disposed and a new one takes its name.
            Pump(() => before.IsDisposed && ProcWindow(main, "Shutdown") != null);
            Assert.True(before.IsDisposed);
            Assert.Contains("Rebuilt", ProcWindow(main, "Shutdown").Editor.Controls.OfType<SolutionEditors.TextEditorControl>().Single().Text);
        }

        [Fact]
        public void ProcOnBreakPointFromAnotherProcessOpensThatProcedureAndDieClosesTheWindow()
        {
            WriteTestStatus(("Startup", 2, 12.5f, 2, 2, null), ("Shutdown", 3, 1f, 1, 3, "Startup"));
            var main = Start();
            Pump(() => main._listTestStatus.Count == 2);
            // A running procedure alone does not open a window.
            Assert.Empty(main.MdiChildren);

            // The message names the procedure and a line; only that procedure's window opens.
            SendFromOtherProcess("ProcOnBreakPoint:Startup,1");
            Pump(() => ProcWindow(main, "Startup") != null);
            Assert.NotNull(ProcWindow(main, "Startup"));
            Assert.Null(ProcWindow(main, "Shutdown"));

            // DIE ends the window: it is closed or at least hidden.
            SendFromOtherProcess("DIE");
            Pump(() => main.IsDisposed || !main.Visible);
            Assert.True(main.IsDisposed || !main.Visible);
        }

        [Fact]
        public void ProcOnBreakPointForAProcedureThatIsNotRunningLeavesTheWindowAnswering()
        {
            WriteTestStatus(("Startup", 2, 12.5f, 2, 2, null));
            var main = Start();
            Pump(() => main._listTestStatus.Count == 1);

            SendFromOtherProcess("ProcOnBreakPoint:Shutdown,1");   // Shutdown ended before the message was read
            // A later message for a running procedure must still be handled, which shows the
            // window kept answering after the first one failed.
            SendFromOtherProcess("ProcOnBreakPoint:Startup,1");
            Pump(() => ProcWindow(main, "Startup") != null);
            Assert.NotNull(ProcWindow(main, "Startup"));
            Assert.Null(ProcWindow(main, "Shutdown"));
        }

        [Fact]
        public void SecondStartAsksTheRunningOneToActivateAndExits()
        {
            Assert.True(Slot.Open());   // the running instance owns the slot
            // The second instance runs as its own process; it cannot take the slot, so it sends a
            // message to the owner and exits with code 0.
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestStatusDisplay.exe") + "\"") { UseShellExecute = false };
            using (var p = Process.Start(psi))
            {
                Assert.True(p.WaitForExit(60000));
                Assert.Equal(0, p.ExitCode);
            }
            string from = "", msg = "";
            // Check takes the next message from the slot into from and msg and returns true when
            // there was one.
            Assert.True(Slot.Check(ref from, ref msg));
            Assert.Equal("Activate", msg);
        }

        [Fact]
        public void CurrentBreakpointsFromTheInterpreterAreListedInEditorLines()
        {
            WriteTestStatus(("Startup", 2, 1f, 2, 2, null));
            var main = Start();
            Pump(() => main._listTestStatus.Count == 1);

            SendFromOtherProcess("CurrentBPs:Startup,2=1,3=0;Shutdown,2=1");
            // The grid's DataSource may still be null before the first message is handled, hence
            // the null-conditional.
            Pump(() => Grid<System.Collections.Generic.List<Breakpoint>>(main, "dataGridViewBreakpoints")?.Count == 3);
            var bps = Grid<System.Collections.Generic.List<Breakpoint>>(main, "dataGridViewBreakpoints");
            Assert.Equal(new[] { "Startup:1:1", "Startup:2:0", "Shutdown:1:1" }, bps.Select(b => b.Name + ":" + b.Line + ":" + (int)b.Status));
        }

        /// <summary>Waits for Expected among the messages the data engine's slot receives.</summary>
        static void Expect(MailslotHelper Engine, string Expected)
        {
            string from = "", msg = "";
            // Each Check consumes one message, so messages before the expected one are read and
            // dropped; on timeout the assertion reports the last one seen.
            Pump(() => Engine.Check(ref from, ref msg) && msg == Expected);
            Assert.Equal(Expected, msg);
        }

        [Fact]
        public void WatchTakesLocalValuesFromTheInterpreterAndModifyValueSendsThemBack()
        {
            // Count is declared LOCAL by the script, and Voltage is a virtual output from the
            // channel list, so the two watch entries get different sources.
            File.WriteAllText(Path.Combine(_Dir, "Test", "User", "Startup.tsc"), "LOCAL Count\nVoltage = 0;\nCount = 1;\n");
            WriteTestStatus(("Startup", 2, 1f, 2, 2, null));
            // Opening the data engine's slot as its receiver catches what the window sends there.
            var engine = new MailslotHelper(@"\\.\mailslot\data_engine");
            Assert.True(engine.Open());
            try
            {
                var main = Start();
                Pump(() => main._listTestStatus.Count == 1);
                Assert.True(main.ViewProcedure(main._listTestStatus[0]));
                var dlg = ProcWindow(main, "Startup");
                var count = dlg.Parser.DebugValues.Single(v => v.Name == "Count");
                var voltage = dlg.Parser.DebugValues.Single(v => v.Name == "Voltage");
                Assert.Equal(DebugTestParser.DebugValue.SOURCE_TYPE.LOCAL, count.SourceType);
                Assert.Equal(DebugTestParser.DebugValue.SOURCE_TYPE.DATABASE, voltage.SourceType);

                // The interpreter reports local values as procedure,name=value.
                SendFromOtherProcess("LocalVariableValues:Startup,Count=4");
                Pump(() => count.Value == "4");
                Assert.Equal("4", count.Value);

                dlg.ModifyValue(count, "5");   // the watch menu's Modify Value, behind the development-features check
                // A local variable goes back to the interpreter as SetLocalVarValue
                // procedure:name:value.
                Expect(engine, "GenericMsg SetLocalVarValue Startup:Count:5");
                dlg.ModifyValue(voltage, "3.6");
                // A database channel is set through a SET VO command with its name and value.
                Expect(engine, "SET VO Voltage 3.6");
            }
            finally { engine.Close(); }
        }

        [Fact]
        public void StepIntoStepsIntoTheProcedureTheCurrentLineCalls()
        {
            File.WriteAllText(Path.Combine(_Dir, "Test", "User", "Startup.tsc"), "Voltage = 0;\nExecute Shutdown(1)\n");
            var engine = new MailslotHelper(@"\\.\mailslot\data_engine");
            Assert.True(engine.Open());
            try
            {
                var main = Start();
                Assert.True(main.ViewProcedure(null, "Startup"));
                var dlg = ProcWindow(main, "Startup");
                dlg.Debugging = true;   // the debugger, behind the development-features check
                // The editor counts hidden lines that the interpreter also counts, so the script
                // line is offset by HiddenLines; with 1 hidden line this gives 3.
                int line = 2 + ((Script)dlg.Editor.Item).HiddenLines;   // "Execute Shutdown(1)" as the interpreter counts
                dlg.ScriptLineNumber = line;
                Assert.Equal("Shutdown", dlg.GetProcNameForCurrentLine());

                // Two messages are sent in order: a breakpoint on the called procedure's first
                // statement, then a step for the caller; Expect consumes them in that order.
                dlg.OnStepInto();
                var shutdown = Solution.VCLScripts.List.Single(x => x.Name == "Shutdown");
                Expect(engine, "GenericMsg StepInBreakPoint Shutdown " + (2 + shutdown.HiddenLines));   // its first statement (line 1 is a comment)
                Expect(engine, "GenericMsg Step Startup " + line);
            }
            finally { engine.Close(); }
        }

        [Fact]
        public void SnapshotAsksTheDataEngineForTheProcedureDumpAndShowsItWhenToldToReadIt()
        {
            var engine = new MailslotHelper(@"\\.\mailslot\data_engine");
            Assert.True(engine.Open());
            try
            {
                Directory.CreateDirectory(Path.Combine(_Dir, "vxi"));
                // One procedure per line, then an optional tab and its parent's name.
                File.WriteAllText(Path.Combine(_Dir, "vxi", "procs.txt"), "Startup\nShutdown\tStartup\n");
                var main = Start();
                var snap = new frmSnapDlg();
                snap.Show();
                // Showing the snapshot dialog asks the data engine for the procedure names.
                Expect(engine, "GenericMsg DumpProcNames");

                // This message tells the dialog to read the dump file; a row without a parent
                // shows the dashed placeholder.
                SendFromOtherProcess("ReadProcDump");
                var grid = (DataGridView)snap.Controls.Find("dataGridViewSnapshot", true).Single();
                Pump(() => grid.Rows.Count == 2);
                Assert.Equal(new[] { "Startup\t-----------", "Shutdown\tStartup" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "\t" + r.Cells[1].Value));
                snap.Close();
            }
            finally { engine.Close(); }
        }

        [Fact]
        public void PerformanceDetailsSampleThePerformanceChannels()
        {
            var main = Start();
            var perf = new frmPerfDlg();
            perf.Show();
            // The grid is bound to a BindingList of rows, so updated samples show up in the same
            // row objects.
            var rows = Grid<System.ComponentModel.BindingList<PerfDetailsRow>>(perf, "dataGridViewMetrics");
            // The first row is voSysExecScanTime, first sampled at 2.5 from the channel list.
            Pump(() => rows[0].Value == 2.5);
            Assert.Equal("voSysExecScanTime", rows[0].Channel);
            Assert.Equal(2.5, rows[0].MaxVal);
            Assert.Equal(7, rows.Single(r => r.Channel == "voSysTotalCounts").Value);
            // s_nCounts is a static count of readings; every reading so far was 2.5, so it says
            // how many of those the average holds.
            int before = PerfDetailsRow.s_nCounts;   // readings of 2.5 so far
            // Writing 1.5 to the channel makes the later readings lower, which moves the minimum
            // and the average.
            RDB.RDBGetHandleWriteDouble("voSysExecScanTime", 1.5);
            // Waits for at least three readings of the new value.
            Pump(() => PerfDetailsRow.s_nCounts >= before + 3);
            int after = PerfDetailsRow.s_nCounts - before;
            Assert.Equal(1.5, rows[0].MinVal);
            // The average weights both values by their counts: with 4 readings before and 3 after
            // it is (2.5 × 4 + 1.5 × 3) / 7 = 14.5 / 7 ≈ 2.0714, compared to 9 decimal places.
            Assert.Equal((2.5 * before + 1.5 * after) / (before + after), rows[0].AvgVal, 9);
            perf.Close();
        }
    }
}
