/*
 * Tests the program at two depths: as a separate mono process given command-line switches, and
 * in-process, where its views, dialogs, merges and main form are built and driven directly on the
 * static Solution. The constructor gives each test its own copy of the sample solution under a
 * fresh temporary folder and points the program's environment variables at it; Dispose undoes the
 * variables, resets Solution if the test opened it, and deletes the folder. Many members used are
 * private, so Field, Call, New and Set reach them by reflection, and Show hosts a view in a shared
 * form. A test opens the solution (Open, or SelectSupport through a MainForm made by NewMainForm
 * and always undone by CloseMainForm) before making any view, because views read Solution's
 * collections as they are made. Modal boxes that would block a test are answered by Timers, whose
 * ticks run on the UI thread inside the box's own message loop.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;
using SolutionData;
using SolutionEditors;
using Xunit;

namespace SolutionBuilder.Tests
{
    /// <summary>
    /// SolutionBuilder's command-line switches (run as the program), and the views, dialogs and
    /// merges its tiles and actions use, made directly on the sample solution as MainForm does
    /// behind its licence check.
    /// </summary>
    public class SolutionBuilderTests : IDisposable
    {
        /// <summary>
        /// A new folder for every test: xUnit makes a new instance of the class for each test, and
        /// the "N" format gives 32 hex digits with no hyphens, so two tests never share files.
        /// Everything a test writes, including zips, exports and the "rdb" folder, is kept under it
        /// so that Dispose can delete it all at once.
        /// </summary>
        readonly string _Root = Path.Combine(Path.GetTempPath(), "solutionbuilder-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The solution copy the tests edit, at _Root/Sample; the folder name is what the report
        /// test looks for as the solution name and what the upgrade tests write into the
        /// SolutionBase line.
        /// </summary>
        readonly string _Dir;
        /// <summary>
        /// Host form for the views made with Show; disposing it in Dispose also disposes every view
        /// added to its Controls.
        /// </summary>
        readonly Form _Form = new Form();
        /// <summary>
        /// The test output folder, from which the sample solution, the sample module folder, the
        /// converter and SolutionBuilder.exe are read.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        public SolutionBuilderTests()
        {
            _Dir = Path.Combine(_Root, "Sample");
            // The shipped sample is copied, never edited in place, so a test can change any file
            // without affecting the next test.
            Copy(Path.Combine(Bin, "solution"), _Dir);
            // These variables are read by Solution in this process and inherited by the process
            // Run starts, since UseShellExecute false starts the child with this process's
            // environment.
            Environment.SetEnvironmentVariable("ZENRELIA_INI", Path.Combine(_Dir, "zenrelia.ini"));
            // The rdb folder does not exist yet; only its path under _Root is given, so anything
            // the program makes there is deleted with the rest.
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(_Root, "rdb"));
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(_Dir, "DB", "Channels.fil"));
            // Set for every test before any solution is opened, the same for the in-process tests
            // and for MainForm made by NewMainForm.
            AppInfo.DesignMode = true;
        }

        public void Dispose()
        {
            // Disposed first so the hosted views and editors release the solution's items before
            // Solution.Reset runs.
            _Form.Dispose();
            // Solution is static and would otherwise stay open into the next test; _Opened is only
            // true once a test has started an open, so tests that only run the program as a
            // process skip the reset.
            if (_Opened)
                Solution.Reset();
            // Cleared so no later test or process sees paths into the folder about to be deleted;
            // tests that switch ZENRELIA_INI to another copy are undone here too.
            Environment.SetEnvironmentVariable("ZENRELIA_INI", null);
            Environment.SetEnvironmentVariable("RDB_DIR", null);
            Environment.SetEnvironmentVariable("RDB_CHANNELS", null);
            // An IOException, for instance from a file still held by a process the test started,
            // leaves the folder behind rather than failing a test that already passed.
            try { Directory.Delete(_Root, true); } catch (IOException) { }
        }

        /// <summary>
        /// Recursive copy that mirrors relative paths: the part of each source path after `from` is
        /// appended to `to`, so with from "/bin/solution" and to "/tmp/x",
        /// "/bin/solution/DB/Channels.fil" is copied to "/tmp/x/DB/Channels.fil". Folders are made
        /// first so every file has its target folder, and empty folders are kept. File.Copy does
        /// not overwrite, so the target must not already hold a file of the same relative path.
        /// </summary>
        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string d in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(to + d.Substring(from.Length));
            foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(f, to + f.Substring(from.Length));
        }

        /// <summary>
        /// Set before any open is attempted, so that Dispose still resets Solution when the open
        /// itself fails an assertion.
        /// </summary>
        bool _Opened;

        /// <summary>
        /// Opens the copied sample through Solution and requires OK; _Opened is set first so a
        /// failed open is still reset.
        /// </summary>
        void Open()
        {
            _Opened = true;
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
        }

        /// <summary>Runs SolutionBuilder.exe in the temporary folder; returns its exit code.</summary>
        int Run(params string[] args)
        {
            // The exe path is quoted but the arguments are joined with single spaces and no
            // quoting, so each argument must be free of spaces. The working folder is _Root, so
            // relative names such as "ap.xml" and "props.xml" are read and written there.
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "SolutionBuilder.exe") + "\" " + string.Join(" ", args))
            { UseShellExecute = false, WorkingDirectory = _Root };
            using (var p = Process.Start(psi))
            {
                // Up to 120000 ms (two minutes); a process still running by then fails the
                // assertion instead of blocking the test run.
                Assert.True(p.WaitForExit(120000));
                return p.ExitCode;
            }
        }

        /// <summary>
        /// Reads a field of any access level, walking from the runtime type up through its base
        /// types, because GetField with NonPublic does not return private fields declared on a base
        /// class. The nearest declaration wins, so a field of a view's own class hides one of the
        /// same name in TreeView; no match anywhere throws MissingFieldException naming the field.
        /// </summary>
        static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// Invokes an instance method by name on the runtime type; a method that is private to a
        /// base class is not found and leaves a null to invoke. An exception thrown by the called
        /// method arrives wrapped in TargetInvocationException, which the report test relies on.
        /// </summary>
        static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        /// <summary>
        /// Makes an instance of an internal class of the program, found by name in MainForm's
        /// assembly under the SolutionBuilder namespace; GetType with throwOnError true throws for
        /// a wrong name, and non-public constructors are allowed. The constructor is chosen by the
        /// runtime types of args, so New("VCLScriptsView", tile, false) needs a constructor taking
        /// a string and a bool.
        /// </summary>
        static object New(string type, params object[] args)
        {
            return Activator.CreateInstance(typeof(MainForm).Assembly.GetType("SolutionBuilder." + type, true), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
        }

        /// <summary>Shows a view in the form, as MainForm's view host does.</summary>
        T Show<T>(T view) where T : Control
        {
            // Filled as in the program's view host, so editors inside get the same size rules as
            // when shown there.
            view.Dock = DockStyle.Fill;
            _Form.Controls.Add(view);
            // Showing the form creates the handles and raises Load, then DoEvents lets the queued
            // load and layout messages run, so the view is filled before the caller looks at it.
            // Views of one test are stacked in the same form.
            _Form.Show();
            Application.DoEvents();
            return view;
        }

        /// <summary>
        /// Two toolbar IDs in GUID form; each is counted by text occurrence in the written file, so
        /// neither may be part of the other.
        /// </summary>
        const string Id1 = "11111111-1111-1111-1111-111111111111", Id2 = "22222222-2222-2222-2222-222222222222";

        [Fact]
        public void RemoveToolbarSwitchDeletesTheToolbarsPanelAndEntry()
        {
            // Makes sure Run's working folder exists; CreateDirectory does nothing when the
            // constructor's copy already made it.
            Directory.CreateDirectory(_Root);
            // One dock panel entry in the layout's own serializer format: {0} is the panel's
            // index, used in its item name and toolbar name, and {1} its ID. Attributes are
            // written with single quotes here, while the assertions look for double quotes, so the
            // assertions only pass on the file as the program writes it back.
            string panel = "<property name='Item{0}'><property name='ID'>{1}</property><property name='Name'>T{0}</property><property name='Dock'>Top</property><property name='XtraBounds'>@1,X=0@1,Y=0@3,Width=900@2,Height=64</property><property name='Visibility'>Visible</property></property>";
            // Two toolbars, each with an entry under Toolbars and a panel under DockManager, so
            // removing the first must take out both of its places and leave both of the second's.
            File.WriteAllText(Path.Combine(_Root, "ap.xml"), "<Console><Toolbars><Toolbar><ID>" + Id1 + "</ID></Toolbar><Toolbar><ID>" + Id2 + "</ID></Toolbar></Toolbars>"
                + "<DockManager><XtraSerializer><property name='Panels'>" + string.Format(panel, 1, Id1) + string.Format(panel, 2, Id2) + "</property></XtraSerializer></DockManager></Console>");
            // Exit code 0 is the switch's success.
            Assert.Equal(0, Run("/removetoolbar", "ap.xml", Id1));
            string xml = File.ReadAllText(Path.Combine(_Root, "ap.xml"));
            Assert.DoesNotContain(Id1, xml);
            // Splitting on Id2 gives one more part than there are occurrences: "a Id2 b Id2 c"
            // splits into three parts, so 3 - 1 = 2, one for the Toolbar entry and one for the
            // panel.
            Assert.Equal(2, xml.Split(new[] { Id2 }, StringSplitOptions.None).Length - 1);
            // The kept panel's Visibility is written as it was read.
            Assert.Contains("\"Visibility\">Visible<", xml);
            // the toolbar left keeps its height where the toolbar editor reads it
            Assert.Matches("\"XtraBounds\">@1,X=0@1,Y=0@3,Width=\\d+@2,Height=64<", xml);
            // a file that can't be read gives -1
            Assert.Equal(255, Run("/removetoolbar", "missing.xml", Id1));
        }

        [Fact]
        public void OutputPanelPropertiesSwitchWritesThePropertiesOfEveryPanel()
        {
            Directory.CreateDirectory(_Root);
            // The switch is given without a leading slash, unlike /removetoolbar, and names an
            // output file that is written relative to _Root.
            Assert.Equal(0, Run("OutputPanelProperties", "props.xml"));
            var doc = new XmlDocument();
            doc.Load(Path.Combine(_Root, "props.xml"));
            // Each child of the root "panels" must have a displayname; the next query looks for
            // property/name at any depth below a panel, so nested property groups also count.
            Assert.NotEmpty(doc.SelectNodes("/panels/*/displayname").Cast<XmlNode>());
            Assert.NotEmpty(doc.SelectNodes("/panels/*//property/name").Cast<XmlNode>());
        }

        /// <summary>The view a tile shows, made as MainForm's tile handler makes it.</summary>
        static TreeView TileView(string tile)
        {
            // Each case makes the view with the same arguments as MainForm's tile handler; the
            // boolean and numeric flag lists are passed on exactly, and DataQualityGroups differs
            // from Picklists in its first flag and its three extra trailing arguments. The other
            // tiles use the program's own view classes, made by name with New. An unknown tile
            // name throws ArgumentException, so a Theory row with a misspelt tile fails at once.
            switch (tile)
            {
                case "Picklists":
                    var picklists = new TreeView();
                    picklists.Construct(Solution.Picklists, typeof(PicklistEditor), true, tile,
                                        true, false, true, true, true, true, true, true, true, false, true, true, true, false, Int32.MaxValue);
                    return picklists;
                case "DataQualityGroups":
                    var dq = new TreeView();
                    dq.Construct(Solution.DataQualityGroups, typeof(DataQualityGroupEditor), true, tile,
                                 false, false, true, true, true, true, true, true, true, false, true, true, true, false, Int32.MaxValue, -1, false, false);
                    return dq;
                case "ChannelDefinitions": return (TreeView)New("DBFilesView");
                case "MapTables": return (TreeView)New("LookupTablesView");
                case "Reports": return (TreeView)New("WebReportsView");
                case "Procedures": return (TreeView)New("VCLScriptsView", tile, false);
            }
            throw new ArgumentException(tile);
        }

        [Theory]
        [InlineData("Picklists", "Modes", typeof(PicklistEditor))]
        [InlineData("DataQualityGroups", "Pack", typeof(DataQualityGroupEditor))]
        [InlineData("ChannelDefinitions", "Channels", typeof(DBFileEditor))]
        [InlineData("MapTables", "Gain", typeof(LookupTableEditor))]
        [InlineData("Reports", "Summary", typeof(WebReportEditor))]
        [InlineData("Procedures", "Startup", typeof(CalcEditor))]
        public void TileListsTheItemsAndOpensTheSelectedOneInItsEditor(string tile, string name, Type editorType)
        {
            // Opened before the view is made, because the view reads the solution's collections in
            // its constructor.
            Open();
            var view = Show(TileView(tile));
            // The item is looked up in the very collection the view was built on, read from its
            // private _Collection field; Items is cast to the non-generic IEnumerable since the
            // collection's element type differs from tile to tile. Single throws if the name is
            // missing or listed twice.
            var item = ((System.Collections.IEnumerable)((ISolutionCollection)Field(view, "_Collection")).Items).Cast<SolutionItem>().Single(x => x.Name == name);
            // Setting Item selects it in the tree and opens it in the view's editor; DoEvents lets
            // the editor finish loading before the checks.
            view.Item = item;
            Application.DoEvents();
            Assert.Same(item, view.Item);
            // Exactly one control in the whole form must have the exact editor type; GetType
            // equality means a subclass of the editor would not count.
            var editor = _Form.Controls.Cast<Control>().SelectMany(Descendants).Single(c => c.GetType() == editorType);
            Assert.Same(item, ((ISolutionEditor)editor).Item);
        }

        /// <summary>
        /// Depth-first walk that yields the control itself and then every control below it,
        /// children before their siblings' children; it is lazy, so each caller walks the current
        /// tree.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> Descendants(Control c)
        {
            yield return c;
            foreach (Control k in c.Controls)
                foreach (Control d in Descendants(k))
                    yield return d;
        }

        [Fact]
        public void TreeViewAddsAnItemThatUndoRemovesAndSaveWrites()
        {
            Open();
            var view = Show(TileView("Picklists"));
            // Selecting an item gives Add the place in the tree where the new picklist goes.
            view.Item = Solution.Picklists.List.Single(x => x.Name == "Modes");
            Application.DoEvents();
            // The count before Add, so the checks below see exactly one item added and then
            // exactly one taken out.
            int n = Solution.Picklists.List.Count;
            ((DevExpress.XtraBars.BarItem)Field(view, "btnAdd")).PerformClick();
            Assert.Equal(n + 1, Solution.Picklists.List.Count);
            // A new picklist is appended at the end of the collection's List.
            var added = Solution.Picklists.List.Last();
            // Save returns true when every changed item was written; the added item's file then
            // exists at its FilePath.
            Assert.True(Solution.Save());
            Assert.True(File.Exists(added.FilePath));
            // saved, the added item no longer counts as changed (Build refuses a changed solution)
            Assert.False(Solution.IsDirty);
            ((DevExpress.XtraBars.BarItem)Field(view, "btnUndo")).PerformClick();
            // Undo after the save still takes the added item out, returning the list to its count
            // before Add.
            Assert.Equal(n, Solution.Picklists.List.Count);
        }

        [Fact]
        public void ChannelDefinitionFileCutIsPastedBack()
        {
            // Written before Open so the collection reads Extra as one more channel file next to
            // the sample's own.
            File.WriteAllText(Path.Combine(_Dir, "DB", "Extra.fil"), "Power, Virtual Output, Units Label=W\r\n");
            Open();
            var view = Show(TileView("ChannelDefinitions"));
            var extra = Solution.DBFiles.List.Single(x => x.Name == "Extra");
            view.Item = extra;
            Application.DoEvents();
            // the tile's menu opened by a right-click on the file: Cut, then Paste into the root group
            object root = Field(Field(view, "_giSolution"), "Tag");
            // These two private fields are what the right-click handler sets before the menu
            // opens: Cut takes the node in _ContextItem, here the tree node the view's tree finds
            // for Extra under the root group.
            typeof(TreeView).GetField("_ContextGroup", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(view, root);
            typeof(TreeView).GetField("_ContextItem", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(view, Call(Field(view, "_Tree"), "FindSolutionItem", root, extra));
            ((DevExpress.XtraBars.BarItem)Field(view, "btnCut")).PerformClick();
            // Cut removes the file from the collection at once, before any paste.
            Assert.DoesNotContain(Solution.DBFiles.List, x => x.Name == "Extra");
            ((DevExpress.XtraBars.BarItem)Field(view, "btnPaste")).PerformClick();
            // Paste puts the cut file back in the collection under its own name.
            Assert.Contains(Solution.DBFiles.List, x => x.Name == "Extra");
        }

        [Fact]
        public void GroupRenameUndoneAndRedoneIsListedUnderTheOneNameItHas()
        {
            // the Schedules tile's Rename of the group "Fast" (as it does after the name is checked), then Undo and Redo;
            // the tile shown again lists its groups from the items and the collection's folders
            Directory.CreateDirectory(Path.Combine(_Dir, "Schedules", "Fast"));
            // Moving Charge into a Fast subfolder before opening makes Fast a group that holds an
            // item, so the rename has to move an item as well as the folder.
            File.Move(Path.Combine(_Dir, "Schedules", "Charge.sc2"), Path.Combine(_Dir, "Schedules", "Fast", "Charge.sc2"));
            Open();
            // Each call makes a new view, so groups() reads the group list a fresh tile builds
            // from the items and folders as they are now, not the list the first view keeps.
            Func<TreeView> tile = () => new ScheduleGroupView(Solution.Schedules, new DevExpress.XtraBars.Navigation.TileBarItem { Text = "Schedules" }, 0);
            // The SubDir of every group in a fresh tile's private _Groups dictionary.
            Func<string[]> groups = () => ((System.Collections.IDictionary)Field(tile(), "_Groups")).Values.Cast<object>().Select(g => (string)Field(g, "SubDir")).ToArray();
            var view = Show(tile());
            var fast = ((System.Collections.IDictionary)Field(view, "_Groups")).Values.Cast<object>().Single(g => (string)Field(g, "SubDir") == "Fast");
            // RenameGroup is the step the Rename menu runs once the new name has passed its check,
            // so no name dialog is shown here.
            typeof(TreeView).GetMethod("RenameGroup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new[] { fast, "Slow" });
            ((DevExpress.XtraBars.BarItem)Field(view, "btnUndo")).PerformClick();
            // Undo moves the item back into Fast, and a fresh tile must not still list Slow.
            Assert.Equal("Fast", Solution.Schedules.List.Single(x => x.Name == "Charge").SubDir);
            Assert.Contains("Fast", groups());
            Assert.DoesNotContain("Slow", groups());
            ((DevExpress.XtraBars.BarItem)Field(view, "btnRedo")).PerformClick();
            Assert.Contains("Slow", groups());
            Assert.DoesNotContain("Fast", groups());
        }

        [Fact]
        public void EmptyGroupRenamedIsListedUnderItsNewName()
        {
            Open();
            Func<TreeView> tile = () => new ScheduleGroupView(Solution.Schedules, new DevExpress.XtraBars.Navigation.TileBarItem { Text = "Schedules" }, 0);
            // a group "Cold" added with the tile's Add group (kept by the collection, listed by the tile), renamed to "Warm"; the tile shown again
            Assert.Single(Solution.Schedules.List);
            ((ISolutionCollection2)Solution.Schedules).AddSubDir(null, "Cold");
            // Made after the folder is added, so the view lists Cold among its groups.
            var view = Show(tile());
            var cold = ((System.Collections.IDictionary)Field(view, "_Groups")).Values.Cast<object>().Single(g => (string)Field(g, "SubDir") == "Cold");
            // Renames the empty group; with no item to move, the new name must come from the
            // collection's folders.
            typeof(TreeView).GetMethod("RenameGroup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new[] { cold, "Warm" });
            // A fresh tile must list the group only as Warm.
            var groups = ((System.Collections.IDictionary)Field(tile(), "_Groups")).Values.Cast<object>().Select(g => (string)Field(g, "SubDir")).ToArray();
            Assert.Contains("Warm", groups);
            Assert.DoesNotContain("Cold", groups);
        }

        [Fact]
        public void ProcedureGroupRenameIsUndoneWithNoCommonTestGroupSet()
        {
            Open();
            // the Procedures tile's Rename of the group "User" (the sample sets no Common Test Group), then Undo
            var view = Show(TileView("Procedures"));
            // The Procedures tile's group User, which holds the sample's Startup procedure.
            var user = ((System.Collections.IDictionary)Field(view, "_Groups")).Values.Cast<object>().Single(g => (string)Field(g, "SubDir") == "User");
            typeof(TreeView).GetMethod("RenameGroup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new[] { user, "Mine" });
            // The rename moves Startup into the group Mine before Undo is clicked.
            Assert.Equal("Mine", Solution.VCLScripts.List.Single(x => x.Name == "Startup").SubDir);
            ((DevExpress.XtraBars.BarItem)Field(view, "btnUndo")).PerformClick();
            // Undo puts Startup back in User.
            Assert.Equal("User", Solution.VCLScripts.List.Single(x => x.Name == "Startup").SubDir);
        }

        [Fact]
        public void DynamicCalcTileAddsACalculationThatSaveParsesAndWrites()
        {
            Open();
            // Made by name with the tile's text; its groups are read the same way as the tree
            // views' groups.
            var view = Show((Control)New("DynamicCalcGroupView", "Dynamic Calc"));
            var group = ((System.Collections.IDictionary)Field(view, "_Groups")).Values.Cast<object>().Single(g => (string)Field(g, "SubDir") == "Dynamic");
            // Focusing the Dynamic group's tree node makes it the place Add puts the new
            // calculation.
            Descendants(view).OfType<DevExpress.XtraTreeList.TreeList>().Single().FocusedNode = (DevExpress.XtraTreeList.Nodes.TreeListNode)Field(group, "Tag");
            ((DevExpress.XtraBars.BarItem)Field(view, "btnAdd")).PerformClick();
            // Single: the sample has no dynamic calculation before the Add, so the only one is the
            // new one.
            var added = Solution.DynamicCalculations.List.Single();
            // Save blocks on the UI thread while a modal box is up; the Timer's ticks are handled
            // inside that box's own message loop, so it can close the parser's error box. A tick
            // with no such box open does nothing, and the timer is disposed once Save returns.
            using (var cancel = new Timer { Interval = 500, Enabled = true })
            {
                cancel.Tick += (s, e) => Application.OpenForms.OfType<DlgParseError>().FirstOrDefault()?.Close();   // closing the parser's error box ("Error Parsing Tests") cancels the Save
                Assert.True(Solution.Save());
            }
            Assert.True(File.Exists(added.FilePath));
        }

        [Fact]
        public void SavingALimitGroupKeepsItsRowsThatTheDefaultGroupHas()
        {
            // One tab-separated limit row; the same row is written to the default group and to
            // Hot, so Hot holds a row that the default group has too.
            string dir = Path.Combine(_Dir, "Limits"), row = "Voltage\t2.5\t3.0\t4.2\t4.3\t0.0\t0.0\tNone\tNone\tNone\tNone\t0\tTRUE\tLWIT=0.0\tHWIT=0.0\r\n";
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "default.lim"), row);   // the name Limit.Load reads
            // Upper-case extension, so the collection has to list this file as the limit group
            // Hot.
            File.WriteAllText(Path.Combine(dir, "Hot.LIM"), row);
            Open();
            var hot = Solution.Limits.List.Single(x => x.Name == "Hot");
            // Marked changed so Save writes Hot even though nothing was edited.
            hot.IsDirty = true;
            Assert.True(Solution.Save());
            // The written file must still begin with the Voltage row.
            Assert.StartsWith("Voltage\t", File.ReadAllText(hot.FilePath));
        }

        [Fact]
        public void TopBarTileAddsAnItemOfThePickedKind()
        {
            Open();
            // the top bar tile: its Add menu adds an item of the picked kind, and the save writes it
            var topbar = (FlatView)Show((Control)New("TopBarView"));
            var items = (System.Collections.IList)Solution.TopBar.Items;
            int n = items.Count;
            // HandleCommand takes the kind name the Add menu passes and returns true when it
            // handled it.
            Assert.True((bool)Call(topbar, "HandleCommand", "Indicator"));
            Assert.Equal(n + 1, items.Count);
            Assert.True(Solution.Save());
            // The saved automation panel file holds an element for the added kind.
            Assert.Contains("<Indicator>", File.ReadAllText(Path.Combine(_Dir, "AutomationPanel.xml")));
        }

        [Fact]
        public void CutOfARightClickedRowTakesOutThatRowAloneAndPasteBringsItBack()
        {
            Open();
            var topbar = (FlatView)Show((Control)New("TopBarView"));
            var items = (System.Collections.IList)Solution.TopBar.Items;
            // Two new rows are added, so the last two items are known: the first to be focused,
            // the second to be cut.
            Call(topbar, "HandleCommand", "Indicator");
            Call(topbar, "HandleCommand", "Ticker");
            object focused = items[items.Count - 2], cut = items[items.Count - 1];
            var grid = (DevExpress.XtraGrid.Views.Grid.GridView)Field(topbar, "gridView1");
            // The focused row is the one not cut, so the check below shows Cut uses the row under
            // the menu rather than the focused one.
            grid.FocusedRowHandle = grid.FindRow(focused);
            // the menu opened by a right-click on the other row
            typeof(FlatView).GetField("_ContextRowHandle", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(topbar, grid.FindRow(cut));
            ((DevExpress.XtraBars.BarItem)Field(topbar, "btnCut")).PerformClick();
            Assert.Contains(focused, items.Cast<object>());
            Assert.DoesNotContain(cut, items.Cast<object>());
            // The count after the cut; Paste must add exactly one row to it.
            int n = items.Count;
            ((DevExpress.XtraBars.BarItem)Field(topbar, "btnPaste")).PerformClick();
            Assert.Equal(n + 1, items.Count);
            // The pasted row is appended at index n, the count before Paste, and holds an item of
            // the same type as the cut one.
            Assert.IsType(((TopBarItem)cut).Item.GetType(), ((TopBarItem)items[n]).Item);
        }

        [Fact]
        public void ModulesTileListsTheModulesAndShowsTheModuleInItsEditor()
        {
            // a modular solution with one device module
            string ini = Path.Combine(_Dir, "zenrelia.ini");
            // Replace changes nothing if the ini does not hold the exact text "Modularity=FALSE",
            // and the module tests then run against a solution that is not modular.
            File.WriteAllText(ini, File.ReadAllText(ini).Replace("Modularity=FALSE", "Modularity=TRUE"));
            // A device module named by its folder, Modules/Device/Pump, made before Open so it is
            // read as the solution opens.
            string mod = Path.Combine(_Dir, "Modules", "Device", "Pump");
            Directory.CreateDirectory(mod);
            File.WriteAllText(Path.Combine(mod, "module.xml"), "<module><class>Device</class><prefix>PMP</prefix><description>Coolant pump</description></module>");
            // The file list names the path with a backslash, as the program writes it.
            File.WriteAllText(Path.Combine(mod, "filelist.xml"), @"<filelist><copy><f>DB\Channels.fil</f></copy></filelist>");
            Open();
            // A large form gives the module editor room, so the bounds check below tests its
            // layout rather than a too-small window.
            _Form.Size = new System.Drawing.Size(1280, 1024);
            var view = Show((Control)New("ModulesView", "Device"));
            // reading the modules changed nothing
            Assert.False(Solution.Modules.IsDirty);
            // the list shows the module's name
            var list = (DevExpress.XtraGrid.Views.Grid.GridView)Field(view, "gridView1");
            // The module's name is the display text of the first visible column in the first row.
            Assert.Equal("Pump", list.GetRowCellDisplayText(0, list.VisibleColumns.First()));
            // its editor shows the module's fields inside it and apart from each other, and its parameters
            var editor = _Form.Controls.Cast<Control>().SelectMany(Descendants).OfType<ModuleEditor>().Single();
            Assert.Equal("PMP", ((Control)Field(editor, "editPrefix")).Text);
            var parts = editor.Controls.Cast<Control>().ToList();
            // Every direct child of the editor must lie wholly inside the editor's client area and
            // overlap no other child; each child is compared with every other.
            Assert.DoesNotContain(parts, a => !editor.ClientRectangle.Contains(a.Bounds) || parts.Any(b => a != b && a.Bounds.IntersectsWith(b.Bounds)));
            var parameters = (DevExpress.XtraGrid.Views.Grid.GridView)Field(editor, "gridView1");
            // The editor's own parameter grid lists Voltage first.
            Assert.Equal("Voltage", parameters.GetRowCellDisplayText(0, parameters.VisibleColumns.First()));
        }

        [Fact]
        public void ScheduleSaveAsAndValidateWorkOnTheSchedule()
        {
            Open();
            var sc = Solution.Schedules.List.Single(x => x.Name == "Charge");
            // Load(null) loads the schedule from its own file, as an open editor has it loaded.
            Assert.True(sc.Load(null)); // the editor has it loaded
            // as MainForm's Save As of an editor's file
            var dlg = new DlgSaveAsEditor(sc.FilePath, false);
            // Shown modeless, then given a value and closed with OK, so the dialog works out
            // NewPath as it closes without a modal loop.
            dlg.Show();
            dlg.Value = "Charge2";
            dlg.DialogResult = DialogResult.OK;
            dlg.Close();
            // The new path keeps the old folder and extension: for .../Schedules/Charge.sc2 and
            // the value Charge2, it is .../Schedules/Charge2.sc2.
            Assert.Equal(Path.Combine(Path.GetDirectoryName(sc.FilePath), "Charge2.sc2"), dlg.NewPath);
            Assert.True(sc.Save(dlg.NewPath));
            // The copy is written under the new file name but keeps the definition name Charge
            // inside it.
            Assert.Contains("definitionname= Charge", File.ReadAllText(dlg.NewPath));
            // as the schedule view's Validate command
            var v = new DlgScheduleValidate("Charge", sc.FilePath);
            v.Show();
            // DoEvents lets the dialog run its validation after Show, before IsValid is read.
            Application.DoEvents();
            Assert.True(v.IsValid);
            v.Close();
        }

        [Fact]
        public void MasterScheduleSavedIsOpenedAgainWithItsStepsTypesAndComment()
        {
            Open();
            var ms = Solution.MasterSchedules.List.Single(x => x.Name == "Cycle");
            // The sample's master schedule has exactly one step; its comment is changed in memory
            // only.
            ms.Data.Steps.Single().comment = "note1";
            Assert.True(ms.Save(null));
            // The step type and comment checked below are read back from the file the save wrote.
            ms.IsLoaded = false;   // read from the file again, as the solution opened again reads it
            var step = ms.Data.Steps.Single();
            Assert.Equal(Console.MasterScheduleData.STEP_TYPE.Schedule, step.type);
            Assert.Equal("note1", step.comment);
        }

        [Fact]
        public void MasterScheduleStepCopiedPastesAsOneMoreStepThatUndoTakesOut()
        {
            Open();
            var ms = Solution.MasterSchedules.List.Single(x => x.Name == "Cycle");
            // While the editor is made, any modal box is closed within about 100 ms of opening.
            using (var answer = new Timer { Interval = 100, Enabled = true })
            {
                // the panel's licence box, as the editor is made
                answer.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToList()) box.Close(); };
                var editor = Show(new MasterScheduleEditor());
                editor.Item = ms;
                var panel = Field(editor, "_Panel");
                ((Console.MasterSchedulePanel)panel).treeList1.Nodes[0].Checked = true;   // as a click on the row checks it
                // The menu items are enabled as the right-click does before showing the menu, so
                // Copy and Paste are clickable and Undo reflects nothing done yet.
                Call(panel, "EnableMenuItems");   // as the right-click opening the menu does: nothing to undo yet
                ((DevExpress.XtraBars.BarItem)Field(panel, "menuCopy")).PerformClick();
                ((DevExpress.XtraBars.BarItem)Field(panel, "menuPaste")).PerformClick();
                // Paste adds a copy of the step after it, giving two steps of the same type and
                // element.
                Assert.Equal(new[] { "Schedule Charge", "Schedule Charge" }, ms.Data.Steps.Select(x => x.type + " " + x.element));
                var undo = (DevExpress.XtraBars.BarItem)Field(panel, "btnUndo");
                // Undo must be enabled once the paste is done, so its shortcut is handled by this
                // button.
                Assert.True(undo.Enabled);   // its Ctrl+Z is taken
                undo.PerformClick();
                Assert.Single(ms.Data.Steps);
            }
        }

        [Fact]
        public void ProcedureSettingsAreSavedToTheSolution()
        {
            Open();
            // The dialog works on the solution's VCLScripts collection and is shown modeless, so
            // its accept button can be clicked from code.
            var dlg = new DlgProcedureSettings(Solution.VCLScripts);
            dlg.Show();
            ((Control)Field(dlg, "_AutoStart")).Text = "Startup";
            ((DevExpress.XtraEditors.SimpleButton)dlg.AcceptButton).PerformClick();
            // Accepting sets the collection's AutoStartPhase before any save.
            Assert.Equal("Startup", Solution.VCLScripts.AutoStartPhase);
            Assert.True(Solution.Save());
            // The save writes the phase into the solution's ini.
            Assert.Contains("AutoStartPhase=Startup", File.ReadAllText(Path.Combine(_Dir, "zenrelia.ini")));
        }

        // the installation's report template as shipped (<repo>/Installation, copied above the tests' folder);
        // missing, the report stops at a message box
        static string ReportTemplate => Path.Combine(Solution.SystemDir, "Installation", "Reports", "Battery", "ConfigReportTemplate.html");

        [Fact]
        public void ConfigReportFillsTheTemplateWithTheSolutionsItems()
        {
            Open();
            // The template must be present before the report runs, so a missing one fails here
            // with a plain assertion.
            Assert.True(File.Exists(ReportTemplate));
            string html;
            // The out path comes back with backslashes; they are turned into the platform's
            // separator before the file is read.
            Assert.True(ConfigReport.GenerateSolutionReportHtml(out html));
            string report = File.ReadAllText(html.Replace('\\', Path.DirectorySeparatorChar));
            // The filled report shows the solution's name, the schedule's heading and the sample's
            // Discharge entry.
            Assert.Contains("<td>Sample</td>", report);
            Assert.Contains(">Schedule Charge</h3>", report);
            Assert.Contains("<td>Discharge</td>", report);
            // No "<$" from the template is left in the output.
            Assert.DoesNotContain("<$", report);
            // The report's stylesheet is written into the solution folder next to the report.
            Assert.True(File.Exists(Path.Combine(_Dir, "ConfigReport.css")));
        }

        [Fact]
        public void BuildRunsTheBuildProgramsAndReadsTheirErrors()
        {
            Open();
            // as MainForm.Build: the build thread behind the wait box
            var wait = new DlgWait("SolutionBuilder", "Building", new System.Threading.Thread(() => Solution.Build()));
            wait.Start();
            Assert.False(wait.IsCanceled);
            // The build programs end with 0 and write an empty error log.
            Assert.Equal(0, Solution.BuildExitCode);
            Assert.Equal("", File.ReadAllText(Path.Combine(_Dir, "logs", "SolutionErr.log")));
            // a procedure that can't be parsed is reported (the parser's error log)
            Assert.True(Solution.WaitForVxinExec("-parse " + _Dir + "\\nothing.vcl -error " + _Dir + "\\logs\\p.log", 60000));
            Assert.Contains("nothing.vcl", File.ReadAllText(Path.Combine(_Dir, "logs", "p.log")));
        }

        [Fact]
        public void FindControlListsTheItemsThatUseAChannel()
        {
            Open();
            var find = Show(new FindControl());
            // Setting the channel name starts the search; the results arrive in the private _Found
            // list and in labelResults.
            find.SetChanName("Voltage");
            var found = (System.Collections.IList)Field(find, "_Found");
            var label = (Control)Field(find, "labelResults");
            // Pumps messages and sleeps until the label shows any text: up to 600 rounds of 50 ms,
            // 30 seconds in all.
            for (int i = 0; i < 600 && label.Text.Length == 0; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
            Assert.NotEqual(0, found.Count);
            // The label text contains the number of items found.
            Assert.Contains(found.Count.ToString(), label.Text);
        }

        /// <summary>
        /// Sets a field declared on MainForm itself; unlike Field it does not look in base types,
        /// so only MainForm's own fields can be set.
        /// </summary>
        static void Set(object o, string name, object value)
        {
            typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }

        [Fact]
        public void MainFormOpensTheSolutionCleanAndMarksTheTilesOfWhatChanges()
        {
            // A MainForm made without its constructor; the finally block always undoes the static
            // changes NewMainForm makes.
            var f = NewMainForm();
            try
            {
                _Opened = true;
                // SelectSupport opens the folder through MainForm, which raises Solution.Opened
                // into the form's handler; the false second argument is the one a first open
                // passes.
                Assert.True((bool)Call(f, "SelectSupport", _Dir, false));

                // The form's title names the opened solution.
                Assert.Contains("Sample", f.Text);
                // opening its data logs and the layout that loads on startup changes nothing
                ((DevExpress.XtraBars.Navigation.TileBarItem)Call(f, "LookupEditorButton", "DataLogs")).PerformItemClick();
                ((DevExpress.XtraBars.Navigation.TileBarItem)Call(f, "LookupEditorButton", "Layouts")).PerformItemClick();
                ((TreeView)Field(f, "_View")).Item = Solution.Layouts.List.Single(x => x.Name == "Main");
                // Opening the data logs, the layouts and the Main layout must leave the solution
                // unchanged.
                Assert.False(Solution.IsDirty);
                // The tiles MainForm marks; a changed collection shows as a leading asterisk in
                // its tile's text.
                var tiles = (System.Collections.Generic.List<DevExpress.XtraBars.Navigation.TileBarItem>)Field(f, "_EditorButtons");
                Assert.DoesNotContain(tiles, t => t.Text.StartsWith("*"));
                // a change marks its tile and the tile whose drop-down holds it
                Assert.NotEmpty(Solution.Picklists.List);
                // Marking the collection changed is enough for MainForm to mark its tiles, with no
                // edit made.
                Solution.Picklists.IsDirty = true;
                Assert.StartsWith("*", ((DevExpress.XtraBars.Navigation.TileBarItem)Field(f, "tileBarItemPicklists")).Text);
                // The Displays tile gets the mark too, as its drop-down holds the Picklists tile.
                Assert.StartsWith("*", ((DevExpress.XtraBars.Navigation.TileBarItem)Field(f, "btnDisplays")).Text);
                // a tile opens its editor
                ((DevExpress.XtraBars.Navigation.TileBarItem)Call(f, "LookupEditorButton", "Circuits")).PerformItemClick();
                // Clicking the Circuits tile replaces the form's _View with a CircuitEditor.
                Assert.IsType<CircuitEditor>(Field(f, "_View"));
            }
            finally { CloseMainForm(f); }
        }

        [Fact]
        public void LimitGroupsWarnsOfLegacyLimitsInTwoParagraphs()
        {
            var f = NewMainForm();
            string shown = null;
            try
            {
                _Opened = true;
                Assert.True((bool)Call(f, "SelectSupport", _Dir, false));
                // The hook takes every message box: the text is kept and OK returned, with no box
                // shown.
                Solution.HandleMsgBox = (text, b, i, p) => { shown = text; return DialogResult.OK; };
                ((DevExpress.XtraBars.Navigation.TileBarItem)Call(f, "LookupEditorButton", "LimitGroups")).PerformItemClick();
                // The warning's two paragraphs are split by a blank line, so "installation." is
                // followed by two newlines and then "However".
                Assert.Contains("installation.\n\nHowever", shown);
            }
            finally { Solution.HandleMsgBox = null; CloseMainForm(f); }
        }

        [Fact]
        public void RemoveTakesAnUnsavedLogOrderListsNodeOutOfTheTree()
        {
            var f = NewMainForm();
            try
            {
                // Shown first, so the tree has handles and can take the focused node.
                f.Show();
                _Opened = true;
                Assert.True((bool)Call(f, "SelectSupport", _Dir, false));
                ((DevExpress.XtraBars.Navigation.TileBarItem)Call(f, "LookupEditorButton", "LogOrderLists")).PerformItemClick();
                var view = (TreeView)Field(f, "_View");
                var tree = Descendants(view).OfType<DevExpress.XtraTreeList.TreeList>().Single();
                // the tree's Add in its group, then Remove on the new list (the focused node, as the menu's close-up takes it)
                tree.FocusedNode = tree.Nodes.FirstNode;
                ((DevExpress.XtraBars.BarItem)Field(view, "btnAdd")).PerformClick();
                var added = Solution.LogOrderLists.List.Single();
                // Add makes the new list the view's current item, so Remove takes that one.
                Assert.Same(added, view.Item);
                ((DevExpress.XtraBars.BarItem)Field(view, "btnRemove")).PerformClick();
                // DoEvents lets the updates that follow the remove run before the checks.
                Application.DoEvents();
                Assert.Empty(Solution.LogOrderLists.List);
                // The removed list must be gone from the collection, from every node of the tree,
                // from the view's Item and from every editor shown in the view.
                Assert.DoesNotContain(tree.NodesIterator.All, n => n.Tag == added);
                Assert.Null(view.Item);
                Assert.DoesNotContain(Descendants(view).OfType<ISolutionEditor>(), e => e.Item == added);
            }
            finally { CloseMainForm(f); }
        }

        /// <summary>
        /// X11 client functions, used by TypeQ to give a form the input focus the way a window
        /// manager does.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("libX11")] static extern IntPtr XOpenDisplay(IntPtr name);
        [System.Runtime.InteropServices.DllImport("libX11")] static extern int XSetInputFocus(IntPtr d, IntPtr w, int revertTo, IntPtr time);
        [System.Runtime.InteropServices.DllImport("libX11")] static extern int XCloseDisplay(IntPtr d);

        /// <summary>Types Q through the message loop (Mono's DoEvents passes keys by its keyboard capture) into the window
        /// with the X focus, put on the form as a window manager would; the loop runs until the hook's call, or 20 s.</summary>
        static void TypeQ(Form f, Action<Action> hook)
        {
            // A null name opens the display named by the DISPLAY variable; the focus is put on the
            // form's own window, and the connection is closed at once.
            IntPtr d = XOpenDisplay(IntPtr.Zero);
            XSetInputFocus(d, f.Handle, 2, IntPtr.Zero);
            XCloseDisplay(d);
            // A context with no main form: Application.Run on it runs the message loop until
            // ExitThread is called.
            var loop = new ApplicationContext();
            using (var timeout = new Timer { Interval = 20000, Enabled = true })
            {
                // The 20000 ms timeout ends the loop, so a key that never arrives fails the
                // caller's check instead of hanging the test.
                timeout.Tick += (s, e) => loop.ExitThread();
                // The caller hooks an event that fires when the key has arrived and calls the
                // given action, ExitThread, from it.
                hook(loop.ExitThread);
                // SendKeys.Send queues the key; it is delivered once Application.Run pumps
                // messages.
                SendKeys.Send("Q");
                Application.Run(loop);
            }
        }

        [Fact]
        public void KeysReachTheProcedureEditorPickedInTheTestsDropDown()
        {
            var f = NewMainForm();
            try
            {
                f.Show();
                _Opened = true;
                Assert.True((bool)Call(f, "SelectSupport", _Dir, false));
                // with the development licence (simulated) the procedure is editable
                typeof(SolutionBuilderLock).GetField("_AllowDevelopmentFeatures", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
                // the Tests tile's drop-down (as the tile's click, wired in the constructor, opens it), and in it the Procedures tile
                ((DevExpress.XtraBars.Navigation.TileBarItem)Field(f, "btnTests")).ShowDropDown();
                ((DevExpress.XtraBars.Navigation.TileBarItem)Call(f, "LookupEditorButton", "Procedures")).PerformItemClick();
                var script = Solution.VCLScripts.List.Single(x => x.Name == "Startup");
                var view = (TreeView)Field(f, "_View");
                view.Item = script;
                // The view's text editor for Startup; it has the focus before Q is typed.
                var text = Descendants(view).OfType<TextEditorControl>().Single();
                text.Focus();
                // The loop ends as soon as the editor's text changes.
                TypeQ(f, done => text.TextChanged += (s, e) => done());
                // The typed Q reaches the procedure's text at its start, where the caret is.
                Assert.StartsWith("Q", script.Text);
            }
            finally { CloseMainForm(f); SolutionBuilderLock.ResetDevelopmentFeaturesCache(); }
        }

        /// <summary>F shown as the program's first form, the owner of its message boxes and the one a view's reload goes through
        /// (forms that other tests left open are closed first), with the sample open.</summary>
        void ShowFirst(MainForm f)
        {
            // ToList copies the open forms first, because closing a form changes
            // Application.OpenForms while it is walked; after this the form shown next is the
            // first open form.
            foreach (Form o in Application.OpenForms.Cast<Form>().ToList())
                o.Close();
            f.Show();
            _Opened = true;
            Assert.True((bool)Call(f, "SelectSupport", _Dir, false));
        }

        [Fact]
        public void TypingReachesTheChannelGridAfterTheDeleteBoxIsAnsweredNo()
        {
            var f = NewMainForm();
            try
            {
                ShowFirst(f);
                // with the development licence (simulated) channels can be deleted; message boxes go through MainForm, as its constructor sets
                typeof(SolutionBuilderLock).GetField("_AllowDevelopmentFeatures", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
                // Message boxes go through the form, so they open as modal forms of this program
                // and the timer below can answer them.
                Solution.HandleMsgBox = f.HandleMsgBox;
                ((DevExpress.XtraBars.Navigation.TileBarItem)Call(f, "LookupEditorButton", "ChannelDefinitions")).PerformItemClick();
                var view = (TreeView)Field(f, "_View");
                view.Item = Solution.DBFiles.List.Single(x => x.Name == "Channels");
                var editor = Descendants(view).OfType<DBFileEditor>().Single();
                var grid = (DevExpress.XtraGrid.Views.Grid.GridView)Field(editor, "gridView1");
                // The Description column is focused, so typing opens the cell editor in that
                // column.
                grid.FocusedColumn = grid.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Single(c => c.Caption == "Description");
                // The grid's inner DataGridView takes the focus, as a click on it gives.
                grid.GridControl.Controls.OfType<DataGridView>().Single().Focus();
                // the menu's Delete asks; the box is answered No as it opens
                int asked = 0;
                using (var answer = new Timer { Interval = 100, Enabled = true })
                {
                    // Setting DialogResult on a modal form closes it, so each box is answered once
                    // and counted once; a later tick no longer finds it.
                    answer.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToList()) { box.DialogResult = DialogResult.No; asked++; } };
                    ((DevExpress.XtraBars.BarItem)Field(editor, "btnDelete")).PerformClick();
                }
                // Delete asked exactly once.
                Assert.Equal(1, asked);
                // The loop ends when the grid shows its cell editor.
                TypeQ(f, done => grid.ShownEditor += (s, e) => done());
                // After the box was answered No, typing still reaches the grid: Q opens its editor
                // holding Q.
                Assert.Equal("Q", grid.ActiveEditor?.Text);
            }
            finally { Solution.HandleMsgBox = null; CloseMainForm(f); SolutionBuilderLock.ResetDevelopmentFeaturesCache(); }
        }

        [Fact]
        public void CloseAnsweredNoToSaveThenNoToCloseUnbuiltLeavesTheFormOpen()
        {
            var f = NewMainForm();
            try
            {
                ShowFirst(f);
                // NewMainForm skips the constructor that wires this private closing handler, so it
                // is hooked here, bound to the same form.
                f.FormClosing += (FormClosingEventHandler)Delegate.CreateDelegate(typeof(FormClosingEventHandler), f, "MainForm_FormClosing");
                Assert.NotEmpty(Solution.Picklists.List);
                // A changed solution whose latest save was not built makes closing ask two things:
                // whether to save, and whether to close without a build.
                Solution.Picklists.IsDirty = true;
                Solution.LatestSaveBuilt = false;   // as after a save that needs a build
                using (var answer = new Timer { Interval = 100, Enabled = true })
                {
                    // Every box is answered No, both questions included.
                    answer.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToList()) box.DialogResult = DialogResult.No; };
                    f.Close();
                }
                // Answering No to closing unbuilt cancels the close, so the form is not disposed.
                Assert.False(f.IsDisposed);
            }
            finally { Solution.LatestSaveBuilt = true; CloseMainForm(f); }
        }

        /// <summary>A solution zip: its files under Solution.Sample.</summary>
        string Zip(string name, Action<string> change)
        {
            // The sample is copied to _Root/name/Solution.Sample, changed by the action, zipped to
            // _Root/name.zip with its entries under Solution.Sample, and the folder is deleted.
            // The zip must not already exist, as CreateFromDirectory does not overwrite.
            string dir = Path.Combine(_Root, name);
            Copy(Path.Combine(Bin, "solution"), Path.Combine(dir, "Solution.Sample"));
            change(Path.Combine(dir, "Solution.Sample"));
            string zip = Path.Combine(_Root, name + ".zip");
            ZipFile.CreateFromDirectory(dir, zip);
            Directory.Delete(dir, true);
            return zip;
        }

        static string Md5(string file)
        {
            // Upper-case hex of the file's MD5 with the dashes BitConverter puts between bytes
            // removed: bytes 0A and FF give "0AFF".
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(file))).Replace("-", "");
        }

        [Fact]
        public void UpgradeTakesTheNewFilesKeepsOwnEditsAndMakesTheNewZipTheBase()
        {
            // The unchanged sample zipped and moved into the solution folder, where Solution looks
            // for the base of an upgrade.
            Zip("Base", d => { });
            File.Move(Path.Combine(_Root, "Base.zip"), Path.Combine(_Dir, "Base.zip"));
            // The new zip changes three things: a line appended to Modes.pkl, a comment added to
            // the Main layout, and a new procedure file.
            string theirs = Zip("New", d =>
            {
                File.AppendAllText(Path.Combine(d, "Picklist", "Modes.pkl"), "Rest,3,Rest the pack\r\n");
                File.AppendAllText(Path.Combine(d, "Layouts", "Main.layout"), "<!-- new -->");
                File.WriteAllText(Path.Combine(d, "Test", "User", "New.tsc"), "new");
            });
            // Own edit to the same layout, so that file is changed on both sides while Modes.pkl
            // is changed only in the new zip.
            File.AppendAllText(Path.Combine(_Dir, "Layouts", "Main.layout"), "<!-- mine -->");
            // The ini names the new zip and records the base as the solution name and the base
            // zip's MD5.
            File.AppendAllText(Path.Combine(_Dir, "zenrelia.ini"), "NewSolutionZipPath=" + theirs + "\r\nSolutionBase=Sample," + Md5(Path.Combine(_Dir, "Base.zip")) + "\r\n");
            Open();
            Assert.True(Solution.CanUpgrade());

            // as MainForm.CheckUpgrade: the changes are read behind the wait box, then the upgrade
            // dialog lists them and runs the upgrade
            var merge = new calneNixUpgradeMerge();
            var open = (Form)New("UpgradeOpenDlg", merge);
            Assert.Equal(DialogResult.OK, open.ShowDialog());
            Assert.Equal(ThreeWayMerge.OpenError.NO_ERROR, (ThreeWayMerge.OpenError)Field(open, "Error"));
            Assert.True(merge.HasChanges());
            // The upgrade dialog lists the changes; its Upgrade button runs the merge, and its
            // messages are shown if Result is false.
            var dlg = new UpgradeDlg(merge);
            dlg.Show();
            ((DevExpress.XtraEditors.SimpleButton)Field(dlg, "_btnUpgrade")).PerformClick();
            Assert.True(dlg.Result, string.Join("\n", merge.Messages));
            merge.DeleteContents();
            // the files it changed were kept in a backup first
            Assert.Single(Directory.GetFiles(Path.Combine(_Dir, "logs"), "Modes.pkl", SearchOption.AllDirectories));
            dlg.Close();

            // Modes.pkl, changed only in the new zip, takes the new line, and the new file is
            // added.
            Assert.Contains("Rest,3", File.ReadAllText(Path.Combine(_Dir, "Picklist", "Modes.pkl")));
            Assert.True(File.Exists(Path.Combine(_Dir, "Test", "User", "New.tsc")));
            string layout = File.ReadAllText(Path.Combine(_Dir, "Layouts", "Main.layout"));
            // The layout changed on both sides keeps the own edit and does not take the new zip's.
            Assert.Contains("mine", layout);
            Assert.DoesNotContain("new", layout);
            // The new zip becomes the base, so its MD5 is the base zip's and no further upgrade is
            // offered.
            Assert.Equal(Md5(theirs), Md5(Path.Combine(_Dir, "Base.zip")));
            Assert.False(Solution.CanUpgrade());
        }

        [Fact]
        public void SimpleUpgradeCopiesTheDataFilesChangedOnBothSides()
        {
            Zip("Base", d => { });
            File.Move(Path.Combine(_Root, "Base.zip"), Path.Combine(_Dir, "Base.zip"));
            // Channels.fil is changed both in the new zip and in the solution.
            string theirs = Zip("New", d => File.AppendAllText(Path.Combine(d, "DB", "Channels.fil"), "\r\n; new\r\n"));
            File.AppendAllText(Path.Combine(_Dir, "DB", "Channels.fil"), "\r\n; mine\r\n");
            // The recorded hash is not the base zip's MD5.
            File.AppendAllText(Path.Combine(_Dir, "zenrelia.ini"), "NewSolutionZipPath=" + theirs + "\r\nSolutionBase=Sample,x\r\n");
            Open();
            var merge = new SimpleUpgradeMerge();
            // The simple merge reads the changes itself, with no dialog.
            Assert.Equal(ThreeWayMerge.OpenError.OK, merge.Open());
            // Its one action is the channel file, given as a path relative to the solution with
            // the platform's separator.
            Assert.Equal(@"DB\Channels.fil".Replace('\\', Path.DirectorySeparatorChar), merge.Actions.Single().FilePath);
            Assert.True(merge.Upgrade(), string.Join("\n", merge.Messages));
            merge.DeleteContents();
            // The upgrade copies the new zip's file over the solution's, so its "; new" line is
            // there.
            Assert.Contains("; new", File.ReadAllText(Path.Combine(_Dir, "DB", "Channels.fil")));
        }

        [Fact]
        public void ModuleAddedThenRemovedIsListedInBetween()
        {
            string ini = Path.Combine(_Dir, "zenrelia.ini");
            File.WriteAllText(ini, File.ReadAllText(ini).Replace("Modularity=FALSE", "Modularity=TRUE"));
            Open();
            // the Modules tile's Add with the sample module picked under a new ID, then its Reload
            Assert.True(SolutionData.Module.Add(Path.Combine(Bin, "modules", "Pump"), "PMP2", "Pump2"));
            // The Add writes DoModuleMergeFail=FALSE into the solution's ini.
            Assert.Contains("DoModuleMergeFail=FALSE", File.ReadAllText(ini));
            // Reset then Open is the Reload the tile runs after an Add.
            Solution.Reset();
            Open();
            var list = (DevExpress.XtraGrid.Views.Grid.GridView)Field(Show((Control)New("ModulesView", "Device")), "gridView1");
            // The reloaded list shows the module under its new name, and FindByID finds it by the
            // ID it was added under.
            Assert.Equal("Pump2", list.GetRowCellDisplayText(0, list.VisibleColumns.First()));
            Assert.Equal("Pump2", Solution.Modules.FindByID("PMP2").ModuleName);
            // its Remove, then the Reload
            Assert.True(SolutionData.Module.Remove("PMP2"));
            Solution.Reset();
            Open();
            Assert.Empty(Solution.Modules.List);
        }

        [Fact]
        public void ModuleAddedThenRemovedInASolutionFolderWithASpace()
        {
            // A copy of the sample in a folder whose name holds a space, with its own ini.
            string dir = Path.Combine(_Root, "My Sample"), ini = Path.Combine(dir, "zenrelia.ini");
            Copy(_Dir, dir);
            File.WriteAllText(ini, File.ReadAllText(ini).Replace("Modularity=FALSE", "Modularity=TRUE"));
            // Overrides the constructor's value; Dispose clears it after the test.
            Environment.SetEnvironmentVariable("ZENRELIA_INI", ini);
            _Opened = true;
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(dir));
            SolutionData.Module.Add(Path.Combine(Bin, "modules", "Pump"), "PMP2", "Pump 2");
            Solution.Reset();
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(dir));
            // The module's name holds a space too, and is read back whole.
            Assert.Equal("Pump 2", Solution.Modules.FindByID("PMP2")?.ModuleName);
            SolutionData.Module.Remove("PMP2");
            Solution.Reset();
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(dir));
            Assert.Empty(Solution.Modules.List);
        }

        /// <summary>The sample made modular and opened, with the sample module added as PMP (the Modules tile's Add).</summary>
        void OpenWithPump()
        {
            // Made modular before opening, so the Add below has a modular solution to add to.
            string ini = Path.Combine(_Dir, "zenrelia.ini");
            File.WriteAllText(ini, File.ReadAllText(ini).Replace("Modularity=FALSE", "Modularity=TRUE"));
            Open();
            Assert.True(SolutionData.Module.Add(Path.Combine(Bin, "modules", "Pump"), "PMP", "Pump"));
        }

        /// <summary>OpenWithPump, then PumpA with a driver's lines added as PMPA (the Modules tile's Add) and the program's form shown.</summary>
        void OpenWithPumpA()
        {
            OpenWithPump();
            // A copy of the sample module with its own driver file: the MODULE_ID line names PMP,
            // and the Add below puts it in as PMPA.
            string src = Path.Combine(_Root, "PumpA");
            Copy(Path.Combine(Bin, "modules", "Pump"), src);
            File.WriteAllText(Path.Combine(src, "config.drv"), "Pump1,MODULE_ID,PMP,0\r\nPump1,SETPOINT,5,0\r\n");
            Assert.True(SolutionData.Module.Add(src, "PMPA", "PumpA"));
            // Shown because the module steps that follow show boxes centred on the program's form.
            _Form.Show();
        }

        [Fact]
        public void ModulesSelectedTogetherAreRemovedTogether()
        {
            // Made modular before the form opens the solution.
            string ini = Path.Combine(_Dir, "zenrelia.ini");
            File.WriteAllText(ini, File.ReadAllText(ini).Replace("Modularity=FALSE", "Modularity=TRUE"));
            var f = NewMainForm();
            try
            {
                ShowFirst(f);
                // the Device modules tile, its Add of the sample module twice, and the reload the Add ends with
                ((DevExpress.XtraBars.Navigation.TileBarItem)Call(f, "LookupEditorButton", "ModulesDevice")).PerformItemClick();
                Assert.True(SolutionData.Module.Add(Path.Combine(Bin, "modules", "Pump"), "PMP", "Pump"));
                Assert.True(SolutionData.Module.Add(Path.Combine(Bin, "modules", "Pump"), "PMP2", "Pump2"));
                Assert.True((bool)Call(f, "SelectSupport", _Dir, true));
                var view = Field(f, "_View");
                var list = (DevExpress.XtraGrid.Views.Grid.GridView)Field(view, "gridView1");
                var table = list.GridControl.Controls.OfType<DataGridView>().Single();
                // Both added modules are listed.
                Assert.Equal(2, list.RowCount);
                // Ctrl+A in the list, then the menu's Remove; its message box is answered OK
                table.Focus();
                // The grid's private key handler gets Ctrl+A, which selects every row, as the key
                // pressed in the table does.
                typeof(DataGridView).GetMethod("ProcessDataGridViewKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(table, new object[] { new KeyEventArgs(Keys.Control | Keys.A) });
                // The confirmation box of Remove is answered OK without being shown.
                Solution.HandleMsgBox = (text, b, i, p) => DialogResult.OK;
                ((DevExpress.XtraBars.BarItem)Field(view, "btnRemove")).PerformClick();
                // the reload after the Remove
                for (DateTime end = DateTime.Now.AddSeconds(20); Solution.Modules.List.Count > 0 && DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents();
                Assert.Empty(Solution.Modules.List);
            }
            finally { Solution.HandleMsgBox = null; CloseMainForm(f); }
        }

        /// <summary>
        /// The lines of the solution's driver file that belong to the module's driver Pump1.
        /// </summary>
        string[] SolutionDrivers() => File.ReadAllLines(Path.Combine(_Dir, "config.drv")).Where(l => l.StartsWith("Pump1")).ToArray();

        [Fact]
        public void ModuleDuplicatedThenTheCopyRemovedLeavesTheOriginalsDrivers()
        {
            OpenWithPumpA();
            // the Modules tile's Duplicate (same driver names, new MODULE_ID), then Remove on the copy
            Assert.True(SolutionData.Module.Copy("PMPA", "Fan", "FAN1", new System.Collections.Generic.List<string>()));
            Assert.True(SolutionData.Module.Remove("FAN1"));
            // Removing the copy leaves the original's two driver lines, whose MODULE_ID the
            // earlier Add changed from PMP in the module's file to PMPA.
            Assert.Equal(new[] { "Pump1,MODULE_ID,PMPA,0", "Pump1,SETPOINT,5,0" }, SolutionDrivers());
        }

        [Fact]
        public void ModulePrefixChangedThenRemovedLeavesNoneOfItsDrivers()
        {
            OpenWithPumpA();
            // the module editor's Change Prefix, then the Modules tile's Remove under the new prefix
            SolutionData.Module.PropogatePrefix(Path.Combine(_Dir, "Modules", "Device", "PumpA"), "PMPA", "PMQ");
            Assert.Contains("Pump1,MODULE_ID,PMQ,0", File.ReadAllLines(Path.Combine(_Dir, "Modules", "Device", "PumpA", "config.drv")));
            Assert.Contains("Pump1,MODULE_ID,PMQ,0", SolutionDrivers());
            // Removed under the new prefix, the module takes all of its driver lines out of the
            // solution.
            Assert.True(SolutionData.Module.Remove("PMQ"));
            Assert.Empty(SolutionDrivers());
        }

        [Fact]
        public void ModuleDuplicatedUnderANewPrefixWithItsDriversThenItsPrefixChanged()
        {
            OpenWithPump();
            // The driver file is written into the added module's folder before the copy is made.
            File.WriteAllText(Path.Combine(_Dir, "Modules", "Device", "Pump", "config.drv"), "Pump1,MODULE_ID,PMP,0\r\n");
            // the Modules tile's Duplicate (TestMgr centres its boxes on the program's form), then Change Prefix on the copy
            _Form.Show();
            // The copy Fan Two is given the ID FAN3.
            Assert.True(SolutionData.Module.Copy("PMP", "Fan Two", "FAN3", new System.Collections.Generic.List<string>()));
            // the copy's driver is its own, and the solution's
            Assert.Contains("Pump1,MODULE_ID,FAN3", File.ReadAllText(Path.Combine(_Dir, "Modules", "Device", "Fan Two", "config.drv")));
            Assert.Contains("Pump1,MODULE_ID,FAN3", File.ReadAllText(Path.Combine(_Dir, "config.drv")));
            // The copy's prefix is then changed from FAN3 to fan_2.
            SolutionData.Module.PropogatePrefix(Path.Combine(_Dir, "Modules", "Device", "Fan Two"), "FAN3", "fan_2");
            Solution.Reset();
            Open();
            // After the reload the copy has the prefix fan_2 and the original PMP is still Pump.
            Assert.Equal("fan_2", Solution.Modules.List.Single(m => m.ModuleName == "Fan Two").prefix);
            Assert.Equal("Pump", Solution.Modules.FindByID("PMP").ModuleName);
        }

        [Fact]
        public void ModuleRenamedIsListedUnderItsWholeNewName()
        {
            OpenWithPump();
            // the Modules tile's Rename (a name with a space), then its Reload
            _Form.Show();
            // Rename takes a name with a space; FindByID finds the module by its unchanged ID.
            Assert.True(Solution.Modules.FindByID("PMP").Rename("Pump Two"));
            Solution.Reset();
            Open();
            // The reloaded module has the whole new name, space included.
            Assert.Equal("Pump Two", Solution.Modules.FindByID("PMP").ModuleName);
        }

        [Fact]
        public void ModuleExportedIsAddedToASecondSolution()
        {
            OpenWithPump();
            // the Modules tile's Export, as its dialog gives it
            _Form.Show();
            string dst = Path.Combine(_Root, "Export");
            var errors = new System.Collections.Generic.List<string>();
            // Exported from the module's folder into dst under the name PumpX with the comment
            // "first cut"; any errors become the failure message.
            Assert.True(SolutionData.Module.Export("PMP", Path.Combine(_Dir, "Modules", "Device", "Pump"), false, dst, "PumpX", "first cut", errors), string.Join("\n", errors));
            // the export put into a second copy of the sample by the Modules tile's Add
            Solution.Reset();
            // A second copy of the sample with the first solution's ini, so it is modular too, and
            // ZENRELIA_INI points to it.
            string dir2 = Path.Combine(_Root, "Sample2");
            Copy(Path.Combine(Bin, "solution"), dir2);
            File.Copy(Path.Combine(_Dir, "zenrelia.ini"), Path.Combine(dir2, "zenrelia.ini"), true);
            Environment.SetEnvironmentVariable("ZENRELIA_INI", Path.Combine(dir2, "zenrelia.ini"));
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(dir2));
            // The export is added from dst/PumpX under the ID PMP2.
            Assert.True(SolutionData.Module.Add(Path.Combine(dst, "PumpX"), "PMP2", "PumpX"));
            Solution.Reset();
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(dir2));
            var added = Solution.Modules.List.Single();
            Assert.Equal("PumpX", added.ModuleName);
            Assert.Equal("PMP2", added.prefix);
            // The added module is the only one, under the export's name and the new prefix, and
            // its file keeps the export's comment.
            Assert.Contains("first cut", File.ReadAllText(added.FilePath));
        }

        [Fact]
        public void ModuleRenamedThenExportedReplacesOnlyItsEarlierExport()
        {
            OpenWithPump();
            _Form.Show();
            // Renamed first, so the module's folder is Pump Three.
            Assert.True(Solution.Modules.FindByID("PMP").Rename("Pump Three"));
            // the Modules tile's Export into a folder holding the module's earlier export and other files
            string dst = Path.Combine(_Root, "Export"), own = Path.Combine(dst, "Pump Three");
            Directory.CreateDirectory(own);
            File.WriteAllText(Path.Combine(own, "old.txt"), "");
            File.WriteAllText(Path.Combine(dst, "other.txt"), "");
            var errors = new System.Collections.Generic.List<string>();
            Assert.True(SolutionData.Module.Export("PMP", Path.Combine(_Dir, "Modules", "Device", "Pump Three"), false, dst, "Pump Three", "second cut", errors), string.Join("\n", errors));
            // The export replaces the module's own folder: the new module.xml has the new comment
            // and old.txt is gone, while other.txt beside it is kept.
            Assert.Contains("second cut", File.ReadAllText(Path.Combine(own, "module.xml")));
            Assert.False(File.Exists(Path.Combine(own, "old.txt")));
            Assert.True(File.Exists(Path.Combine(dst, "other.txt")));
        }

        [Fact]
        public void ExportDialogsLabCentralBoxShowsItsTickWhenClicked()
        {
            OpenWithPump();
            // the Modules tile's Export dialog, its LabCentral box clicked once
            using (var dlg = (Form)New("DlgExportModule"))
            {
                Call(dlg, "Init", Solution.Modules.FindByID("PMP"));
                dlg.Show();
                var box = (DevExpress.XtraEditors.CheckEdit)Field(dlg, "_iCentral");
                // The check edit's inner CheckBox, held in its private field "check".
                var inner = (CheckBox)Field(box, "check");
                int changed = 0;
                box.CheckedChanged += (s, e) => changed++;
                // One click on the inner box, raised through its protected OnClick.
                Call(inner, "OnClick", EventArgs.Empty);
                Application.DoEvents();
                // One click ticks the box once: the dialog's iCentral is true, CheckedChanged
                // fired exactly once and the inner box shows Checked.
                Assert.True((bool)dlg.GetType().GetProperty("iCentral").GetValue(dlg));
                Assert.Equal(1, changed);
                Assert.Equal(CheckState.Checked, inner.CheckState);
            }
        }

        [Fact]
        public void ReportButtonWritesThePdfBesideTheReport()
        {
            Open();
            Assert.True(File.Exists(ReportTemplate));
            // MainForm behind its licence check; the Report button starts the converter by its bare name,
            // which Mono looks for in the current folder (the build copies the stand-in beside the tests)
            var f = (MainForm)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(MainForm));
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(f, null);
            string cwd = Directory.GetCurrentDirectory();
            // The converter is started by its bare name and looked for in the current folder, so
            // the test runs from Bin and restores the old folder afterwards.
            Directory.SetCurrentDirectory(Bin);
            try { Call(f, "btnConfigReport_ItemClick", null, null); }
            // its last step opens the PDF in the document viewer, which Mono can't start
            catch (TargetInvocationException e) when (e.InnerException is System.ComponentModel.Win32Exception) { }
            finally { Directory.SetCurrentDirectory(cwd); f.Dispose(); }
            // the converter ends (its command line names this test's folder)
            Func<bool> running = () => Directory.GetDirectories("/proc").Any(d => { try { return File.ReadAllText(d + "/cmdline").Contains(_Dir); } catch (Exception) { return false; } });
            // Waits up to 600 rounds of 100 ms, 60 seconds in all.
            for (int i = 0; i < 600 && running(); i++) System.Threading.Thread.Sleep(100);
            Assert.False(running());
            // The output must begin with the PDF header "%PDF".
            Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(_Dir, "ConfigReport.pdf")));
        }

        /// <summary>
        /// MainForm as its constructor makes it behind the licence check, which refuses here:
        /// the fields it initialises and the form, then the steps after the check.
        /// </summary>
        MainForm NewMainForm()
        {
            // No field initialiser of MainForm runs for an uninitialised object, so the fields its
            // constructor would initialise are set by hand before anything reads them.
            var f = (MainForm)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(MainForm));
            Set(f, "_BreadcrumbRoot", "");
            Set(f, "_MRU", new System.Collections.Generic.List<MRUItem>());
            Set(f, "_ImagesMenuButtons", new ImageList());
            Set(f, "Recent", new RecentList());
            // Made from the field's own type with its parameterless constructor, so the test does
            // not name that type.
            Set(f, "_Editors", Activator.CreateInstance(typeof(MainForm).GetField("_Editors", BindingFlags.Instance | BindingFlags.NonPublic).FieldType));
            Set(f, "_EditorButtons", new System.Collections.Generic.List<DevExpress.XtraBars.Navigation.TileBarItem>());
            Set(f, "MyBlue", System.Drawing.Color.FromArgb(0, 115, 196));
            Set(f, "RootFont", new System.Drawing.Font("Segoe UI Semibold", 12, System.Drawing.FontStyle.Bold));
            Set(f, "_SecurityUserName", "");
            Set(f, "_DocumentName", "");
            Set(f, "_AppLink", "");
            // Image lookups ignore case, as OrdinalIgnoreCase makes "Save" and "save" the same
            // key.
            Set(f, "_Images", new System.Collections.Generic.Dictionary<string, System.Drawing.Image>(StringComparer.OrdinalIgnoreCase));
            // Form's constructor runs only once the fields are set.
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(f, null);
            // Kept in a field, so CloseMainForm removes the same delegate it added; the delegate
            // is bound to this form's private Solution_Opened.
            _MainFormOpened = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), f, "Solution_Opened");
            // SYSTEMDIR points at _Root while the form lives; CloseMainForm clears it.
            Environment.SetEnvironmentVariable("SYSTEMDIR", _Root);
            // The static current form is this one, so code that looks for the program's form finds
            // it; CloseMainForm clears it.
            MainForm.CurrentForm = f;
            Call(f, "InitializeComponent");
            // A BreadCrumb is made and added to the form in its field, after InitializeComponent.
            var crumb = new BreadCrumb();
            Set(f, "breadCrumbEdit1", crumb);
            f.Controls.Add(crumb);
            // The form hears Solution.Opened from here on, as SelectSupport needs to fill its
            // tiles.
            Solution.Opened += _MainFormOpened;
            // Each top button is made through the form's AddButton, named by its field, with a
            // mouse handler that does nothing.
            foreach (string b in new[] { "btnHomeBarButton", "btnOpen", "btnSave", "btnSaveAs", "btnExport", "btnRun", "btnFind", "btnBuild", "btnChannelHelper", "btnReport", "btnHelp", "btnExit", "btnLock" })
                Set(f, b, Call(f, "AddButton", new ButtonInfo { Text = b, mouseEventHandler = (s, e) => { } }));
            return f;
        }

        EventHandler _MainFormOpened;

        void CloseMainForm(MainForm f)
        {
            // Undoes NewMainForm's static changes in turn: the Opened handler, the current form
            // and SYSTEMDIR, then disposes the form; every test calls it in a finally block.
            Solution.Opened -= _MainFormOpened;
            MainForm.CurrentForm = null;
            Environment.SetEnvironmentVariable("SYSTEMDIR", null);
            f.Dispose();
        }

        /// <summary>The sample as a BcTS solution: its Batteries tile and its devices grouped by class.</summary>
        void MakeBcTS()
        {
            // Inserts "BcTS" after every "SystemType=" in the ini text, so the sample's value must
            // be empty for the result to read "SystemType=BcTS".
            string ini = Path.Combine(_Dir, "zenrelia.ini");
            File.WriteAllText(ini, File.ReadAllText(ini).Replace("SystemType=", "SystemType=BcTS"));
        }

        [Fact]
        public void BatteryTypesTileAddsANewTypeMadeFromTheInstallationsBaseFile()
        {
            MakeBcTS();
            Open();
            // A group tile over the battery types, made as the Types tile makes it.
            var view = Show(new ScheduleGroupView(Solution.BatteryTypes, new DevExpress.XtraBars.Navigation.TileBarItem { Text = "Types" }, 2));
            // The root group's node is focused, so Add puts the new type at the top.
            Descendants(view).OfType<DevExpress.XtraTreeList.TreeList>().Single().FocusedNode = (DevExpress.XtraTreeList.Nodes.TreeListNode)Field(Field(view, "_giSolution"), "Tag");
            ((DevExpress.XtraBars.BarItem)Field(view, "btnAdd")).PerformClick();
            // The sample has no battery type before Add, so Single is the new one.
            var added = Solution.BatteryTypes.List.Single();
            Assert.True(added.bBatteryType);
            Assert.True(Solution.Save());
            // The saved type holds the Capacity parameter of the installation's base file.
            Assert.Contains("Parameter.1= \"Capacity\"", File.ReadAllText(added.FilePath));
        }

        [Fact]
        public void DevicesTileAddsADeviceUnderTheFirstFreeInstanceName()
        {
            // the installation's device definitions beside the copy of the sample, as beside the sample
            Copy(Path.Combine(Solution.SystemDir, "Installation"), Path.Combine(_Root, "Installation"));
            MakeBcTS();
            var f = NewMainForm();
            try
            {
                // MainForm is the program's first form, through which Reopen reopens the solution after
                // the add: forms that other tests left open are closed first
                foreach (Form o in Application.OpenForms.Cast<Form>().ToList())
                    o.Close();
                f.Show();
                _Opened = true;
                Assert.True((bool)Call(f, "SelectSupport", _Dir, false));
                ((DevExpress.XtraBars.Navigation.TileBarItem)Call(f, "LookupEditorButton", "Chambers")).PerformItemClick();
                // Chamber1 is already taken before the Add.
                Assert.Contains(Solution.Devices.Devices, d => d.Name == "Chamber1");
                using (var ok = new Timer { Interval = 200, Enabled = true })
                {
                    // the Add Device dialog taken as it opens (the chamber, instance 0: "the first free one");
                    // an error box is closed, so that the checks below fail instead of waiting on it
                    ok.Tick += (s, e) =>
                    {
                        // Every 200 ms the Add Device dialog is accepted as it opens, and any
                        // other modal box is closed so the checks below fail instead of waiting on
                        // it.
                        foreach (Form o in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToList())
                            if (o is DlgAddDevice) ((IButtonControl)o.AcceptButton).PerformClick();
                            else o.Close();
                    };
                    ((DevExpress.XtraBars.BarItem)Field(Field(f, "_View"), "btnAdd")).PerformClick();
                }
                // With Chamber1 taken, the device is added as Chamber2 with DEVICE_ID 2 in the
                // solution's driver file, and the reopened solution lists it.
                Assert.Contains("Chamber2,DEVICE_ID,2,0", File.ReadAllText(Path.Combine(_Dir, "config.drv")));
                Assert.Contains(Solution.Devices.Devices, d => d.Name == "Chamber2");
            }
            finally { CloseMainForm(f); }
        }
    }
}
