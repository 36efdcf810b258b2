/*
 * Round-trips edits through the static Solution API on a fresh copy of the sample solution, which
 * every test opens in its constructor. A typical test edits items of a collection, calls
 * Solution.Save, reopens the folder while keeping the editing lock, and reads the values back.
 * Because Solution and the environment variables are process-wide, the class shares the serial
 * "solution" collection with RuleTests. Dispose releases the lock and deletes the copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Console.Shared;
using SolutionData;
using Xunit;

namespace SolutionData.Tests
{
    /// <summary>The sample solution (samples/solution), opened from a fresh copy, as SolutionBuilder opens it behind its licence check.</summary>
    [Collection("solution")]
    public class SolutionTests : IDisposable
    {
        /// <summary>
        /// The root is unique per test instance, so each test gets its own copy of the sample.
        /// </summary>
        readonly string _Root = Path.Combine(Path.GetTempPath(), "solutiondata-tests-" + Guid.NewGuid().ToString("N"));
        readonly string _Dir;

        public SolutionTests()
        {
            _Dir = Path.Combine(_Root, "Sample");
            Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "solution"), _Dir);
            Environment.SetEnvironmentVariable("ZENRELIA_INI", Path.Combine(_Dir, "zenrelia.ini"));
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(_Root, "rdb"));
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(_Dir, "DB", "Channels.fil"));   // the channels the database serves
            AppInfo.DesignMode = true;   // as SolutionBuilder's MainForm sets it: Open connects to the channel database
            // Opening here takes the editing lock for the whole test, so every reopen below passes
            // true to keep it.
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
        }

        public void Dispose()
        {
            // Only this test's solution is reset, which also ends a viewer started by StartiView.
            if (Solution.Dir == _Dir) Solution.Reset();   // drops the editing lock
            Environment.SetEnvironmentVariable("ZENRELIA_INI", null);
            Environment.SetEnvironmentVariable("RDB_DIR", null);
            Environment.SetEnvironmentVariable("RDB_CHANNELS", null);
            try { Directory.Delete(_Root, true); } catch (IOException) { }
        }

        /// <summary>
        /// Copies a folder tree recursively. File.Copy without overwrite throws if a target file
        /// already exists, so the target tree must be new.
        /// </summary>
        internal static void Copy(string From, string To)
        {
            Directory.CreateDirectory(To);
            foreach (string f in Directory.GetFiles(From)) File.Copy(f, Path.Combine(To, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(From)) Copy(d, Path.Combine(To, Path.GetFileName(d)));
        }

        /// <summary>
        /// Single throws when the name matches no item or more than one, so a test fails early on a
        /// missing or duplicated sample item.
        /// </summary>
        static T Item<T>(SolutionFileCollection<T> c, string Name) where T : SolutionFile, new()
        {
            return c.List.Single(x => x.Name == Name);
        }

        [Fact]
        public void ChangesInEachCollectionAreSavedAndReadBack()
        {
            var db = Item(Solution.DBFiles, "Channels");
            Assert.True(db.ModifyChan("Voltage", DBFile.DESCRIPTION, "Battery voltage"));
            var sc = Item(Solution.Schedules, "Charge");
            // Schedules and picklists must be loaded before their pages or rows can be edited, and
            // IsDirty is set by hand so that Save writes them.
            Assert.True(sc.Load(null));
            sc.aryPages[0].gridData.Rows[1][2] = "Charge slowly";
            sc.IsDirty = true;
            var layout = Item(Solution.Layouts, "Main");
            layout.Xml["DisplayName"].InnerText = "Overview";
            layout.IsDirty = true;
            var proc = Item(Solution.VCLScripts, "Startup");
            proc.Text = proc.Text + "Voltage = 3.6;\r\n";
            proc.Collection.UndoManager.Add(new UndoItemNull(false, proc, null, null));   // an edit leaves an undo step for the script
            var pkl = Item(Solution.Picklists, "Modes");
            Assert.True(pkl.Load(null));
            pkl.Rows[0].Label = "FastCharge";
            pkl.IsDirty = true;
            Assert.True(Solution.IsDirty);

            Assert.True(Solution.Save());
            // Reopening rereads every collection from disk, so the checks below see the saved
            // files rather than the edited objects in memory.
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir, "", true));

            db = Item(Solution.DBFiles, "Channels");
            Assert.Contains("Description=Battery voltage", File.ReadAllText(db.FilePath));
            sc = Item(Solution.Schedules, "Charge");
            Assert.True(sc.Load(null));
            Assert.Equal("Charge slowly", sc.aryPages[0].gridData.Rows[1][2]);
            Assert.Equal("Overview", Item(Solution.Layouts, "Main").Xml["DisplayName"].InnerText);
            Assert.Contains("Voltage = 3.6;", Item(Solution.VCLScripts, "Startup").Text);
            pkl = Item(Solution.Picklists, "Modes");
            Assert.True(pkl.Load(null));
            Assert.Equal("FastCharge", pkl.Rows[0].Label);
            // The label changed while the row's value "1" is kept, showing that Save rewrites only
            // what was edited.
            Assert.Equal("1", pkl.Rows[0].Value);
        }

        [Fact]
        public void ANewLogOrderListSavedIsUnmarkedAndReadBackWithItsRows()
        {
            // the list goes to the folder its setting names by default ($SUPPORTDIR\DATA), which the sample spells "Data"
            var list = (LogOrderList)Solution.LogOrderLists.AddNew("", null);
            list.Rows.AddNew().ChannelName = "Voltage";
            Assert.True(Solution.Save());
            // A successful Save leaves nothing marked for saving, including the new list.
            Assert.False(Solution.IsDirty);

            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir, "", true));
            Assert.Equal("Voltage", Item(Solution.LogOrderLists, list.Name).Rows.Single().ChannelName);
        }

        [Fact]
        public void FindFindsAChannelInSchedulesAndReplaceRenamesIt()
        {
            var p = new FindParams();
            p.AddSearchText("Voltage");
            var found = new List<FindItem>();
            // Without ReplaceText, Find only collects matches. The schedule and the Startup
            // procedure both use the channel.
            Solution.Find(p, found);
            Assert.Contains(found, f => f.Item is Schedule && f.Item.Name == "Charge");
            Assert.Contains(found, f => f.Item is Script && f.Item.Name == "Startup");

            // renaming the channel: every use is replaced, the items are marked for saving, the DB file renames it
            p.ReplaceText = "PackVoltage";
            // With ReplaceText set, the same call renames every match.
            Solution.Find(p, new List<FindItem>());
            var sc = Item(Solution.Schedules, "Charge");
            Assert.Equal("PackVoltage", sc.aryPages[0].gridData.Rows[1][3]);
            // The cell holding a different channel is left unchanged.
            Assert.Equal("CellTemp", sc.aryPages[0].gridData.Rows[2][3]);
            Assert.True(sc.IsDirty);
            Assert.Contains("PackVoltage = 0;", Item(Solution.VCLScripts, "Startup").Text);
            var db = Item(Solution.DBFiles, "Channels");
            Assert.True(db.HasChannel("PackVoltage"));
            Assert.False(db.HasChannel("Voltage"));
        }

        [Fact]
        public void CircuitsWhoseValuesHoldMarkupCharactersAreReadBack()
        {
            // Both folders are created in the copy before saving the circuits.
            Directory.CreateDirectory(Path.Combine(_Dir, "VXI"));
            Directory.CreateDirectory(Path.Combine(_Dir, "Calculations", "Dynamic"));
            // The values carry &, < and >, which must survive the save as the Test and BatteryID
            // fields, the sixth and seventh arguments.
            Solution.Circuits.Rows.Add(new CircuitRow(Solution.Circuits, "", "1", "Cct1", "", "", "Charge & rest", "<B1>", "", "", ""));
            Solution.Circuits.IsDirty = true;
            Assert.True(Solution.Save());

            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir, "", true));
            var row = Solution.Circuits.Rows.Single();
            Assert.Equal("Charge & rest", row.Test);
            Assert.Equal("<B1>", row.BatteryID);
        }

        [Fact]
        public void AToolbarSavedOverAPanelFileThatCannotBeReadLeavesTheFile()
        {
            // Reading Items first makes sure the toolbars are loaded before a new one is added.
            Assert.NotNull(Solution.Toolbars.Items);
            // a new toolbar of the panel type the picker gives
            ((Toolbar)Solution.Toolbars.AddNew("", "Layout")).PanelType = "Console.Panels.TilePanel";
            // the file, cut short, can't be read back
            string xml = File.ReadAllText(Solution.AutomationPanelXML).Replace("</Console>", "");
            // With the closing tag removed, the panel file can no longer be read, so the save must
            // fail.
            File.WriteAllText(Solution.AutomationPanelXML, xml);
            Assert.False(Solution.Save());
            // The failed save leaves the damaged file exactly as written, not replaced by a
            // partial one.
            Assert.Equal(xml, File.ReadAllText(Solution.AutomationPanelXML));
        }

        [Fact]
        public void ALayoutOfTheExternalFolderRemovedAndSavedIsDeletedThereNotInTheSolution()
        {
            // zenrelia.ini's ExternalFolder holds a Main.layout, which the solution's Main.layout gives way to
            string own = Path.Combine(_Dir, "Layouts", "Main.layout");
            string external = Path.Combine(_Root, "External", "Layouts", "Main.layout");
            Directory.CreateDirectory(Path.GetDirectoryName(external));
            File.Copy(own, external);
            // INI.Write updates the ini named by ZENRELIA_INI, and the reopen makes Solution pick
            // up the new setting.
            INI.Write("", "ExternalFolder", Path.Combine(_Root, "External"));
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir, "", true));
            var layout = Item(Solution.Layouts, "Main");
            Assert.True(layout.IsExternal);

            // Removing the external layout and saving deletes the external copy, while the
            // solution's own Main.layout is kept.
            Solution.Layouts.Remove(layout);
            Assert.True(Solution.Save());
            Assert.False(File.Exists(external), "the external file was kept");
            Assert.True(File.Exists(own), "the solution's own file was deleted");
        }

        [Fact]
        public void AProcedureSavedUnopenedKeepsItsText()
        {
            var proc = Item(Solution.VCLScripts, "Startup");
            // Save is called without a prior Load, and the file must still hold the procedure's
            // original text rather than an empty one.
            Assert.True(proc.Save(null));
            Assert.Contains("Voltage = 0;", File.ReadAllText(proc.FilePath));
        }

        [Fact]
        public void ASetValueLineWithExtraBlanksKeepsItsRowWhenSaved()
        {
            string path = Path.Combine(_Dir, "DigitalOutConds", "Pulse.dco");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The line has a double blank between SET and the channel. After Load and Save it is
            // rewritten with single blanks and the row kept.
            File.WriteAllText(path, "$PROCEDURE Pulse level=0\r\n  +1.50 SET  Voltage 3.6\r\n$END-PROCEDURE\r\n");
            var table = Item(Solution.SetValueTables, "Pulse");
            Assert.True(table.Load(null));
            Assert.True(table.Save(null));
            Assert.Contains("+1.50 SET Voltage 3.6", File.ReadAllText(path));
        }

        [Fact]
        public void ModulePrefixCheckTakesOrdinaryPrefixesAndRefusesOthers()
        {
            // as Duplicate module, the Modules tile's Add and Change Prefix check the new prefix
            Assert.True(Module.ValidatePrefix("PMPA", null));
            Assert.True(Module.ValidatePrefix("pmp_1", string.Empty));
            Assert.True(Module.ValidatePrefix("PMPB", "PMPA"));
            Assert.False(Module.ValidatePrefix("PMP-A", null));
        }

        [Fact]
        public void WebReportPreviewWritesTheReportFilledFromTheDataFile()
        {
            // as the report editor's Preview: the report loaded, the viewer (iView.exe beside the program) started, the report
            // previewed from the sample's data log; the viewer is ended (and waited for) by Solution.Reset
            var report = Item(Solution.WebReports, "Summary");
            Assert.True(report.Load(null));
            string output = Path.Combine(_Root, "Summary.html");
            // The viewer must be running before Preview, and Dispose's Reset ends it.
            Solution.StartiView();
            // The report is filled from the sample's data file and written as HTML to the temp
            // root, which Dispose deletes.
            Assert.Equal(WebReport.PreviewResult.OK, report.Preview(Path.Combine(_Dir, "Data", "Snapshot.dat"), output, null));
            string html = File.ReadAllText(output);
            Assert.Contains("<h1>Summary</h1>", html);
            Assert.Contains("<tr><td>Voltage</td><td>3.71</td></tr>", html);
        }
    }
}
