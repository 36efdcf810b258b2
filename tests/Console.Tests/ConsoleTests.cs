/*
 * Drives the Console's main window end to end under Mono's Windows Forms on X11, each test over a
 * solution folder of its own in the temp directory. The constructor points the program's
 * environment variables at that folder, a test writes layout or settings files into it, Start
 * opens the main window, and Dispose closes every form and deletes the folder, so no test meets
 * another's windows or files. Mouse input is fed by calling a control's WndProc through reflection
 * with hand-made messages, and keys go through Mono's own input queue. Pump runs the message loop
 * until a condition holds or time runs out, and the helpers read private fields, answer modal
 * dialogs on a timer and count X windows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Console;
using Console.Shared;
using Console.Shared.TopBar;
using Xunit;

namespace Console.Tests
{
    /// <summary>A panel as the panel libraries write them.</summary>
    [ConsolePanel]
    public class TestPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize
    {
        /// <summary>A control over the whole panel, as most panels have.</summary>
        public readonly Label Cover = new Label { Dock = DockStyle.Fill };
        /// <summary>
        /// Cover fills the whole panel, so a press on the panel lands on the label and not on the
        /// panel itself; the right-click and layout-editor tests rely on this to check that input
        /// on a child reaches the panel's handling.
        /// </summary>
        public TestPanel() { Controls.Add(Cover); }
        /// <summary>
        /// Marks Caption for the Console's property grid; the Properties test expects Caption
        /// listed and inherited Control properties absent, and the property searches read this
        /// value.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        public string Caption { get; set; } = "";
        /// <summary>
        /// The update and message callbacks do nothing; the tests only need the panel to be
        /// created, placed, saved and read back.
        /// </summary>
        public void OnUpdateData() { }
        public void OnUpdateUI() { }
        public void OnMessage(string Message) { }
        /// <summary>
        /// The setter ignores the value it is given, so the panel keeps no circuit state.
        /// </summary>
        public int CircuitIndex { set { } }
        public bool IsDirty { get; set; }
        /// <summary>
        /// No actions menu of its own, so the layout's panel menu is the only menu a right-click on
        /// this panel can open.
        /// </summary>
        public DevExpress.XtraBars.PopupMenu Actions { get { return null; } }
        public bool ReadOnly { get; set; }
        /// <summary>
        /// Reads or writes only Caption in the panel's Properties node, with an empty default; this
        /// is how a caption survives save and reload (Read true fills the property from the node,
        /// false writes it there).
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node) { Xml.ReadWritePropertyElement(Read, node, this, "Caption", ""); }
    }

    /// <summary>A panel whose construction fails (a device it needs is missing).</summary>
    public class FailingPanel : TestPanel
    {
        /// <summary>
        /// Throws from the constructor, so a layout naming this type exercises loading with a panel
        /// that cannot be created.
        /// </summary>
        public FailingPanel() { throw new InvalidOperationException("no device"); }
    }

    /// <summary>The Console's main window over a solution folder made for each test.</summary>
    public class ConsoleTests : IDisposable
    {
        /// <summary>
        /// Assembly-qualified, so the Type element of a layout file resolves back to TestPanel when
        /// the program creates panels from it.
        /// </summary>
        static readonly string PanelType = typeof(TestPanel).AssemblyQualifiedName;
        /// <summary>
        /// A new GUID per instance; xUnit creates one instance of the class per test, so each test
        /// gets a folder of its own.
        /// </summary>
        readonly string _Dir = Path.Combine(Path.GetTempPath(), "console-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set by Start and closed by Dispose; it stays null for tests that never start the window.
        /// </summary>
        frmMain _Main;

        /// <summary>
        /// Points the program at an empty solution folder before any window exists; the program
        /// reads these variables when it starts, so their order relative to Start matters.
        /// </summary>
        public ConsoleTests()
        {
            // The layouts folder must exist even when a test writes no layout, since the program
            // lists it when it starts and the New Layout test saves into it.
            Directory.CreateDirectory(Path.Combine(_Dir, "Layouts"));
            // An ini file holding one empty section, which is enough for the program to start
            // without the settings a real installation has.
            File.WriteAllText(Path.Combine(_Dir, "zenrelia.ini"), "[na]\n");
            Environment.SetEnvironmentVariable("SUPPORTDIR", _Dir);
            Environment.SetEnvironmentVariable("ZENRELIA_INI", Path.Combine(_Dir, "zenrelia.ini"));
            // Mailslot messages are files under this folder; SendFromOtherProcess drops its
            // messages into the softpanel subfolder here.
            Environment.SetEnvironmentVariable("MAILSLOT_DIR", Path.Combine(_Dir, "ms"));
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(_Dir, "rdb"));
        }

        /// <summary>
        /// Undoes everything Start and the tests changed in shared process state, since the forms,
        /// Program.mainWnd and the environment variables outlive one test instance.
        /// </summary>
        public void Dispose()
        {
            // The $EXIT test may already have closed and disposed the window, so it is closed only
            // when it is still there.
            if (_Main != null && !_Main.IsDisposed)
            {
                // closing asks nothing about the layouts a test changed
                _Main.Layouts.ForEach(l => l.IsDirty = false);
                // Closing the main window closes its layouts; with every IsDirty cleared above, no
                // save prompt waits for a click.
                _Main.Close();
            }
            // and the windows a test left open (the property window hides when closed)
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                f.Dispose();
            // Other code reaches the main window through this static field, so clearing it keeps
            // the next test from reaching a disposed window.
            Program.mainWnd = null;
            // Only the message-editor test sets SYSTEMDIR; clearing it here keeps the other tests
            // away from the repository's files.
            Environment.SetEnvironmentVariable("SYSTEMDIR", null);
            // An IOException, such as a file still held open, leaves the folder behind rather than
            // failing a test that passed.
            try { Directory.Delete(_Dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// Writes Layouts/Name.layout with Extra placed after DisplayName; a null Caption leaves
        /// Panels empty. For example WriteLayout("A",
        /// "&lt;LoadOnStartup&gt;true&lt;/LoadOnStartup&gt;", "rpm") gives layout A with one
        /// TestPanel at 10,10, 200 by 100, captioned rpm.
        /// </summary>
        void WriteLayout(string Name, string Extra, string Caption = null)
        {
            // Caption goes into the XML as it stands, so the tests pass only plain words that need
            // no escaping.
            string panels = Caption == null ? "" : "<Panel><Type>" + PanelType + "</Type><Position><X>10</X><Y>10</Y><Width>200</Width>" +
                "<Height>100</Height></Position><Properties><Caption>" + Caption + "</Caption></Properties></Panel>";
            File.WriteAllText(Path.Combine(_Dir, "Layouts", Name + ".layout"),
                "<Layout><DisplayName>" + Name + "</DisplayName>" + Extra + "<Panels>" + panels + "</Panels><Connectors /></Layout>");
        }

        /// <summary>
        /// Opens the main window over the test folder and returns it; any layout files must be
        /// written before this call, since loading them is part of showing the window.
        /// </summary>
        frmMain Start()
        {
            // The argument is passed as the program's command line; the tests depend on the window
            // starting straight on the folder set in the constructor.
            _Main = new frmMain(new[] { "/skipselectsupport" });
            // Set before Show, so code run while the window shows already reaches it through
            // Program.mainWnd.
            Program.mainWnd = _Main;
            _Main.Show();
            // A condition that never holds simply runs the message loop for 300 ms, which lets the
            // layouts marked for startup load before the test looks at them.
            Pump(() => false, 300);
            return _Main;
        }

        /// <summary>
        /// Runs queued window messages, timers included, until Until returns true or Ms
        /// milliseconds pass, sleeping 10 ms between rounds. It never fails on a timeout: each
        /// caller asserts the condition again afterwards, so a wait that ran out shows up as a
        /// failed assertion.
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

        /// <summary>Posts Text to the Softpanel slot from a shell, as another program does.</summary>
        void SendFromOtherProcess(string Text)
        {
            // The softpanel folder under the mailslot folder is where messages for the Softpanel
            // slot are picked up.
            string dir = Path.Combine(_Dir, "ms", "softpanel");
            // The shell gets Text as $0 and the folder as $1, writes a .tmp file named from the
            // nanosecond time and its process id, then renames it to .msg, so a reader polling for
            // .msg files never sees a half-written message.
            var psi = new ProcessStartInfo("/bin/sh", "-c 'n=$(date +%s%N)-$$-1; printf \"%s\" \"$0\" > \"$1/$n.tmp\" && mv \"$1/$n.tmp\" \"$1/$n.msg\"' '" + Text + "' '" + dir + "'")
            { UseShellExecute = false };
            // Waits for the shell to exit, so the message file exists before the caller starts
            // pumping for its effect.
            using (var p = Process.Start(psi))
                p.WaitForExit();
        }

        /// <summary>
        /// Single throws unless the layout holds exactly one panel, so this also checks that a load
        /// or reload made no extra panel.
        /// </summary>
        static string Caption(LayoutForm lf) => ((TestPanel)lf.Panels.Single().Panel).Caption;

        /// <summary>
        /// Reads a field by name, public or not, from the object's own class and then each base
        /// class in turn; DeclaredOnly keeps each lookup to one class, so a private field of a base
        /// class is found at its own level.
        /// </summary>
        static object Field(object o, string Name)
        {
            // The loop has no condition: it ends only by returning a field that was found.
            for (Type t = o.GetType(); ; t = t.BaseType)
            {
                FieldInfo f = t.GetField(Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(o);
            }
        }

        /// <summary>Runs Act on the first open form of type T once it shows (a modal dialog the job opens).</summary>
        static void OnDialog<T>(Action<T> Act) where T : Form
        {
            // A WinForms timer ticks on the UI thread, and it keeps ticking inside the nested
            // message loop a modal dialog runs, so it must be started before the call that opens
            // the dialog and blocks.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Only a visible form counts, since a dialog type may have a hidden instance left
                // over that must not be acted on.
                T dlg = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dlg == null) return;
                // Stopped before Act, so Act runs once even if it pumps messages or the dialog
                // stays open for a while.
                timer.Stop();
                Act(dlg);
            };
            timer.Start();
        }

        /// <summary>
        /// Every descendant of c, depth first, each control before its own children; c itself is
        /// not included.
        /// </summary>
        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        /// <summary>The right button pressed (WM_RBUTTONDOWN) or released (WM_RBUTTONUP) at P on the control C, as the window system hands it on.</summary>
        static void RightButton(Control C, int Msg, Point P)
        {
            // Calls the protected WndProc directly, so the control handles the message at once, as
            // if the window system had delivered it. The press carries the button-state flag 2 for
            // the right button held and the release carries 0; lParam packs the point as Y in the
            // high 16 bits and X in the low, so (5, 5) becomes 0x00050005.
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(C, new object[] { Message.Create(C.Handle, Msg, (IntPtr)(Msg == 0x204 ? 2 : 0), (IntPtr)(P.Y << 16 | P.X)) });
        }

        /// <summary>
        /// A press then a release at the same point, which is what a right-click is to the control.
        /// </summary>
        static void RightClick(Control C, Point P) { RightButton(C, 0x204, P); RightButton(C, 0x205, P); }

        [Fact]
        public void StartOpensTheLayoutsMarkedForStartupAndTheDefaultLayout()
        {
            // A opens at startup with a captioned panel, B is the default layout but not marked
            // for startup, and C is neither.
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>", "rpm");
            WriteLayout("B", "<LoadOnStartup>false</LoadOnStartup><DefaultLayout>true</DefaultLayout>");
            WriteLayout("C", "<LoadOnStartup>false</LoadOnStartup>");
            var main = Start();

            // B opens although its LoadOnStartup is false, because it is the default layout; C
            // stays closed.
            Assert.Equal(new[] { "A", "B" }, main.Layouts.Select(l => l.FileName).OrderBy(n => n));
            Assert.Equal("B", main.DefaultLayout.FileName);
            Assert.Equal("rpm", Caption(main.FindLayoutByFileName("A")));
            // Layouts open as MDI children of the main window.
            Assert.True(main.FindLayoutByFileName("A").IsMdiChild);
            // Loading a layout must not mark it as changed, or closing it would prompt for a save.
            Assert.False(main.FindLayoutByFileName("A").IsDirty);
        }

        [Fact]
        public void PanelAddedAndSavedComesBackWhenReloadLayoutIsSentByAnotherProcess()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>");
            var main = Start();
            LayoutForm lf = main.FindLayoutByFileName("A");
            // Adds a TestPanel at no given place; the caption set next is what the save has to
            // write.
            ChildForm cf = lf.AddPanel(PanelType, null);
            ((TestPanel)cf.Panel).Caption = "torque";
            Assert.True(lf.Save());

            // The reload request comes through the mailslot folder from another process, so it is
            // picked up only while messages are pumped.
            SendFromOtherProcess("$RELOADLAYOUT;A");
            // A reload replaces the form, so waiting for FindLayoutByFileName to return a
            // different object waits for the reload itself.
            Pump(() => main.FindLayoutByFileName("A") != lf);

            LayoutForm again = main.FindLayoutByFileName("A");
            Assert.NotSame(lf, again);
            // The old form was disposed, not kept beside the new one.
            Assert.True(lf.IsDisposed);
            // The caption came back from the saved file, which proves the save wrote the panel
            // added at run time.
            Assert.Equal("torque", Caption(again));
            // The reloaded layout becomes the main window's default layout.
            Assert.Same(again, main.DefaultLayout);
        }

        [Fact]
        public void ALayoutWithAPanelThatCannotBeCreatedOpensWithoutItAndIsSaved()
        {
            // The FailingPanel entry comes first and has no Position; the TestPanel after it must
            // still be created.
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><Panels>" +
                "<Panel><Type>" + typeof(FailingPanel).AssemblyQualifiedName + "</Type></Panel><Panel><Type>" + PanelType + "</Type><Position><X>10</X><Y>10</Y><Width>200</Width><Height>100</Height></Position><Properties><Caption>rpm</Caption></Properties></Panel>" +
                "</Panels><Connectors /></Layout>");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            // FailingPanel derives from TestPanel, so OfType would also match it had it been
            // created; Single proves the layout opened without it.
            lf.Panels.Select(p => p.Panel).OfType<TestPanel>().Single().Caption = "torque";
            Assert.True(lf.Save(), "saved");
            // The save writes the surviving panel with its new caption, so the layout is not left
            // unsaveable because one panel could not be created.
            Assert.Contains("<Caption>torque</Caption>", File.ReadAllText(Path.Combine(_Dir, "Layouts", "A.layout")));
        }

        [Fact]
        public void ToolbarsAndStatusItemsAreReadAndWrittenBackWhenExitIsSentByAnotherProcess()
        {
            string id = Guid.NewGuid().ToString();
            // A settings file with one toolbar that embeds a TestPanel, an Indicator and a MailMsg
            // status item; the module attribute and ID are there to be checked for after the
            // write-back.
            File.WriteAllText(Path.Combine(_Dir, "AutomationPanel.xml"),
                "<Console><Toolbars><Toolbar module=\"m1\"><DisplayName>Tools</DisplayName><ID>" + id + "</ID><Type>" + PanelType +
                "</Type><Properties><Caption>tb</Caption></Properties></Toolbar></Toolbars>" +
                "<BarItems><Indicator><Name>Speed</Name></Indicator><MailMsg><Text>Go</Text><Message>$GO</Message></MailMsg></BarItems></Console>");
            var main = Start();

            // The toolbar becomes a dock panel of the main window's dock manager, and exactly one
            // exists.
            var tp = main._DockManager.Panels.OfType<DevExpress.XtraBars.Docking.DockPanel>().Single();
            Assert.Equal("Tools", tp.Text);
            Assert.Equal("tb", ((TestPanel)PanelHelper.GetPanelUserControl(tp)).Caption);
            // Status items are created in the order the file lists them.
            Assert.Equal(new[] { "Indicator", "MailMsg" }, main.StatusItems.Select(i => i.GetType().Name));

            // $EXIT arrives through the mailslot folder, as from another program.
            SendFromOtherProcess("$EXIT");
            // The window may close or only hide on exit; either ends the wait.
            Pump(() => main.IsDisposed || !main.Visible);
            Assert.True(main.IsDisposed || !main.Visible);

            var doc = new XmlDocument();
            doc.Load(Path.Combine(_Dir, "AutomationPanel.xml"));
            XmlNode t = doc.SelectSingleNode("Console/Toolbars/Toolbar");
            Assert.Equal(id, t.SelectSingleNode("ID").InnerText);
            Assert.Equal("m1", t.Attributes["module"].Value);
            Assert.Equal("tb", t.SelectSingleNode("Properties/Caption").InnerText);
            // On exit the dock manager's own layout is written into the settings file beside the
            // toolbars.
            Assert.NotNull(doc.SelectSingleNode("Console/DockManager/XtraSerializer"));
            // The status items are written back with the values read in.
            Assert.Equal("Speed", doc.SelectSingleNode("Console/BarItems/Indicator/Name").InnerText);
            Assert.Equal("$GO", doc.SelectSingleNode("Console/BarItems/MailMsg/Message").InnerText);
        }

        [Fact]
        public void PropertySearchFindsValuesInOpenAndUnopenedLayouts()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>", "rpm");
            WriteLayout("B", "<LoadOnStartup>false</LoadOnStartup>", "rpm2");
            var main = Start();

            // With null the Properties window opens on no particular object.
            main.PanelProperties(null);
            // The property manager lives in whichever open form holds it, so it is found by type
            // across all open forms.
            var pm = Application.OpenForms.OfType<Form>().SelectMany(f => f.Controls.OfType<ConsolePropertyManager>()).Single();
            // The search text is padded with spaces, yet the expected results below still match
            // rpm and rpm2, so the padding must not take part in the match.
            pm.AddSearchText(" rpm ");
            pm.FindType = Shared.PropertyManager.FindTypeEnum.Text;
            pm.Search();

            // A is open and B was never opened, yet both captions are found; only Caption results
            // are kept, since other properties may also hold the text.
            Assert.Equal(new[] { "A:rpm", "B:rpm2" }, pm.SearchResults.Where(r => r.Name == "Caption").Select(r => r.LayoutName + ":" + r.Text).OrderBy(s => s));
            // The search reads B's file without opening the layout in the window.
            Assert.Null(main.FindLayoutByFileName("B"));
        }

        /// <summary>A panel that can't be put in its frame, as one a layout names but this Console can't show.</summary>
        [ConsolePanel]
        public class UnreadablePanel : TestPanel
        {
            /// <summary>
            /// Throws when the panel is put into a frame, which is after the panel object is
            /// created; the failure thus comes later in the load than FailingPanel's does.
            /// </summary>
            protected override void OnParentChanged(EventArgs e)
            {
                if (Parent != null) throw new InvalidDataException("unreadable panel");
                base.OnParentChanged(e);
            }
        }

        [Fact]
        public void AnUnopenedLayoutThatFailsToLoadIsNotSavedOver()
        {
            // Builds one panel entry; the three entries put the failing panel between two good
            // ones.
            string Panel(string Type, string Caption) => "<Panel><Type>" + Type + "</Type><Position><X>10</X><Y>10</Y><Width>200</Width>" +
                "<Height>100</Height></Position><Properties><Caption>" + Caption + "</Caption></Properties></Panel>";
            string path = Path.Combine(_Dir, "Layouts", "B.layout");
            File.WriteAllText(path, "<Layout><DisplayName>B</DisplayName><Panels>" + Panel(PanelType, "rpm") +
                Panel(typeof(UnreadablePanel).AssemblyQualifiedName, "x") + Panel(PanelType, "rpm3") + "</Panels><Connectors /></Layout>");
            // The file's exact text is kept, to show below that nothing rewrote it.
            string before = File.ReadAllText(path);
            // Start is called only so that the main window exists; B is not marked for startup.
            Start();

            var ul = new UnopenedLayout { FilePath = path, Name = "B" };
            // Load reports the failed panel by returning false.
            Assert.False(ul.Load());
            // a property edited in the Properties window on what the load left
            if (ul.GetObject() is LayoutForm lf) lf.DisplayName = "B2";
            // Unload is where a changed unopened layout would be saved; here the file must stay as
            // it was.
            ul.Unload();   // the Properties window hides
            Assert.Equal(before, File.ReadAllText(path));
        }

        [Fact]
        public void StatusBarItemsEditedInTheListDialogAreShownAndSaved()
        {
            var main = Start();
            // Answers the status bar's list dialog from inside its modal loop, since EditStatusBar
            // blocks until the dialog closes.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var dlg = Application.OpenForms.OfType<ListPropertiesForm>().FirstOrDefault();
                if (dlg == null) return;
                timer.Stop();
                // Adds a Ticker as the dialog's Add would; its Width of 80 is what must reach the
                // settings file.
                dlg.Objects.Add(new Ticker { Name = "Speed", Width = 80 });
                dlg.DialogResult = DialogResult.OK;
            };
            timer.Start();
            // Returns only after the timer has set the dialog's result to OK.
            main.EditStatusBar();

            Assert.Equal(1, main.StatusBar.ItemLinks.Count);
            // With false the settings are written; the file is read back just after.
            main.ReadWriteSettings(false);
            var doc = new XmlDocument();
            doc.Load(Path.Combine(_Dir, "AutomationPanel.xml"));
            Assert.Equal("80", doc.SelectSingleNode("Console/BarItems/Ticker/Width").InnerText);
        }
        [Fact]
        public void PanelPickerAddsPanelTypes()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>");
            LayoutForm lf = Start().FindLayoutByFileName("A");

            // the picker opens on the tile panel; then a simple text panel
            OnDialog<PanelSelect>(d => d.AcceptButton.PerformClick());
            lf.AddPanel();
            OnDialog<PanelSelect>(d =>
            {
                var tree = All(d).OfType<DevExpress.XtraTreeList.TreeList>().Single();
                // Picks the tree node whose PanelItem has the short name SimpleTextPanel; a node
                // with another tag type gives null and is passed over.
                tree.FocusedNode = tree.FindNode(n => (n.Tag as PanelItem)?.ShortName == "SimpleTextPanel");
                d.AcceptButton.PerformClick();
            });
            lf.AddPanel();

            // The panels appear in the order they were added, each of the type picked.
            Assert.Equal(new[] { "TilePanel", "SimpleTextPanel" }, lf.Panels.Select(p => p.Panel.GetType().Name));
        }

        [Fact]
        public void EditLayoutStartsTheLayoutEditorBesideTheProgram()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>");
            var main = Start();
            // started from another folder than the program's, as from the README
            string cwd = Environment.CurrentDirectory;
            // The current folder is moved away from the program's, so finding the editor must not
            // depend on it.
            Environment.CurrentDirectory = _Dir;

            try
            {
                // Starts the layout editor as a separate process on layout A.
                LayoutForm.Edit(main, "A");
                // set once the editor process has started with the layout file
                Assert.Equal(LayoutForm.NameToFilePath(false, "A"), SolutionBuilderLock.FilePath);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                // The editor process is kept in a private static field of SolutionBuilderLock,
                // read here only to end it.
                var p = (Process)typeof(SolutionBuilderLock).GetField("_procSolutionBuilder", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                // The process may already have exited, and Kill then throws
                // InvalidOperationException, which is ignored.
                try { p?.Kill(); p?.WaitForExit(); } catch (InvalidOperationException) { }
                // its Exited handler mails the Softpanel slot: it runs in this test, not the next
                Pump(() => string.IsNullOrEmpty(SolutionBuilderLock.FilePath));
            }
        }

        [Fact]
        public void PropertySearchGoesOnPastALayoutFileThatCannotBeRead()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>", "rpm");
            // Broken.layout is cut off in the middle of its XML, so reading it fails.
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "Broken.layout"), "<Layout><DisplayName>Broken");
            WriteLayout("C", "<LoadOnStartup>false</LoadOnStartup>", "rpm3");
            var main = Start();

            main.PanelProperties(null);
            var pm = Application.OpenForms.OfType<Form>().SelectMany(f => f.Controls.OfType<ConsolePropertyManager>()).Single();
            pm.AddSearchText("rpm");
            pm.FindType = Shared.PropertyManager.FindTypeEnum.Text;
            pm.Search();

            // The unreadable file sits between A and C by name, and the search still reaches C,
            // which is never opened.
            Assert.Equal(new[] { "A:rpm", "C:rpm3" }, pm.SearchResults.Where(r => r.Name == "Caption").Select(r => r.LayoutName + ":" + r.Text).OrderBy(x => x));
            // the search pane's results grid has room for a few rows
            Assert.InRange(((PropertySearch)Field(pm, "SearchPane")).gridControl1.Height, 80, 1000);
        }

        [Fact]
        public void PropertiesExpandAnOpenLayoutToItsPanels()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>", "rpm");
            var main = Start();
            LayoutForm lf = main.FindLayoutByFileName("A");

            main.PanelProperties(null);
            var pm = Application.OpenForms.OfType<Form>().SelectMany(f => f.Controls.OfType<ConsolePropertyManager>()).Single();
            // The tree node of the open layout A.
            var node = pm.FindNode(lf);
            // Expanding the layout's node lists its panels under it.
            node.Expand();

            var panel = node.Nodes.Single();
            // Each node's Tag is an ObjectData whose Object is the panel itself, not a copy or a
            // wrapper.
            Assert.Same(lf.Panels.Single().Panel, ((Shared.PropertyManager.ObjectData)panel.Tag).Object);
            // Selecting the node puts that panel into the property grid.
            pm.treeList1.Selection.Set(panel);
            Assert.Same(lf.Panels.Single().Panel, pm.propertyGridControl1.SelectedObject);
        }

        [Fact]
        public void RightClickOnAControlCoveringAPanelOpensThePanelMenu()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>", "rpm");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            var panel = (TestPanel)lf.Panels.Single().Panel;

            // The press lands on the label covering the panel, not on the panel.
            RightClick(panel.Cover, new Point(5, 5));
            // The layout's panel menu is a private field of the layout form.
            var menu = (DevExpress.XtraBars.PopupMenu)Field(lf, "popupMenu1");
            Pump(() => menu.Visible);

            Assert.True(menu.Visible);
            // The layout records the frame whose menu opened as its target, which is the
            // ChildForm, not the panel inside it.
            Assert.Same(lf.Panels.Single(), Field(lf, "_TargetPanel"));
            // Hidden so that no open popup carries over into Dispose.
            menu.HidePopup();
        }

        [Fact]
        public void RightClickOnAPanelsCaptionOpensThePanelMenu()
        {
            // ShowPanelBorder true gives each panel frame a caption bar.
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup><ShowPanelBorder>true</ShowPanelBorder>", "rpm");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            ChildForm cf = lf.Panels.Single();

            // the frame's caption lies above the panel (WM_NCHITTEST there answers HTCAPTION)
            Point p = cf.PointToScreen(new Point(cf.ClientSize.Width / 2, -5));
            var hit = new object[] { Message.Create(cf.Handle, 0x84, IntPtr.Zero, (IntPtr)(p.Y << 16 | p.X)) };
            // The hit-test message is passed in an object array so that the Result the frame sets
            // can be read back from the array after Invoke.
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cf, hit);
            Assert.Equal((IntPtr)2, ((Message)hit[0]).Result);
            // The right button pressed and released over the caption, sent as non-client messages;
            // this reaches a different handler in the frame than a press on the client area does.
            RightButton(cf, 0xA4, p);
            RightButton(cf, 0xA5, p);
            var menu = (DevExpress.XtraBars.PopupMenu)Field(lf, "popupMenu1");
            Pump(() => menu.Visible);

            Assert.True(menu.Visible);
            // Here the target is the frame whose caption was pressed.
            Assert.Same(cf, Field(lf, "_TargetPanel"));
            menu.HidePopup();
        }

        [Fact]
        public void APanelOfAnEditableLayoutIsSizedByItsEdgeAtRunTime()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>", "rpm");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            ChildForm cf = lf.Panels.Single();
            // All four messages go straight to the frame's WndProc; send returns the message so
            // that its Result can be checked.
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            Func<int, int, Point, Message> send = (Msg, W, P) =>
            {
                var m = new object[] { Message.Create(cf.Handle, Msg, (IntPtr)W, (IntPtr)(P.Y << 16 | P.X)) };
                wndProc.Invoke(cf, m);
                return (Message)m[0];
            };

            // the mouse on the frame's right edge (WM_NCHITTEST there answers HTRIGHT) pressed, moved 50 px to the right and let go
            Point p = Cursor.Position = lf.PointToScreen(new Point(cf.Right - 1, cf.Top + cf.Height / 2));
            Assert.Equal((IntPtr)11, send(0x84, 0, p).Result);
            // The press carries the hit-test code 11, as the window system sends it for a press on
            // that edge.
            send(0xA1, 11, p);
            Cursor.Position = p + new Size(50, 0);
            // The move and release carry client points of the frame; the move's wParam 1 says the
            // left button is held.
            send(0x200, 1, cf.PointToClient(Cursor.Position));
            send(0x202, 0, cf.PointToClient(Cursor.Position));

            // The right edge ends where the cursor was let go; e.g. a frame whose Right was 210
            // and was pressed at 209 now ends at 259, 50 px further.
            Assert.Equal(lf.PointToClient(Cursor.Position).X, cf.Right);
            // Resizing at run time marks the layout as changed.
            Assert.True(lf.IsDirty, "the layout asks to be saved");
        }

        [Fact]
        public void APanelAddedAtRunTimeHasNoCloseBox()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            ChildForm cf = lf.AddPanel(PanelType, null, null, new Point(10, 10));
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

            // a click at the caption's right end, where a close box sits
            Point p = Cursor.Position = cf.PointToScreen(new Point(cf.ClientSize.Width - 10, -10));
            // A press and a release with hit code 2, the caption, since a frame without a close
            // box answers the caption there.
            foreach (int msg in new[] { 0xA1, 0xA2 })
                wndProc.Invoke(cf, new object[] { Message.Create(cf.Handle, msg, (IntPtr)2, (IntPtr)(p.Y << 16 | p.X)) });
            // Waits up to a second for a removal that must not come; the assertion below then
            // finds the panel still there.
            Pump(() => !lf.Panels.Contains(cf), 1000);

            Assert.Contains(cf, lf.Panels);
        }

        [Fact]
        public void WithoutPanelBordersTheLayoutEditorFramesThePanelPressedLastAndUndoesItsCaptionDrag()
        {
            // {0} is the panel's X; the panels stand 240 px apart, at 10 and 250.
            string panel = "<Panel><Type>" + PanelType + "</Type><Position><X>{0}</X><Y>10</Y><Width>200</Width><Height>100</Height></Position><Properties /></Panel>";
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><ShowPanelBorder>false</ShowPanelBorder><Panels>" +
                string.Format(panel, 10) + string.Format(panel, 250) + "</Panels><Connectors /></Layout>");
            // DesignMode is static and so shared by every test; the finally block sets it back.
            AppInfo.DesignMode = true;
            try
            {
                LayoutForm lf = Start().FindLayoutByFileName("A");
                ChildForm a = lf.Panels[0], b = lf.Panels[1];
                MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
                // Sends a message to any control C, for messages that go to a panel's cover and
                // not to its frame.
                Action<Control, int, int, Point> send = (C, Msg, W, P) => wndProc.Invoke(C, new object[] { Message.Create(C.Handle, Msg, (IntPtr)W, (IntPtr)(P.Y << 16 | P.X)) });

                // a click on a panel frames it, and the one framed before loses its frame
                foreach (var (on, off) in new[] { (a, b), (b, a) })
                {
                    send(((TestPanel)on.Panel).Cover, 0x201, 1, new Point(20, 20));
                    send(((TestPanel)on.Panel).Cover, 0x202, 0, new Point(20, 20));
                    // Framing follows the click through the message loop, so the test waits for
                    // it.
                    Pump(() => on.FormBorderStyle == FormBorderStyle.Sizable);
                    Assert.Equal((FormBorderStyle.Sizable, FormBorderStyle.None), (on.FormBorderStyle, off.FormBorderStyle));
                }

                // its caption dragged 50 px to the right, then Ctrl+Z
                int was = b.Left;
                // Eight pixels below the frame's top, inside the caption that framing b just gave
                // it.
                Point p = Cursor.Position = lf.PointToScreen(new Point(b.Left + b.Width / 2, b.Top + 8));
                send(b, 0xA1, 2, p);
                Cursor.Position = p + new Size(50, 0);
                send(b, 0x200, 1, b.PointToClient(Cursor.Position));
                send(b, 0x202, 0, b.PointToClient(Cursor.Position));
                Assert.NotEqual(was, b.Left);
                // Ctrl+Z goes to b through Mono's keyboard, so its undo must reach the layout's
                // undo manager.
                Press(b, Keys.ControlKey, Keys.Z);
                // Waits until the caption drag is undone and b is back at its old place.
                Pump(() => b.Left == was);
                Assert.Equal(was, b.Left);
            }
            finally
            {
                AppInfo.DesignMode = false;
            }
        }

        /// <summary>The layout editor over two panels, the second reaching half out of view, pressed as Press says.</summary>
        void PressAPanelPartlyOutOfView(bool Border, Action<LayoutForm, ChildForm, Action<Control, int, int, Point>> Press)
        {
            string panel = "<Panel><Type>" + PanelType + "</Type><Position><X>{0}</X><Y>10</Y><Width>200</Width><Height>100</Height></Position><Properties /></Panel>";
            // Border is written as True or False, the way a bool turns into text.
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><ShowPanelBorder>" + Border +
                "</ShowPanelBorder><Panels>" + string.Format(panel, 10) + string.Format(panel, 250) + "</Panels><Connectors /></Layout>");
            AppInfo.DesignMode = true;
            try
            {
                LayoutForm lf = Start().FindLayoutByFileName("A");
                ChildForm b = lf.Panels[1];
                // With Left at the client width minus half the panel's width, exactly half the
                // panel lies beyond the view.
                b.Left = lf.ClientSize.Width - b.Width / 2;
                // The scroll bar shows once the layout's extent passes its client area, so its
                // showing marks that state.
                Pump(() => lf.HorizontalScroll.Visible);
                MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
                Press(lf, b, (C, Msg, W, P) => wndProc.Invoke(C, new object[] { Message.Create(C.Handle, Msg, (IntPtr)W, (IntPtr)(P.Y << 16 | P.X)) }));
            }
            finally
            {
                AppInfo.DesignMode = false;
            }
        }

        [Fact]
        public void AClickOnAPanelPartlyOutOfViewNeitherScrollsTheLayoutEditorNorMovesAPanel()
        {
            PressAPanelPartlyOutOfView(false, (lf, b, send) =>
            {
                // that panel clicked, then the first with the layout scrolled to its end
                foreach (ChildForm on in new[] { b, lf.Panels[0] })
                {
                    // Only the second round scrolls, by the panel's width, so that the first panel
                    // is clicked with the view at its far end.
                    if (on != b) lf.AutoScrollPosition = new Point(b.Width, 0);
                    // Every panel's location plus the scroll position, so one comparison catches a
                    // scroll as well as a moved panel.
                    var was = lf.Panels.Select(cf => cf.Location).Concat(new[] { lf.AutoScrollPosition }).ToList();
                    send(((TestPanel)on.Panel).Cover, 0x201, 1, new Point(20, 20));
                    send(((TestPanel)on.Panel).Cover, 0x202, 0, new Point(20, 20));
                    Pump(() => on.FormBorderStyle == FormBorderStyle.Sizable);
                    Assert.Equal(was, lf.Panels.Select(cf => cf.Location).Concat(new[] { lf.AutoScrollPosition }));
                }
                // Clicks that frame a panel are no edits, so no undo step may be recorded.
                Assert.False(_Main.UndoManager.CanUndoRedo(true));
            });
        }

        [Fact]
        public void AnEdgeDragOfAPanelPartlyOutOfViewSizesItInOneUndoStep()
        {
            PressAPanelPartlyOutOfView(true, (lf, b, send) =>
            {
                // the frame's left edge pressed, moved 50 px to the left and let go
                int was = b.Width;
                // The frame's left edge, halfway down, in the layout's client coordinates turned
                // to screen.
                Point p = Cursor.Position = lf.PointToScreen(new Point(b.Left, b.Top + b.Height / 2));
                // Hit code 10 for the left edge; a move 50 px left widens the frame by 50.
                send(b, 0xA1, 10, p);
                Cursor.Position = p - new Size(50, 0);
                send(b, 0x200, 1, b.PointToClient(Cursor.Position));
                send(b, 0x202, 0, b.PointToClient(Cursor.Position));
                Assert.Equal(was + 50, b.Width);
                // One undo brings the old width back, and nothing remains to undo after it, so the
                // drag made a single step.
                Assert.True(_Main.UndoManager.UndoRedo(true));
                Assert.Equal(was, b.Width);
                Assert.False(_Main.UndoManager.CanUndoRedo(true));
            });
        }

        [Fact]
        public void EdgeAndCaptionDragsAtRunTimeInAScrolledLayoutMoveNoPanelByTheScroll()
        {
            // {0} and {1} are X and Y; every panel is 420 px high, so the third one, at 1000,560,
            // pushes the layout past its window both ways.
            string panel = "<Panel><Type>" + PanelType + "</Type><Position><X>{0}</X><Y>{1}</Y><Width>200</Width><Height>420</Height></Position><Properties /></Panel>";
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><ShowPanelBorder>true</ShowPanelBorder><Panels>" +
                string.Format(panel, 0, 0) + string.Format(panel, 300, 0) + string.Format(panel, 1000, 560) + "</Panels><Connectors /></Layout>");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            Action<Control, int, int, Point> send = (C, Msg, W, P) => wndProc.Invoke(C, new object[] { Message.Create(C.Handle, Msg, (IntPtr)W, (IntPtr)(P.Y << 16 | P.X)) });

            // scrolled to its bottom right: the second panel's right edge (HTRIGHT) dragged 50 px to the right, the third's left edge
            // (HTLEFT) 50 px to the left, then its caption (HTCAPTION) 30 px to the left and 20 px up, each pressed, moved and let go
            lf.AutoScrollPosition = new Point(1000, 1000);
            Point scroll = lf.AutoScrollPosition;
            // Each tuple is frame, hit code, press point inside the frame relative to its
            // location, and move; the third panel's left edge comes first, then its caption 8 px
            // below its top.
            foreach (var (cf, hit, at, by) in new[] { (lf.Panels[1], 11, new Point(200, 200), new Size(50, 0)), (lf.Panels[2], 10, new Point(0, 200), new Size(-50, 0)),
                (lf.Panels[2], 2, new Point(100, 8), new Size(-30, -20)) })
            {
                // cf.Location is already in client coordinates of the scrolled layout, so adding
                // At gives a point on the frame as it is seen.
                Point p = Cursor.Position = lf.PointToScreen(cf.Location + (Size)at);
                send(cf, 0xA1, hit, p);
                Cursor.Position = p + by;
                send(cf, 0x200, 1, cf.PointToClient(Cursor.Position));
                send(cf, 0x202, 0, cf.PointToClient(Cursor.Position));
            }

            // each panel stands in the layout where its drag put it, and the view gave back only what the layout lost by the drop
            Point now = lf.AutoScrollPosition;
            // The first panel is untouched; the second's right edge gives 250 px; the third's left
            // edge makes X 950 and width 250, and the caption drag then takes it to 920,540.
            Assert.Equal(new[] { new Rectangle(0, 0, 200, 420), new Rectangle(300, 0, 250, 420), new Rectangle(920, 540, 250, 420) },
                lf.Panels.Select(cf => new Rectangle(cf.Left - now.X, cf.Top - now.Y, cf.Width, cf.Height)));
            // The view moved back by the 30 and 20 px the third panel moved up and left, and by
            // nothing more.
            Assert.Equal(scroll + new Size(30, 20), now);
        }

        [Fact]
        public void WithSnapToGridAnEdgeOrCaptionDragEndsOnTheGridWhereItsUndoStepPutsItBack()
        {
            PressAPanelPartlyOutOfView(true, (lf, b, send) =>
            {
                // Snapping is on by default in this layout.
                Assert.True(lf.SnapToGrid);
                // Mono's internal GetWindowPos gives the place the X server has for a window,
                // which can lag behind Bounds.
                MethodInfo windowPos = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("GetWindowPos", BindingFlags.Static | BindingFlags.NonPublic);
                // pressed at At (Hit 10: the frame's left edge, 2: its caption), moved by By and let go; the window system's place of the
                // panel's window, which its next move brings back, is waited for
                Func<int, Point, Size, Rectangle> drag = (Hit, At, By) =>
                {
                    Point p = Cursor.Position = lf.PointToScreen(At);
                    send(b, 0xA1, Hit, p);
                    Cursor.Position = p + By;
                    send(b, 0x200, 1, b.PointToClient(Cursor.Position));
                    send(b, 0x202, 0, b.PointToClient(Cursor.Position));
                    // The handle, true for a top-level window, and six out values; indices 2 to 5
                    // are X, Y, width and height.
                    var pos = new object[] { b.Handle, true, 0, 0, 0, 0, 0, 0 };
                    Pump(() => { windowPos.Invoke(null, pos); return new Rectangle((int)pos[2], (int)pos[3], (int)pos[4], (int)pos[5]) == b.Bounds; });
                    return b.Bounds;
                };
                Rectangle was = b.Bounds;
                // Moves of 49 and of 21 and 33 px are no multiples of the grid, so ending on the
                // grid shows snapping took place.
                Rectangle sized = drag(10, new Point(b.Left, b.Top + b.Height / 2), new Size(-49, 0));
                Rectangle moved = drag(2, new Point(b.Left + b.Width / 2, b.Top + 8), new Size(-21, 33));

                // A left-edge drag changes width and left but keeps the right edge.
                Assert.Equal(was.Right, sized.Right);
                Assert.Equal(sized.Size, moved.Size);
                foreach (Rectangle r in new[] { sized, moved })
                    Assert.Equal(Point.Empty, new Point((r.X - lf.DisplayRectangle.X) % 10, (r.Y - lf.DisplayRectangle.Y) % 10));
                // Ctrl+Z twice, then Ctrl+Y twice
                foreach (var (undo, then) in new[] { (true, sized), (true, was), (false, sized), (false, moved) })
                {
                    Assert.True(_Main.UndoManager.UndoRedo(undo));
                    Assert.Equal(then, b.Bounds);
                }
            });
        }

        /// <summary>
        /// Asks the X server which windows a window holds; Children is a block of N window ids the
        /// server allocates.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("libX11.so.6")]
        static extern int XQueryTree(IntPtr Display, IntPtr W, out IntPtr Root, out IntPtr Parent, out IntPtr Children, out int N);

        /// <summary>The windows the window system has inside W, at every depth (asked on the program's own connection).</summary>
        static int Windows(IntPtr W)
        {
            var display = (IntPtr)typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("DisplayHandle", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            XQueryTree(display, W, out _, out _, out IntPtr children, out int n);
            // Each child's id is read at its offset in the returned block and counted through
            // again.
            return n + Enumerable.Range(0, n).Sum(i => Windows(System.Runtime.InteropServices.Marshal.ReadIntPtr(children, i * IntPtr.Size)));
        }

        [Fact]
        public void ShowPanelBorderSwitchedLeavesNoOldWindowOfAPanelBehind()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>", "rpm");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            // The number of X windows under the layout before the switch.
            int was = Windows(lf.Handle);

            // Switching the border rebuilds each panel's frame; the count must stay the same, so
            // the old frame's window did not stay behind.
            lf.ShowPanelBorder = false;
            Assert.Equal(was, Windows(lf.Handle));
        }

        [Fact]
        public void ARenamedPanelsCaptionShowsTheNewName()
        {
            // {0} is an optional DisplayName element and {1} the panel's X; the second panel is
            // loaded already named Tiles.
            string panel = "<Panel><Type>" + PanelType + "</Type>{0}<Position><X>{1}</X><Y>10</Y><Width>200</Width><Height>100</Height></Position><Properties /></Panel>";
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><ShowPanelBorder>true</ShowPanelBorder><Panels>" +
                string.Format(panel, "", 10) + string.Format(panel, "<DisplayName>Tiles</DisplayName>", 250) + "</Panels><Connectors /></Layout>");
            List<ChildForm> cf = Start().FindLayoutByFileName("A").Panels;

            // Rename… sets the frame's DisplayName; its caption then reads as that of a frame loaded with the name
            cf[0].DisplayName = "Tiles";
            Func<ChildForm, Bitmap> caption = f =>
            {
                // The 18 px strip just above the client area, where the caption is drawn.
                Rectangle c = f.RectangleToScreen(f.ClientRectangle), r = new Rectangle(c.X, c.Y - 18, c.Width, 18);
                var b = new Bitmap(r.Width, r.Height);
                // Copies from the screen, so what is compared is what the window system shows, not
                // what the control believes it drew.
                using (var g = Graphics.FromImage(b)) g.CopyFromScreen(r.Location, Point.Empty, r.Size);
                return b;
            };
            // The same only if every pixel matches at the same place; both frames are 200 px wide,
            // so the strips are the same size.
            Func<bool> same = () => { Bitmap a = caption(cf[0]), b = caption(cf[1]); return Enumerable.Range(0, a.Width * a.Height).All(i => a.GetPixel(i % a.Width, i / a.Width) == b.GetPixel(i % a.Width, i / a.Width)); };
            // Up to five seconds, since the caption repaints after the rename through the message
            // loop.
            Pump(same, 5000);
            Assert.True(same());
        }

        [Fact]
        public void RightClickOnATileButtonOpensTheTileMenuAlone()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            // A tile panel from the panels library, added at 10,10.
            var tile = (ConsolePanelBase)lf.AddPanel("Console.Panels.TilePanel, AutomationPanel.Panels", null, null, new Point(10, 10)).Panel;
            ((DevExpress.XtraBars.BarItem)Field(tile, "menuAddButton")).PerformClick();

            var button = All(tile).OfType<IConsolePanelItem>().Cast<Control>().Single();
            var own = (DevExpress.XtraBars.PopupMenu)Field(tile, "popupMenu1");
            var layouts = (DevExpress.XtraBars.PopupMenu)Field(lf, "popupMenu1");

            RightButton(button, 0x204, new Point(5, 5));
            // The layout's menu must not open on the press alone.
            Assert.False(layouts.Visible, "a menu on the press");
            RightButton(button, 0x205, new Point(5, 5));
            Pump(() => own.Visible);

            // On release the tile panel's own menu opens and the layout's menu stays closed, so
            // the click is handled once.
            Assert.True(own.Visible, "the tile's menu");
            Assert.False(layouts.Visible, "the layout's panel menu");
            own.HidePopup();
        }

        [Fact]
        public void RightClickOnTheMessageListBesideItsRowsOpensThePanelMenu()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            // The message list from the panels library.
            var messages = (ConsolePanelBase)lf.AddPanel("Console.Panels.MessagesPanel, AutomationPanel.Panels", null, null, new Point(10, 10)).Panel;

            // the list's own table, where the click lands, holds no row
            RightClick(((Control)Field(messages, "gridControlSys")).Controls.OfType<DataGridView>().Single(), new Point(5, 5));
            var menu = (DevExpress.XtraBars.PopupMenu)Field(lf, "popupMenu1");
            Pump(() => menu.Visible);

            Assert.True(menu.Visible, "the layout's panel menu");
            // Without a row there is nothing for the message actions to act on, so the layout's
            // panel menu opens instead of them.
            Assert.False(((DevExpress.XtraBars.PopupMenu)Field(messages, "popupMenuActions")).Visible, "the message actions");
            menu.HidePopup();
        }

        [Fact]
        public void RightClickOnAMessageColumnHeaderOpensTheColumnMenuAlone()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            var messages = (ConsolePanelBase)lf.AddPanel("Console.Panels.MessagesPanel, AutomationPanel.Panels", null, null, new Point(10, 10)).Panel;
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)Field(messages, "gridView1");
            // User serves as a marker that no grid menu has opened yet.
            var shown = DevExpress.XtraGrid.Views.Grid.GridMenuType.User;
            view.PopupMenuShowing += (s, e) => shown = e.MenuType;

            var table = ((Control)Field(messages, "gridControlSys")).Controls.OfType<DataGridView>().Single();
            // Row -1 is the header row, so this is five pixels into the first visible column's
            // header.
            RightClick(table, table.GetCellDisplayRectangle(table.Columns.Cast<DataGridViewColumn>().First(c => c.Visible).Index, -1, true).Location + new Size(5, 5));
            Pump(() => shown != DevExpress.XtraGrid.Views.Grid.GridMenuType.User);

            // The grid's column menu opens, and the layout's menu does not open beside it.
            Assert.Equal(DevExpress.XtraGrid.Views.Grid.GridMenuType.Column, shown);
            Assert.False(((DevExpress.XtraBars.PopupMenu)Field(lf, "popupMenu1")).Visible, "the layout's panel menu");
        }

        [Fact]
        public void AlignIsOfferedForSeveralSelectedPanelsInTheLayoutEditor()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            ChildForm a = lf.AddPanel(PanelType, null, null, new Point(10, 10));
            ChildForm b = lf.AddPanel(PanelType, null, null, new Point(200, 60));
            // Design mode is switched on after the panels are added, so adding them ran at run
            // time.
            AppInfo.DesignMode = true;
            try
            {
                ((ConsolePanelBase)a.Panel).Selected = ((ConsolePanelBase)b.Panel).Selected = true;
                // Opens the layout's panel menu for a, as a right-click on it does.
                lf.Panel_ContextMenu(a, EventArgs.Empty);
                var menu = (DevExpress.XtraBars.PopupMenu)Field(lf, "popupMenu1");
                Pump(() => menu.Visible);

                var alignLeft = (DevExpress.XtraBars.BarItem)Field(lf, "menuAlignLeft");
                Assert.True(menu.Visible, "menu shown");
                Assert.True(alignLeft.Enabled, "Align Left enabled");
                // Hidden first, so that the click below acts on the selection and not inside a
                // still-open popup.
                menu.HidePopup();
                alignLeft.PerformClick();
                // Align Left moves b to a's left edge.
                Assert.Equal(a.Left, b.Left);
            }
            finally
            {
                AppInfo.DesignMode = false;
            }
        }

        /// <summary>Keys pressed together and let go, as Mono's keyboard hands them to the focused control (with the modifier state they set).</summary>
        static void Press(Control C, params Keys[] Keys)
        {
            Assembly swf = typeof(Control).Assembly;
            Type msg = swf.GetType("System.Windows.Forms.MSG");
            var queue = new System.Collections.Queue();
            // Downs in the order given, ups in reverse order, so the first key given is the last
            // let go.
            foreach (var (key, up) in Keys.Select(k => (k, false)).Concat(Keys.Reverse().Select(k => (k, true))))
            {
                object m = Activator.CreateInstance(msg);
                FieldInfo message = msg.GetField("message", BindingFlags.Instance | BindingFlags.NonPublic);
                // The message field has an enum type in Mono, so the number is turned into that
                // enum before it is set.
                message.SetValue(m, Enum.ToObject(message.FieldType, up ? 0x101 : 0x100));
                // The key code goes into wParam as Mono's keyboard would put it there.
                msg.GetField("wParam", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m, (IntPtr)(int)key);
                queue.Enqueue(m);
            }
            swf.GetType("System.Windows.Forms.XplatUI").GetMethod("SendInput", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { C.Handle, queue });
        }

        [Fact]
        public void CopyPasteUndoAndRedoKeysActOnceInTheLayoutEditor()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>", "rpm");
            AppInfo.DesignMode = true;
            try
            {
                LayoutForm lf = Start().FindLayoutByFileName("A");
                ChildForm cf = lf.Panels.Single();
                ((ConsolePanelBase)cf.Panel).Selected = true;
                cf.Focus();
                Press(cf, Keys.ControlKey, Keys.C);
                // The copy is on the clipboard under CF_PANELS before anything is pasted.
                Pump(() => Clipboard.ContainsData("CF_PANELS"));
                Press(cf, Keys.ControlKey, Keys.V);
                Pump(() => lf.Panels.Count > 1);
                // Each key press is checked for an exact count after the wait, so a shortcut
                // handled twice would show up as one panel too many.
                Assert.Equal(2, lf.Panels.Count);
                Press(cf, Keys.ControlKey, Keys.V);
                Pump(() => lf.Panels.Count > 2);
                Assert.Equal(3, lf.Panels.Count);
                Press(cf, Keys.ControlKey, Keys.Z);
                // Undo removes only the last paste.
                Pump(() => lf.Panels.Count < 3);
                Assert.Equal(2, lf.Panels.Count);
                Press(cf, Keys.ControlKey, Keys.Y);
                Pump(() => lf.Panels.Count > 2);
                Assert.Equal(3, lf.Panels.Count);
            }
            finally
            {
                AppInfo.DesignMode = false;
            }
        }

        [Fact]
        public void AChannelListIsCutAndBroughtBackAndTakenOutAgainWithCtrlKeys()
        {
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><Panels><Panel><Type>Console.Panels.ChannelListPanel, " +
                "AutomationPanel.Panels</Type><Position><X>10</X><Y>10</Y><Width>300</Width><Height>200</Height></Position><Properties><ChannelLists><ChannelList><Label>A</Label><Type>USER</Type><CHs><CH>Speed</CH></CHs>" +
                "</ChannelList></ChannelLists></Properties></Panel></Panels><Connectors /></Layout>");
            AppInfo.DesignMode = true;
            try
            {
                LayoutForm lf = Start().FindLayoutByFileName("A");
                ChildForm cf = lf.Panels.Single();
                ((ConsolePanelBase)cf.Panel).Selected = true;
                // Focus is put on the list's inner grid, so the shortcut starts from a child
                // control.
                All(cf).OfType<DevExpress.XtraGrid.GridControl>().Single().Focus();
                // each time the list's grid leaves the layout with Ctrl held
                Press(cf, Keys.ControlKey, Keys.X);
                Pump(() => lf.Panels.Count == 0);
                // After the cut the panel is gone, so undo and redo go to the layout form itself.
                Press(lf, Keys.ControlKey, Keys.Z);
                Pump(() => lf.Panels.Count == 1);
                Assert.Single(lf.Panels);
                Press(lf, Keys.ControlKey, Keys.Y);
                Pump(() => lf.Panels.Count == 0);
                Assert.Empty(lf.Panels);
                // After redo the cut can be undone again.
                Assert.True(_Main.UndoManager.CanUndoRedo(true));
            }
            finally
            {
                AppInfo.DesignMode = false;
            }
        }

        /// <summary>A channel list's Select Fields with one more field ticked, OK: the list shows that field too; Ctrl+Z gives
        /// back the fields it had, and Ctrl+Y takes the field in again.</summary>
        [Fact]
        public void AChannelListsSelectedFieldsAreUndoneAndRedoneWithCtrlKeys()
        {
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><Panels><Panel><Type>Console.Panels.ChannelListPanel, " +
                "AutomationPanel.Panels</Type><Position><X>10</X><Y>10</Y><Width>300</Width><Height>200</Height></Position><Properties><ChannelLists><ChannelList><Label>A</Label><Type>USER</Type><CHs><CH>Speed</CH></CHs>" +
                "</ChannelList></ChannelLists><LabelValueColFixed>False</LabelValueColFixed><RDBFields><RDBField>Label</RDBField><RDBField>Value</RDBField></RDBFields></Properties></Panel></Panels>" +
                "<Connectors /></Layout>");
            AppInfo.DesignMode = true;
            try
            {
                LayoutForm lf = Start().FindLayoutByFileName("A");
                Control panel = lf.Panels.Single().Panel;
                // Fields is the panel's private list of shown fields; it is read live, so the
                // waits below can watch it change.
                var fields = (List<string>)Field(panel, "Fields");
                var grid = All(panel).OfType<DevExpress.XtraGrid.GridControl>().Single();
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
                Func<string[]> columns = () => view.VisibleColumns.Select(c => c.Caption).ToArray();
                // The fields and columns before the dialog, to compare with after undo.
                var had = fields.ToArray();
                var shown = columns();
                string added = null;
                OnDialog<Console.Panels.ChannelListPanelFieldsDlg>(d =>
                {
                    var list = All(d).OfType<CheckedListBox>().Single();
                    // Takes the first field not yet ticked, which is what will be added.
                    int i = Enumerable.Range(0, list.Items.Count).First(n => !list.GetItemChecked(n));
                    added = (string)list.Items[i];
                    list.SetItemChecked(i, true);
                    ((Button)d.AcceptButton).PerformClick();
                });
                ((DevExpress.XtraBars.BarItem)Field(panel, "menuActionSelectFields")).PerformClick();
                // The new field is in the list and in the grid's visible columns.
                Assert.Contains(added, fields);
                Assert.Contains(added, columns());
                var now = fields.ToArray();
                // Focus is put on the grid so that the shortcut starts inside the panel.
                grid.Focus();
                Press(lf, Keys.ControlKey, Keys.Z);
                // Undo brings back the old fields in the same order.
                Pump(() => fields.SequenceEqual(had));
                Assert.Equal(had, fields);
                // Undo restores the columns shown, not only the list.
                Assert.Equal(shown, columns());
                Press(lf, Keys.ControlKey, Keys.Y);
                // Redo brings the added field back.
                Pump(() => fields.SequenceEqual(now));
                Assert.Equal(now, fields);
            }
            finally
            {
                AppInfo.DesignMode = false;
            }
        }

        [Fact]
        public void AChannelListResizedIsOneUndoStep()
        {
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><Panels><Panel><Type>Console.Panels.ChannelListPanel, " +
                "AutomationPanel.Panels</Type><Position><X>10</X><Y>10</Y><Width>300</Width><Height>200</Height></Position><Properties /></Panel></Panels><Connectors /></Layout>");
            AppInfo.DesignMode = true;
            try
            {
                LayoutForm lf = Start().FindLayoutByFileName("A");
                ChildForm cf = lf.Panels.Single();
                // as the drag of the frame's edge: its columns are laid out anew over the wider grid
                lf.PanelMoveResizeBegin(cf);
                // A wider frame makes the panel lay its columns out again over the wider grid,
                // which must not record steps of its own.
                cf.Width += 200;
                lf.PanelMoveResizeEnd();
                // One undo returns the width to 300.
                Assert.True(_Main.UndoManager.UndoRedo(true));
                Assert.Equal(300, cf.Width);
                // No further step is left over from the column layout.
                Assert.False(_Main.UndoManager.CanUndoRedo(true));
            }
            finally
            {
                AppInfo.DesignMode = false;
            }
        }

        /// <summary>A Channel list whose Order, Label and Value columns (75 px each, as the panel makes them) fill its grid: the
        /// Label|Value header edge dragged 30 px to the left, the panel not selected at the press, is one undo step, which gives
        /// back the widths before it and then those after it.</summary>
        [Fact]
        public void AChannelListsHeaderEdgeDragIsOneUndoStep()
        {
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><Panels><Panel><Type>Console.Panels.ChannelListPanel, " +
                "AutomationPanel.Panels</Type><Position><X>10</X><Y>10</Y><Width>263</Width><Height>200</Height></Position><Properties /></Panel></Panels><Connectors /></Layout>");
            AppInfo.DesignMode = true;
            try
            {
                LayoutForm lf = Start().FindLayoutByFileName("A");
                // Opening Properties makes a press select the panel, as in the layout editor.
                Properties(_Main); // a press selects the panel, as in the layout editor
                ChildForm cf = lf.Panels.Single();
                var table = All(cf).OfType<DevExpress.XtraGrid.GridControl>().Single().Controls.OfType<DataGridView>().Single();
                Func<int[]> widths = () => table.Columns.Cast<DataGridViewColumn>().Select(c => c.Width).ToArray();
                var before = widths();
                // At a panel width of 263 the three columns are 75 px each.
                Assert.Equal(new[] { 75, 75, 75 }, before);
                // The panel is not selected before the press, so the press both selects it and
                // starts the drag.
                Assert.False(((ConsolePanelBase)cf.Panel).Selected);
                // Column 1's header cell, row -1; its right edge is the edge between Label and
                // Value.
                var r = table.GetCellDisplayRectangle(1, -1, false);
                MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
                // Over the edge, pressed, moved 30 px to the left with the button held, released,
                // all at five pixels below the header's top.
                foreach (var (msg, w, x) in new[] { (0x200, 0, r.Right - 1), (0x201, 1, r.Right - 1), (0x200, 1, r.Right - 31), (0x202, 0, r.Right - 31) })
                    wndProc.Invoke(table, new object[] { Message.Create(table.Handle, msg, (IntPtr)w, (IntPtr)((r.Top + 5) << 16 | x)) });
                var after = widths();
                // Label gives 30 px to Value: 75 less 30 is 45 and 75 plus 30 is 105, the total of
                // 225 unchanged.
                Assert.Equal(new[] { 75, 45, 105 }, after);
                Assert.True(_Main.UndoManager.UndoRedo(true));
                Assert.Equal(before, widths());
                Assert.False(_Main.UndoManager.CanUndoRedo(true));
                // Redo restores the widths the drag left.
                Assert.True(_Main.UndoManager.UndoRedo(false));
                Assert.Equal(after, widths());
            }
            finally
            {
                AppInfo.DesignMode = false;
            }
        }

        /// <summary>A Channel list (Order, Label and Value filling 400 px): Select Fields with one more field ticked, OK, then with
        /// it unticked, OK: each time the columns fill the grid's width, with no blank band and no horizontal scroll bar.</summary>
        [Fact]
        public void AChannelListFillsItsWidthAfterSelectFieldsAddsOrRemovesAColumn()
        {
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><Panels><Panel><Type>Console.Panels.ChannelListPanel, " +
                "AutomationPanel.Panels</Type><Position><X>10</X><Y>10</Y><Width>400</Width><Height>200</Height></Position><Properties /></Panel></Panels><Connectors /></Layout>");
            Control panel = Start().FindLayoutByFileName("A").Panels.Single().Panel;
            var table = All(panel).OfType<DevExpress.XtraGrid.GridControl>().Single().Controls.OfType<DataGridView>().Single();
            string added = null;
            // The same field is ticked on the first round and unticked on the second.
            foreach (bool tick in new[] { true, false })
            {
                OnDialog<Console.Panels.ChannelListPanelFieldsDlg>(d =>
                {
                    var list = All(d).OfType<CheckedListBox>().Single();
                    // The field picked on the first round is kept for the second, so the second
                    // round unticks exactly it.
                    added = added ?? (string)list.Items[Enumerable.Range(0, list.Items.Count).First(n => !list.GetItemChecked(n))];
                    list.SetItemChecked(list.Items.IndexOf(added), tick);
                    ((Button)d.AcceptButton).PerformClick();
                });
                ((DevExpress.XtraBars.BarItem)Field(panel, "menuActionSelectFields")).PerformClick();
                // Refresh lays the table out before its widths and scroll bar are read.
                table.Refresh();
                Assert.Equal(tick, table.Columns.Cast<DataGridViewColumn>().Any(c => c.HeaderText == added));
                // The columns together are exactly as wide as the client area less the row headers
                // when those show, so no band is left and nothing overflows.
                Assert.Equal(table.ClientSize.Width - (table.RowHeadersVisible ? table.RowHeadersWidth : 0), table.Columns.Cast<DataGridViewColumn>().Sum(c => c.Width));
                // The table's own horizontal scroll bar must stay hidden.
                Assert.False(table.Controls.OfType<HScrollBar>().Single().Visible, "horizontal scroll bar");
            }
        }

        /// <summary>A Channel list whose Order and Label columns (FixedWidth) and Value (75 px each, as the panel makes them) fill
        /// its grid: the Label|Value header edge dragged 100 px to the right stops where Value is at its MinWidth (20 px), Order
        /// keeping its width, and the columns fill the grid with no horizontal scroll bar.</summary>
        [Fact]
        public void AChannelListsHeaderEdgeDraggedFarStopsAtTheLastColumnsMinWidth()
        {
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><Panels><Panel><Type>Console.Panels.ChannelListPanel, " +
                "AutomationPanel.Panels</Type><Position><X>10</X><Y>10</Y><Width>263</Width><Height>200</Height></Position><Properties /></Panel></Panels><Connectors /></Layout>");
            ChildForm cf = Start().FindLayoutByFileName("A").Panels.Single();
            var table = All(cf).OfType<DevExpress.XtraGrid.GridControl>().Single().Controls.OfType<DataGridView>().Single();
            Assert.Equal(new[] { 75, 75, 75 }, table.Columns.Cast<DataGridViewColumn>().Select(c => c.Width));
            // The Label|Value header edge, in the table's coordinates.
            var r = table.GetCellDisplayRectangle(1, -1, false);
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            // Moved 100 px right of the edge; Value can give only 55 px before reaching its
            // MinWidth.
            foreach (var (msg, w, x) in new[] { (0x200, 0, r.Right - 1), (0x201, 1, r.Right - 1), (0x200, 1, r.Right + 99), (0x202, 0, r.Right + 99) })
                wndProc.Invoke(table, new object[] { Message.Create(table.Handle, msg, (IntPtr)w, (IntPtr)((r.Top + 5) << 16 | x)) });
            table.Refresh();
            // Label takes those 55 px, 75 plus 55 is 130, and Value stops at 20, so the three
            // still total 225.
            Assert.Equal(new[] { 75, 130, 20 }, table.Columns.Cast<DataGridViewColumn>().Select(c => c.Width));
            Assert.False(table.Controls.OfType<HScrollBar>().Single().Visible, "horizontal scroll bar");
        }

        [Fact]
        public void MakeSameSizeBothIsOneUndoStep()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            // Two panels, the second placed well away from the first.
            ChildForm a = lf.AddPanel(PanelType, null, null, new Point(10, 10)), b = lf.AddPanel(PanelType, null, null, new Point(300, 60));
            // b is 100 px wider and 50 px higher than a, so making them the same size changes both
            // of b's dimensions.
            b.Size = a.Size + new Size(100, 50);
            Size was = b.Size;
            AppInfo.DesignMode = true;
            try
            {
                ((ConsolePanelBase)a.Panel).Selected = ((ConsolePanelBase)b.Panel).Selected = true;
                // Opens the menu so that it is built for the two selected panels, then hides it
                // before the item is clicked.
                lf.Panel_ContextMenu(a, EventArgs.Empty);
                ((DevExpress.XtraBars.PopupMenu)Field(lf, "popupMenu1")).HidePopup();
                ((DevExpress.XtraBars.BarItem)Field(lf, "menuMakeSameSizeBoth")).PerformClick();
                // Mono, answering late, reports the frame's window at the new width alone, then at the new size, each between
                // the WM_ENTERSIZEMOVE and WM_EXITSIZEMOVE it sends on seeing the window's size differ from the frame's
                foreach (int h in new[] { was.Height, a.Height }) { RightButton(b, 0x231, Point.Empty); b.Height = h; RightButton(b, 0x232, Point.Empty); }
                // Both late reports count as part of the same step, so one undo brings b back to
                // its old size.
                Assert.True(_Main.UndoManager.UndoRedo(true));
                Assert.Equal(was, b.Size);
                Assert.False(_Main.UndoManager.CanUndoRedo(true));
            }
            finally
            {
                AppInfo.DesignMode = false;
            }
        }

        [Fact]
        public void TilesShowThroughTheirOverlayInTheLayoutEditor()
        {
            // A tile panel holding one button, opened in the layout editor.
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><Panels><Panel><Type>Console.Panels.TilePanel, " +
                "AutomationPanel.Panels</Type><Position><X>10</X><Y>10</Y><Width>300</Width><Height>200</Height></Position><Properties><Items><Button /></Items></Properties></Panel></Panels><Connectors /></Layout>");
            AppInfo.DesignMode = true;
            try
            {
                Control tile = Start().FindLayoutByFileName("A").Panels.Single().Panel;

                // the screen over the button shows its face and its text
                var button = All(tile).OfType<IConsolePanelItem>().Cast<Control>().Single();
                // The button's area on the screen.
                Rectangle r = button.RectangleToScreen(button.ClientRectangle);
                var shot = new Bitmap(r.Width, r.Height);
                Func<int> colours = () =>
                {
                    using (var g = Graphics.FromImage(shot)) g.CopyFromScreen(r.Location, Point.Empty, r.Size);
                    // The number of different colours in that area.
                    return Enumerable.Range(0, r.Width * r.Height).Select(i => shot.GetPixel(i % r.Width, i / r.Width)).Distinct().Count();
                };
                // A single colour would mean a flat overlay hiding the button; more than one shows
                // its face and text through the overlay.
                Pump(() => colours() > 1, 3000);
                Assert.True(colours() > 1);
            }
            finally
            {
                AppInfo.DesignMode = false;
            }
        }

        [Fact]
        public void DuplicateListsTheOpenLayoutsAndCopiesThePanelIntoThePickedOne()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>", "rpm");
            WriteLayout("B", "<LoadOnStartup>true</LoadOnStartup>");
            var main = Start();
            LayoutForm a = main.FindLayoutByFileName("A"), b = main.FindLayoutByFileName("B");
            ChildForm cf = a.Panels.Single();
            // A display name for the panel, which the copy must carry.
            cf.DisplayName = "Speed";

            // Opens the panel menu, which fills the Duplicate submenu with the open layouts.
            a.Panel_ContextMenu(cf, EventArgs.Empty);
            var menu = (DevExpress.XtraBars.PopupMenu)Field(a, "popupMenu1");
            Pump(() => menu.Visible);
            var items = ((DevExpress.XtraBars.BarSubItem)Field(a, "menuDuplicate")).ItemLinks.Select(l => l.Item).ToList();
            // Both open layouts are offered, A itself included.
            Assert.Equal(new[] { "A", "B" }, items.Select(i => i.Caption).OrderBy(c => c));
            // Hidden before the pick, so the item's click acts alone.
            menu.HidePopup();
            items.Single(i => i.Caption == "B").PerformClick();

            ChildForm copy = b.Panels.Single();
            // The copy in B has the same caption, display name and size as the original.
            Assert.Equal(("rpm", "Speed", cf.Size), (Caption(b), copy.DisplayName, copy.Size));
            // Duplicating does not move the panel out of A.
            Assert.Single(a.Panels);
        }

        [Fact]
        public void NewLayoutIsSavedUnderANameOfItsOwn()
        {
            var main = Start();
            // Finds a main-menu item by its caption; Single fails if the caption is missing or
            // appears twice.
            DevExpress.XtraBars.BarItem Menu(string Caption) => main.barManager1.Items.ToArray().Single(i => i.Caption == Caption);

            Menu("New Layout").PerformClick();
            // Lets the new layout window appear before it is saved.
            Pump(() => false, 300);
            Menu("Save Layout").PerformClick();

            Assert.True(File.Exists(Path.Combine(_Dir, "Layouts", "Layout1.layout")));
            // No file named only by the extension, which an empty name would give.
            Assert.False(File.Exists(Path.Combine(_Dir, "Layouts", ".layout")));
            Assert.Equal("Layout1", main.FindLayoutByFileName("Layout1").DisplayName);
            // The save clears the changed flag.
            Assert.False(main.FindLayoutByFileName("Layout1").IsDirty);
        }

        [Fact]
        public void SaveLayoutBiggerThanItsWindowKeepsTheWindowAndItsScrollAndWritesTheThumbnailsBesideIt()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>", "rpm");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            // the panel reaches 831x824, past the 800x600 window: the layout has scroll bars
            lf.Panels.Single().Location = new Point(631, 724);
            lf.IsDirty = true;
            // Scrolls the view 30 px down; AutoScrollPosition is set with positive values and read
            // back negative.
            lf.AutoScrollPosition = new Point(0, 30);
            Rectangle bounds = lf.Bounds;

            Assert.True(lf.Save());
            // Saving must not resize or move the layout's window.
            Assert.Equal(bounds, lf.Bounds);
            // The view keeps its scroll, read back as -30.
            Assert.Equal(new Point(0, -30), lf.AutoScrollPosition);
            // The layout stays inside the main window during and after the save.
            Assert.Same(_Main, lf.MdiParent);
            // Two thumbnails are written beside the layout file, one small and one large.
            Assert.True(File.Exists(Path.Combine(_Dir, "Layouts", "A.layout.png")));
            Assert.True(File.Exists(Path.Combine(_Dir, "Layouts", "A.layout.large.png")));
        }

        [Fact]
        public void StatusBarItemIsAddedThroughTheAddButtonsArrow()
        {
            var main = Start();
            bool opened = false;
            OnDialog<ListPropertiesForm>(dlg =>
            {
                // The dialog's Add button, which has a drop-down arrow.
                var add = All(dlg).OfType<DevExpress.XtraEditors.DropDownButton>().Single();
                // the list takes the room above its buttons, which are a row of their own
                var list = All(dlg).OfType<DevExpress.XtraEditors.ListBoxControl>().Single();
                // The Add button is at most 40 px high, the list ends above it and is more than
                // three buttons high, so the buttons form their own row under the list.
                Assert.True(add.Height <= 40 && list.Bottom <= add.Top && list.Height > 3 * add.Height);
                add.ArrowButtonClick += (s, e) => opened = true;
                // The cursor is put over the arrow at the right end, so PerformClick is taken as a
                // click on the arrow.
                Cursor.Position = add.PointToScreen(new Point(add.Width - 5, add.Height / 2));
                add.PerformClick();
                // the Ticker item of the menu the arrow opened
                var item = ((DevExpress.Utils.Menu.DXPopupMenu)add.DropDownControl).Items.Single(i => i.Tag as Type == typeof(Ticker));
                // OnClick is protected, so it is called through reflection, as a click on the item
                // would call it.
                typeof(DevExpress.Utils.Menu.DXMenuItem).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, null);
                dlg.DialogResult = DialogResult.OK;
            });
            // Returns once the timer's OK closes the dialog.
            main.EditStatusBar();

            Assert.True(opened);
            // The Ticker picked from the menu is now the only status item.
            Assert.IsType<Ticker>(main.StatusItems.Single());
        }

        [Fact]
        public void StandaloneLayoutOpensInTheViewer()
        {
            WriteLayout("A", "<LoadOnStartup>false</LoadOnStartup>");
            var main = Start();

            // The fields after the name are a position, a size and true; this asks for the layout
            // in a standalone viewer rather than in the main window.
            main.OnMessage("", "$RELOADLAYOUT;A;10,10;300,200;true");

            // the viewer took the layout file: it answers on the layout's slot
            string from = @"\\.\mailslot\consoletest", sender, reply = null;
            // Up to 600 rounds of 100 ms, about a minute, to give the viewer time to start.
            for (int i = 0; i < 600 && reply != "$HANDSHAKE!"; i++)
            {
                // The handshake is sent again every 20 rounds, about every two seconds, in case
                // the viewer was not listening yet.
                if (i % 20 == 0) Mailbox.Send(from, @"\\.\mailslot\A", "$HANDSHAKE?");
                Thread.Sleep(100);
                Mailbox.Receive(from, out sender, out reply);
            }
            // Tells the viewer to end before the assert, so it stops even when the answer never
            // came.
            Mailbox.Send(from, @"\\.\mailslot\A", "DIE");
            Assert.Equal("$HANDSHAKE!", reply);
        }

        [Fact]
        public void PromptButtonsStayBelowTheTextBox()
        {
            var main = Start();
            // a wide text box only, then (shown at once, above the first) a text box with two buttons
            main.OnMessage("", "PROMPT;Enter the name of the operator who runs this test today, then press OK to go on with the next step of the procedure;$STRING;NAME");
            Pump(() => false, 300);
            // A second prompt with a text box and two buttons, which shows above the first.
            main.OnMessage("", "PROMPT;Operator?;$INPUT;OperatorMsg;NAME;OK;Cancel");
            Pump(() => false, 300);

            // Single: both prompts are handled by the one dialog, which shows the latest.
            var dlg = Application.OpenForms.OfType<PrompterDlg>().Single();
            var text = All(dlg).OfType<DevExpress.XtraEditors.TextEdit>().Single();
            var buttons = All(dlg).OfType<Button>().Where(c => c.Visible).ToList();
            Assert.Equal(2, buttons.Count);
            // Every visible button lies below the text box and inside the dialog's client area.
            Assert.All(buttons, b => Assert.True(b.Top >= text.Bottom && b.Bottom <= dlg.ClientSize.Height));
        }

        [Fact]
        public void PopupMenuItemAddsATemplateWhereTheMenuOpened()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>");
            // a panel template in $SUPPORTDIR\Panels
            Directory.CreateDirectory(Path.Combine(_Dir, "Panels"));
            // A template with one TestPanel at 0,0, 120 by 80, captioned rpm.
            File.WriteAllText(Path.Combine(_Dir, "Panels", "Speed.panel"), "<Panels><Panel><Type>" + PanelType + "</Type><Position><X>0</X><Y>0</Y>" +
                "<Width>120</Width><Height>80</Height></Position><Properties><Caption>rpm</Caption></Properties></Panel></Panels>");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            // The canvas's menu, a private field of the layout form.
            var canvas = (DevExpress.XtraBars.PopupMenu)Field(lf, "popupMenu2");
            Point at = new Point(150, 100);

            Cursor.Position = lf.PointToScreen(at);
            // Opens the canvas menu at the cursor, 150,100 in the layout.
            canvas.ShowPopup(Cursor.Position);
            Pump(() => canvas.Visible);
            // The strip Mono shows for the popup, kept in a private field named shown.
            var strip = (ContextMenuStrip)Field(canvas, "shown");
            // The strip's item made from the New Panel bar item, found through the item link in
            // its Tag.
            var newPanel = strip.Items.OfType<ToolStripMenuItem>().Single(i => i.Tag is DevExpress.XtraBars.BarItemLink l && l.Item == Field(lf, "menuNewPanel"));
            // the click lands elsewhere, as on the menu item
            Cursor.Position = lf.PointToScreen(new Point(400, 300));
            OnDialog<PanelSelect>(dlg =>
            {
                // the template picked in the picker, then OK
                var tree = All(dlg).OfType<DevExpress.XtraTreeList.TreeList>().Single();
                // Picks a template, whose type ends in .panel; without one the dialog is
                // cancelled, so the test fails on its asserts rather than hanging.
                tree.FocusedNode = tree.FindNode(n => (n.Tag as PanelItem)?.Type.EndsWith(".panel") == true);
                if (tree.FocusedNode == null)
                    dlg.DialogResult = DialogResult.Cancel;
                dlg.AcceptButton.PerformClick();
            });
            newPanel.PerformClick();

            // The panel stands where the menu opened.
            Assert.Equal(at, lf.Panels.Single().Location);
            Assert.Equal("rpm", Caption(lf));
        }

        [Fact]
        public void StatusBarShowsBothLinesOfAnIndicator()
        {
            // One Indicator in the status bar.
            File.WriteAllText(Path.Combine(_Dir, "AutomationPanel.xml"), "<Console><BarItems><Indicator><Name>Speed</Name></Indicator></BarItems></Console>");
            var main = Start();

            // The main window's status strip.
            var strip = All(main).OfType<StatusStrip>().Single();
            var label = strip.Items.OfType<ToolStripStatusLabel>().Single();
            // The indicator's text holds two lines.
            Assert.Contains("\n", label.Text);
            // The label sits inside the strip and is at least as high as its text needs, so
            // neither line is cut off.
            Assert.True(label.Bounds.Bottom <= strip.ClientSize.Height && label.Height >= label.GetPreferredSize(Size.Empty).Height, label.Bounds + " in " + strip.ClientSize);
        }

        [Fact]
        public void PropertiesShowOnlyConsoleBrowsableProperties()
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>", "rpm");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            // Opens the Properties window on the panel.
            Program.mainWnd.PanelProperties(lf.Panels.Single().Panel);

            // The first visible property grid among all open forms.
            var grid = Application.OpenForms.OfType<Form>().SelectMany(All).OfType<DevExpress.XtraVerticalGrid.PropertyGridControl>().First(g => g.Visible);
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            IEnumerable<GridItem> Walk(GridItem g) => g.GridItems.Cast<GridItem>().SelectMany(c => new[] { c }.Concat(Walk(c)));
            var names = Walk(root).Where(g => g.GridItemType == GridItemType.Property).Select(g => g.PropertyDescriptor.Name).ToList();
            Assert.Contains("Caption", names);
            // AccessibleName is a property every Control has, and it must not be listed.
            Assert.DoesNotContain("AccessibleName", names);
        }

        [Fact]
        public void MasterSchedulePickerOpensTheSolutionsMasterScheduleWhoseEditMenuOpensWithAnEmptyClipboard()
        {
            // the sample solution's master schedule, and a layout with a master schedule panel
            Directory.CreateDirectory(Path.Combine(_Dir, "MasterSchedules"));
            // The sample master schedule is two folders up from the test's base directory.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../samples/solution/MasterSchedules/Cycle.msf"), Path.Combine(_Dir, "MasterSchedules", "Cycle.msf"));
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><Panels><Panel><Type>Console.MasterSchedulePanel, " +
                "AutomationPanel.Panels</Type><Position><X>0</X><Y>0</Y><Width>600</Width><Height>300</Height></Position><Properties /></Panel></Panels><Connectors /></Layout>");
            // the panel's licence check refuses; its box is answered
            var answer = new System.Windows.Forms.Timer { Interval = 100 };
            // Closes every modal form each 100 ms while the layout loads, which answers the
            // licence box.
            answer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
            answer.Start();
            Control panel = Start().FindLayoutByFileName("A").Panels.Single().Panel;
            // The timer stops once the layout is up.
            answer.Dispose();

            // The picker is the plain combo box inside a DevExpress combo box edit.
            var picker = All(panel).OfType<ComboBox>().Single(c => c.Parent.Parent is DevExpress.XtraEditors.ComboBoxEdit);
            Assert.True(picker.Visible);
            // Selecting by index fires the selection change that loads Cycle.
            picker.SelectedIndex = picker.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf("Cycle");
            var tree = All(panel).OfType<DevExpress.XtraTreeList.TreeList>().Single();
            // Cycle's single top node is Charge.
            Assert.Equal("Charge", tree.Nodes.Single().GetDisplayText("element"));

            // (the master schedules' folder is read once in a process: a second test would not find this one)
            ((DevExpress.XtraBars.BarButtonItem)Field(panel, "barButtonEdit")).PerformClick();
            // After Clear the clipboard holds no data object, as when nothing was ever copied.
            Clipboard.Clear();   // GetDataObject then gives null, as with nothing ever copied
            var rows = All(tree).OfType<TreeView>().Single();
            // A right-click on the first row of the tree's inner TreeView.
            RightClick(rows, rows.Nodes[0].Bounds.Location + new Size(5, 5));
            var menu = (DevExpress.XtraBars.PopupMenu)Field(panel, "popupMenu2");
            Pump(() => menu.Visible);
            Assert.True(menu.Visible);
            // With nothing to paste, Paste is disabled rather than failing when the menu opens.
            Assert.False(((DevExpress.XtraBars.BarItem)Field(panel, "menuPaste")).Enabled);
            menu.HidePopup();
        }

        [Fact]
        public void SingleInstancePanelComesBackWhenItsLayoutIsReloadedAndWhenAddedAgainAfterRemove()
        {
            // A panel type of which only one may exist.
            const string type = "Console.DataLogPanel, AutomationPanel.Panels";
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><Panels><Panel><Type>" + type +
                "</Type><Position><X>0</X><Y>0</Y><Width>300</Width><Height>200</Height></Position><Properties /></Panel></Panels><Connectors /></Layout>");
            var main = Start();
            Assert.Single(main.FindLayoutByFileName("A").Panels);

            // a refused panel's box ("already exists") is answered
            var answer = new System.Windows.Forms.Timer { Interval = 100 };
            // The reload first meets the old panel and refuses the new one with a message box,
            // which this timer closes.
            answer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
            answer.Start();
            main.ReloadLayout(new OpenLayoutArgs { FileName = "A" });
            answer.Dispose();
            LayoutForm lf = main.FindLayoutByFileName("A");
            // The reload still ends with one panel.
            Assert.Single(lf.Panels);

            // RemovePanel reports true when the panel was removed.
            Assert.True(lf.RemovePanel(lf.Panels.Single()));
            // After the removal the type may be added again.
            Assert.True(main.CanAddPanel(type, false));
        }

        [Fact]
        public void MessageEditorOffersTheMailslotsAndMessagesOfTheSystemCommandList()
        {
            // the system folder with the installation's files, as out/'s programs find it (the repository root)
            string sys = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
            Environment.SetEnvironmentVariable("SYSTEMDIR", sys);
            // The command list must exist, or the form's message box would block the test.
            Assert.True(File.Exists(Path.Combine(sys, "CmdList.cfg")));   // (missing, the form's message box would wait for a click)
            List<object> offered = null;
            OnDialog<MessageForm>(f =>
            {
                ((ComboBox)Field(f, "comboBoxDest")).SelectedItem = @"\\.\mailslot\Softpanel";
                var message = (DevExpress.XtraEditors.ComboBoxEdit)Field(f, "comboBoxMessage");
                offered = message.Properties.Items.Cast<object>().ToList();
                // Picks the reload message and then presses OK.
                message.SelectedItem = "$RELOADLAYOUT;<layout>";
                ((DevExpress.XtraEditors.SimpleButton)Field(f, "btnOK")).PerformClick();
            });
            // The editor returns the destination and the message joined by >>.
            Assert.Equal(@"\\.\mailslot\Softpanel>>$RELOADLAYOUT;<layout>", new MessageEditor().EditValue(null, null, ""));
            // The reload message is among those offered.
            Assert.Contains("$RELOADLAYOUT;<layout>", offered);
        }

        /// <summary>View > Properties: the Console's property manager.</summary>
        static ConsolePropertyManager Properties(frmMain Main)
        {
            // Opens View > Properties, then finds the manager in its window.
            Main.PanelProperties(null);
            return Manager();
        }

        /// <summary>The Console's property manager, as its window holds it.</summary>
        static ConsolePropertyManager Manager() => Application.OpenForms.OfType<Form>().SelectMany(f => f.Controls.OfType<ConsolePropertyManager>()).Single();

        /// <summary>
        /// The object behind a tree node, or null for a null node or one without ObjectData.
        /// </summary>
        static object Obj(DevExpress.XtraTreeList.Nodes.TreeListNode n) => (n?.Tag as Shared.PropertyManager.ObjectData)?.Object;

        /// <summary>
        /// The objects under o's node in the property tree, in order.
        /// </summary>
        static IEnumerable<object> Children(Shared.PropertyManager pm, object o) => pm.FindNode(o).Nodes.Select(Obj);

        /// <summary>A chart, a gauge panel and a tile panel with two indicators in the open layout A.</summary>
        LayoutForm ItemsLayout(out ChartPanel Chart, out ConsolePanelBase Gauges, out ConsolePanelBase Tiles)
        {
            WriteLayout("A", "<LoadOnStartup>true</LoadOnStartup>");
            LayoutForm lf = Start().FindLayoutByFileName("A");
            Chart = (ChartPanel)lf.AddPanel("Console.ChartPanel, AutomationPanel.Panels", null, null, new Point(10, 10)).Panel;
            Gauges = (ConsolePanelBase)lf.AddPanel("Console.Panels.GaugePanel, AutomationPanel.Panels", null, null, new Point(420, 10)).Panel;
            Tiles = (ConsolePanelBase)lf.AddPanel("Console.Panels.TilePanel, AutomationPanel.Panels", null, null, new Point(10, 320)).Panel;
            ((DevExpress.XtraBars.BarItem)Field(Tiles, "barButtonItem1")).PerformClick();   // Add Indicator
            ((DevExpress.XtraBars.BarItem)Field(Tiles, "barButtonItem1")).PerformClick();
            return lf;
        }

        [Fact]
        public void PropertiesListThePanelsItemsAndSelectTheItemAPanelAsksForWithoutASecondNodeForItsPanel()
        {
            LayoutForm lf = ItemsLayout(out ChartPanel chart, out ConsolePanelBase gauges, out ConsolePanelBase tiles);
            // The first of the two indicators.
            var indicator = All(tiles).OfType<Console.Panels.Components.IndicatorPanelIndicator>().First();
            var pm = Properties(Program.mainWnd);
            // The number of root nodes, which must stay the same throughout.
            int roots = pm.treeList1.Nodes.Count;

            // the gauge panel's Add Gauge asks to show the new gauge: it is selected below its panel, its properties in the grid
            ((DevExpress.XtraBars.BarItem)Field(gauges, "menuActionAddGauge")).PerformClick();
            // Gauges is read by reflection; the new gauge is the last.
            object gauge = ((System.Collections.IEnumerable)gauges.GetType().GetProperty("Gauges").GetValue(gauges, null)).Cast<object>().Last();
            Assert.Same(gauge, pm.propertyGridControl1.SelectedObject);
            Assert.Same(gauges, Obj(pm.FindNode(gauge).ParentNode));
            Assert.Same(lf, Obj(pm.FindNode(gauges).ParentNode));
            // Both the layout's node and the panel's node are open, so the gauge is in view.
            Assert.True(pm.FindNode(lf).Expanded && pm.FindNode(gauges).Expanded, "the gauge's node in view");

            // chart > Y axes > series (a new chart's one); tile panel > indicators > states
            Assert.Equal(chart.AxesY.Cast<object>(), Children(pm, chart));
            Assert.Equal(chart.AxesY[0].Series.Cast<object>(), Children(pm, chart.AxesY[0]));
            // A new chart has one series on its axis.
            Assert.Single(chart.AxesY[0].Series);
            Assert.Equal(tiles.GetType().GetProperty("Items").GetValue(tiles, null) as IEnumerable<object>, Children(pm, tiles));
            // The indicator's first action, Add State.
            indicator.ContextMenuActions.ItemLinks[0].Item.PerformClick();   // Add State
            Assert.Equal(indicator.States.Cast<object>(), Children(pm, indicator));
            Assert.Single(indicator.States);

            // a tile's move asks to show the tile (PanelActivated): it is selected, and its panel gets no node of its own
            RightClick(indicator, new Point(5, 5));
            ((DevExpress.XtraBars.BarItem)Field(tiles, "menuMoveNext")).PerformClick();
            ((DevExpress.XtraBars.PopupMenu)Field(tiles, "popupMenu1")).HidePopup();
            // Move Next selects the moved indicator.
            Assert.Same(indicator, pm.propertyGridControl1.SelectedObject);
            Assert.Same(tiles, Obj(pm.FindNode(indicator).ParentNode));
            // No extra root node was made for the tile panel.
            Assert.Equal(roots, pm.treeList1.Nodes.Count);
        }

        [Fact]
        public void AnItemsPropertyChangedInThePropertiesIsSetOnTheItemAndUndone()
        {
            ItemsLayout(out ChartPanel chart, out _, out _);
            var pm = Properties(Program.mainWnd);
            var axis = chart.AxesY[0];
            // Selects the chart's first axis in the manager.
            pm.SelectSubItem(axis, true);
            Assert.Same(axis, pm.propertyGridControl1.SelectedObject);

            // the row focused, then a value typed in it, as the grid takes an edit
            var grid = pm.propertyGridControl1;
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            IEnumerable<GridItem> Walk(GridItem g) => g.GridItems.Cast<GridItem>().SelectMany(c => new[] { c }.Concat(Walk(c)));
            // The UserUnits row among all the rows.
            GridItem units = Walk(root).Single(g => g.PropertyDescriptor?.Name == "UserUnits");
            grid.SelectedGridItem = units;
            string old = axis.UserUnits;
            // Sets the value as the grid's edit would.
            units.PropertyDescriptor.SetValue(axis, "bar");
            // OnPropertyValueChanged is protected; calling it with the old value records the
            // change as the grid would after an edit.
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new PropertyValueChangedEventArgs(units, old) });
            Assert.Equal("bar", axis.UserUnits);

            // Undo goes through the manager's own undo manager.
            Assert.True(pm.UndoManager.UndoRedo(true));
            Assert.Equal(old, axis.UserUnits);
            // After undo the axis is still selected.
            Assert.Same(axis, pm.propertyGridControl1.SelectedObject);
        }

        /// <summary>A right-click on the node of o in the property tree, where the tree shows it.</summary>
        static void RightClickNode(Shared.PropertyManager pm, object o)
        {
            var node = pm.FindNode(o);
            // The message names o, so a missing node shows which object had none.
            Assert.True(node != null, "a node for " + o);
            pm.treeList1.MakeNodeVisible(node);
            var rows = pm.treeList1.Controls.OfType<TreeView>().Single();
            IEnumerable<TreeNode> Walk(TreeNodeCollection c) => c.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Walk(n.Nodes)));
            // The TreeView node whose Tag is the TreeList node, found at any depth.
            Rectangle b = Walk(rows.Nodes).Single(v => v.Tag == node).Bounds;
            // Five pixels in from the left, halfway down the row.
            RightClick(rows, new Point(b.X + 5, b.Y + b.Height / 2));
        }

        /// <summary>The item Caption of the menu that a right-click on o's node opened, clicked.</summary>
        static void NodeMenu(Shared.PropertyManager pm, object o, string Caption)
        {
            RightClickNode(pm, o);
            var menu = ((IPropertyManagerSupport)o).ContextMenuActions;
            Pump(() => menu.Visible, 5000);
            Assert.True(menu.Visible, "the actions of " + o);
            Assert.All(menu.ItemLinks, l => Assert.Same(o, l.Item.Tag));
            Assert.Same(o, pm.propertyGridControl1.SelectedObject);
            var item = menu.ItemLinks.Select(l => l.Item).Single(i => i.Caption == Caption);
            // Hidden before the click, so the click acts alone.
            menu.HidePopup();
            item.PerformClick();
        }

        [Fact]
        public void TheActionsOfANodesMenuActOnItsObject()
        {
            ItemsLayout(out ChartPanel chart, out _, out ConsolePanelBase tiles);
            var indicator = All(tiles).OfType<Console.Panels.Components.IndicatorPanelIndicator>().First();
            var pm = Properties(Program.mainWnd);

            // the chart's Add Y Axis, shown below the chart
            NodeMenu(pm, chart, "Add Y Axis");
            Assert.Equal(2, chart.AxesY.Count);
            var axis = chart.AxesY[1];
            // The new axis is selected.
            Assert.Same(axis, pm.propertyGridControl1.SelectedObject);

            // the new axis's Add Series: the series to pick a channel for is on that axis (and listed), the picker cancelled takes it off
            List<object> picking = null;
            // Cancels the channel picker that Add Series opens, after noting the axis's children
            // at that moment.
            var picker = new System.Windows.Forms.Timer { Interval = 100 };
            picker.Tick += (s, e) =>
            {
                // The picker is found by its title, the channel-selection text from the shared
                // resources.
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.Modal && x.Text == Shared.Resources.SELECT_CHANNEL);
                if (f == null) return;
                picker.Stop();
                picking = Children(pm, axis).ToList();
                f.DialogResult = DialogResult.Cancel;
            };
            picker.Start();
            NodeMenu(pm, axis, "Add Series");
            picker.Dispose();
            // While the picker was open the axis had one child, the series being added.
            Assert.Equal(1, picking?.Count);
            Assert.IsType<ChartPanel.PanelSeries>(picking[0]);
            // Cancelling removes that series from the axis and from the tree.
            Assert.Empty(axis.Series);
            Assert.Empty(Children(pm, axis));

            // the first axis's series duplicated (the copy listed beside it), both removed, then the new axis
            NodeMenu(pm, chart.AxesY[0].Series.Single(), "Duplicate Series");
            Assert.Equal(2, chart.AxesY[0].Series.Count);
            Assert.Equal(chart.AxesY[0].Series.Cast<object>(), Children(pm, chart.AxesY[0]));
            // A copy of the list, since removing changes the collection.
            foreach (var s in chart.AxesY[0].Series.ToList()) NodeMenu(pm, s, "Remove Series");
            Assert.Empty(chart.AxesY[0].Series);
            Assert.Empty(Children(pm, chart.AxesY[0]));
            NodeMenu(pm, axis, "Remove Y Axis");
            // Only the first axis is left under the chart.
            Assert.Equal(new object[] { chart.AxesY[0] }, Children(pm, chart));

            // the indicator's Add State, the state's Remove State
            NodeMenu(pm, indicator, indicator.ContextMenuActions.ItemLinks[0].Item.Caption);
            var state = indicator.States.Single();
            Assert.Equal(new object[] { state }, Children(pm, indicator));
            // The state's first action removes it.
            NodeMenu(pm, state, state.ContextMenuActions.ItemLinks[0].Item.Caption);
            Assert.Empty(indicator.States);
            Assert.Empty(Children(pm, indicator));
        }

        [Fact]
        public void APropertiesItemRemovedFromItsNodesMenuLeavesItsParentShown()
        {
            ItemsLayout(out ChartPanel chart, out _, out ConsolePanelBase tiles);
            var indicator = All(tiles).OfType<Console.Panels.Components.IndicatorPanelIndicator>().First();
            var pm = Properties(Program.mainWnd);

            // the node left highlighted (the removed item's parent) is the one whose properties show
            void Removed(object Parent)
            {
                Assert.Same(Parent, Obj(pm.treeList1.FocusedNode));
                Assert.Same(Parent, pm.propertyGridControl1.SelectedObject);
            }
            // Removing the series leaves its axis selected.
            NodeMenu(pm, chart.AxesY[0].Series.Single(), "Remove Series");
            Removed(chart.AxesY[0]);
            NodeMenu(pm, chart, "Add Y Axis");
            // The axis just added is removed again.
            NodeMenu(pm, chart.AxesY[1], "Remove Y Axis");
            Removed(chart);
            NodeMenu(pm, indicator, indicator.ContextMenuActions.ItemLinks[0].Item.Caption);
            var state = indicator.States.Single();
            // The state is added, then removed.
            NodeMenu(pm, state, state.ContextMenuActions.ItemLinks[0].Item.Caption);
            Removed(indicator);
        }

        [Fact]
        public void PropertiesFollowALayoutClosedAndOpenedAgainAndShowTheGaugeItsPanelMovesWithoutASecondNodeForThePanel()
        {
            LayoutForm lf = ItemsLayout(out _, out ConsolePanelBase gauges, out _);
            ((DevExpress.XtraBars.BarItem)Field(gauges, "menuActionAddGauge")).PerformClick();
            // Saved so that the layout can be closed and opened again from the file.
            Assert.True(lf.Save());
            // Cleared so that Close does not prompt.
            lf.IsDirty = false;
            var pm = Properties(Program.mainWnd);
            int roots = pm.treeList1.Nodes.Count;

            // Close Layout: its node goes; Open Layout of the same file: the new one is listed at the root
            lf.Close();
            Assert.Null(pm.FindNode(lf));
            // Opening the same file gives a new LayoutForm, listed at the root.
            LayoutForm again = Program.mainWnd.OpenLayout("A");
            Assert.Null(pm.FindNode(again)?.ParentNode);
            Assert.NotNull(pm.FindNode(again));
            Assert.Equal(roots, pm.treeList1.Nodes.Count);

            // the reopened gauge panel's Move Next shows the gauge moved, its Properties... no second node for the panel
            var panel = (Console.Panels.GaugePanel)again.Panels.Select(cf => cf.Panel).Single(p => p is Console.Panels.GaugePanel);
            var gauge = panel.Gauges.First();
            // A right-click on the gauge's first child opens the gauge panel's menu.
            RightClick(gauge.Controls[0], new Point(5, 5));
            ((DevExpress.XtraBars.BarItem)Field(panel, "menuMoveNext")).PerformClick();
            ((DevExpress.XtraBars.PopupMenu)Field(panel, "popupMenu1")).HidePopup();
            // Move Next selects the moved gauge.
            Assert.Same(gauge, pm.propertyGridControl1.SelectedObject);
            Assert.Same(panel, Obj(pm.FindNode(gauge).ParentNode));
            // The panel's Properties, with the frame's text passed along.
            Program.mainWnd.PanelProperties(panel, panel.Parent.Text);
            Assert.Same(panel, pm.propertyGridControl1.SelectedObject);
            // The panel sits under the new layout, not under the closed one.
            Assert.Same(again, Obj(pm.FindNode(panel).ParentNode));
            Assert.Equal(roots, pm.treeList1.Nodes.Count);
        }

        [Fact]
        public void APanelsOrLayoutsPropertiesShowTheTreeAsViewPropertiesBuildsItWhenTheWindowWasClosedOrNeverOpened()
        {
            LayoutForm lf = ItemsLayout(out _, out ConsolePanelBase gauges, out _);
            Assert.True(lf.Save());
            lf.IsDirty = false;
            frmMain main = Program.mainWnd;

            // o selected below Parent (a layout at the root), the roots those View > Properties lists
            void Shows(object o, object Parent)
            {
                // Checks that o is shown under Parent, then reopens View > Properties and checks
                // that it lists the same roots.
                var pm = Manager();
                Assert.Same(o, pm.propertyGridControl1.SelectedObject);
                Assert.Same(Parent, Obj(pm.FindNode(o).ParentNode));
                var roots = pm.treeList1.Nodes.Select(Obj).ToList();
                Properties(main);
                // The roots must be the same before and after View > Properties.
                Assert.Equal(pm.treeList1.Nodes.Select(Obj), roots);
            }
            // the window closed (its close box hides it), then Close Layout and Open Layout of the same file
            LayoutForm Reopened()
            {
                Form f = Manager().FindForm();
                // Closing only hides the form.
                f.Close();
                Assert.False(f.Visible);
                main.FindLayoutByFileName("A").Close();
                return main.OpenLayout("A");
            }

            // before View > Properties was ever chosen
            main.PanelProperties(gauges, gauges.Parent.Text);
            Shows(gauges, lf);
            // a panel's Properties... and the canvas's Layout Properties... of the layout opened again
            LayoutForm again = Reopened();
            var panel = again.Panels.Select(cf => cf.Panel).Single(p => p is Console.Panels.GaugePanel);
            main.PanelProperties(panel, panel.Parent.Text);
            Shows(panel, again);
            again = Reopened();
            ((DevExpress.XtraBars.BarItem)Field(again, "barButtonLayoutProperties")).PerformClick();
            Shows(again, null);
        }

        /// <summary>A panel's Properties... with its layout's node collapsed opens the node to show the panel; it stays open when
        /// the Global node is selected and the tree is built again (as File > New Layout builds it).</summary>
        [Fact]
        public void APanelsPropertiesOpenItsLayoutsNodeForGoodWhenItWasCollapsed()
        {
            LayoutForm lf = ItemsLayout(out _, out ConsolePanelBase gauges, out _);
            var pm = Properties(Program.mainWnd);
            // Collapsed as a click on its box would leave it.
            pm.FindNode(lf).Expanded = false;   // as a click on its box
            Program.mainWnd.PanelProperties(gauges, gauges.Parent.Text);
            // The layout's node opened to show the panel.
            Assert.True(pm.FindNode(gauges).ParentNode.Expanded, "the layout's node opened to show the panel");
            // Selects the main window, shown as the Global node.
            pm.SelectSubItem(Program.mainWnd, true);
            // Rebuilding the tree keeps the node open.
            pm.RefreshTree();
            Assert.True(pm.FindNode(lf).Expanded, "the layout's node still open");
        }

        [Fact]
        public void APanelAddedByNewPanelIsListedUnderItsLayoutsExpandedNodeAndItsPropertiesSelectItThere()
        {
            LayoutForm lf = ItemsLayout(out ChartPanel chart, out _, out _);
            var pm = Properties(Program.mainWnd);
            int roots = pm.treeList1.Nodes.Count;
            // The layout's node expanded.
            pm.FindNode(lf).Expanded = true;
            Assert.Contains(chart, Children(pm, lf));

            // canvas > New Panel... > Gauge
            OnDialog<PanelSelect>(dlg =>
            {
                var tree = All(dlg).OfType<DevExpress.XtraTreeList.TreeList>().Single();
                // Picks the gauge panel in the picker; without one the dialog is cancelled.
                tree.FocusedNode = tree.FindNode(n => (n.Tag as PanelItem)?.TypePanel == typeof(Console.Panels.GaugePanel));
                if (tree.FocusedNode == null)
                    dlg.DialogResult = DialogResult.Cancel;
                dlg.AcceptButton.PerformClick();
            });
            ((DevExpress.XtraBars.BarItem)Field(lf, "menuNewPanel")).PerformClick();
            Control added = lf.Panels.Last().Panel;
            Assert.IsType<Console.Panels.GaugePanel>(added);

            // Adding the panel keeps the node expanded.
            Assert.True(pm.FindNode(lf).Expanded, "the layout's node still expanded");
            // The tree lists all panels, the new one last.
            Assert.Equal(lf.Panels.Select(cf => cf.Panel), Children(pm, lf));
            // The new panel's Properties selects it under its layout.
            Program.mainWnd.PanelProperties(added, added.Parent.Text);
            Assert.Same(added, pm.propertyGridControl1.SelectedObject);
            Assert.Same(lf, Obj(pm.FindNode(added).ParentNode));
            Assert.Equal(roots, pm.treeList1.Nodes.Count);
        }

        /// <summary>A band dragged on the canvas of a layout that holds a Device monitor (a panel not of the panels' base class)
        /// selects the panel inside it.</summary>
        [Fact]
        public void ABandBesideADeviceMonitorSelectsThePanelInIt()
        {
            // A Device monitor at 300,10 and a TestPanel at 30,30, 100 by 60.
            File.WriteAllText(Path.Combine(_Dir, "Layouts", "A.layout"), "<Layout><DisplayName>A</DisplayName><LoadOnStartup>true</LoadOnStartup><Panels><Panel><Type>" +
                "Console.Panels.DeviceMonitorPanel, AutomationPanel.Panels</Type><Position><X>300</X><Y>10</Y><Width>200</Width><Height>100</Height></Position>" +
                "<Properties /></Panel><Panel><Type>" + PanelType + "</Type><Position><X>30</X><Y>30</Y><Width>100</Width><Height>60</Height></Position>" +
                "<Properties /></Panel></Panels><Connectors /></Layout>");
            AppInfo.DesignMode = true;
            try
            {
                LayoutForm lf = Start().FindLayoutByFileName("A");
                // The layout editor selects through the Properties window.
                Properties(_Main); // the layout editor selects through it
                MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
                // A band on the canvas from 5,5 to 200,150, which covers the TestPanel at 30,30 to
                // 130,90.
                foreach (var (msg, w, x, y) in new[] { (0x201, 1, 5, 5), (0x200, 1, 200, 150), (0x202, 0, 200, 150) })
                    wndProc.Invoke(lf, new object[] { Message.Create(lf.Handle, msg, (IntPtr)w, (IntPtr)(y << 16 | x)) });
                // The TestPanel inside the band is selected.
                Assert.True(lf.Panels.Select(cf => cf.Panel).OfType<TestPanel>().Single().Selected);
            }
            finally
            {
                AppInfo.DesignMode = false;
            }
        }
    }
}
