/*
 * Checks the rules that the static Solution API keeps around one copied sample solution: the
 * editing lock, Save As, what the licence allows, and the upgrade merge. Unlike SolutionTests, the
 * constructor only prepares the copy and the environment, so each test calls Solution.Open itself
 * and can observe the first open. The process-wide environment variables and the static Solution
 * state are shared with SolutionTests through the "solution" collection, which xUnit never runs in
 * parallel. Dispose undoes the setup so the next test starts unlocked.
 */
using System;
using System.IO;
using System.Linq;
using Console.Shared;
using SolutionData;
using Xunit;

namespace SolutionData.Tests
{
    /// <summary>Rules the solution jobs rest on: the editing lock, Save As, and what the licence gates.</summary>
    [Collection("solution")]
    public class RuleTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID folder per test instance keeps runs from sharing or colliding with leftover
        /// copies.
        /// </summary>
        readonly string _Root = Path.Combine(Path.GetTempPath(), "solutiondata-rules-" + Guid.NewGuid().ToString("N"));
        readonly string _Dir;

        public RuleTests()
        {
            _Dir = Path.Combine(_Root, "Sample");
            // The sample is deployed beside the test binaries. SolutionTests.Copy refuses to
            // overwrite, which is why the target must be new.
            SolutionTests.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "solution"), _Dir);
            // These variables are process-wide, so they must be cleared in Dispose before another
            // test sets its own.
            Environment.SetEnvironmentVariable("ZENRELIA_INI", Path.Combine(_Dir, "zenrelia.ini"));
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(_Root, "rdb"));
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(_Dir, "DB", "Channels.fil"));
            AppInfo.DesignMode = true;
        }

        public void Dispose()
        {
            // Reset only when the open solution is this test's copy, so that another test's
            // solution is never closed.
            if (Solution.Dir == _Dir) Solution.Reset();   // drops the editing lock
            Environment.SetEnvironmentVariable("ZENRELIA_INI", null);
            Environment.SetEnvironmentVariable("RDB_DIR", null);
            Environment.SetEnvironmentVariable("RDB_CHANNELS", null);
            // A file still held open must not fail the test run, so only the cleanup is given up.
            try { Directory.Delete(_Root, true); } catch (IOException) { }
        }

        [Fact]
        public void ASolutionBeingEditedIsNeitherOpenedTwiceNorOverwrittenBySaveAs()
        {
            // The first Open takes the editing lock. A second plain Open of the same folder is
            // then refused.
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            Assert.Equal(Solution.OpenResult.AlreadyOpen, Solution.Open(_Dir));
            // Save As onto the folder being edited is refused, and the check below shows the
            // solution's files are left in place.
            Assert.Equal(Solution.SaveAsResult.Editing, Solution.SaveAs(_Dir));
            Assert.True(File.Exists(Path.Combine(_Dir, "Schedules", "Charge.sc2")));
        }

        [Fact]
        public void ReopeningTheSolutionKeepsItsEditingLock()
        {
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            // Passing true reopens without tripping the lock, and the plain Open after it shows
            // the lock is still held.
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir, "", true));   // as a device's Add reopens it
            Assert.Equal(Solution.OpenResult.AlreadyOpen, Solution.Open(_Dir));
        }

        [Fact]
        public void SaveAsCopiesTheSolutionWithItsUnsavedChangesAndKeepsTheOpenSolution()
        {
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            var sc = Solution.Schedules.List.Single(x => x.Name == "Charge");
            Assert.True(sc.Load(null));
            sc.aryPages[0].gridData.Rows[2][2] = "Rest";
            sc.IsDirty = true;
            string copy = Path.Combine(_Root, "Copy");
            Assert.Equal(Solution.SaveAsResult.OK, Solution.SaveAs(copy));
            // Every file of the original, outside its logs folder, must exist at the same relative
            // path in the copy. Substring drops the root and its separator.
            foreach (string f in Directory.GetFiles(_Dir, "*", SearchOption.AllDirectories).Where(f => !f.Contains("/logs/")))
                Assert.True(File.Exists(Path.Combine(copy, f.Substring(_Dir.Length + 1))), f);
            // The copy carries the edit that was never saved, while the original file and the open
            // solution stay as they were.
            Assert.Contains("\tRest\t", File.ReadAllText(Path.Combine(copy, "Schedules", "Charge.sc2")));
            Assert.DoesNotContain("\tRest\t", File.ReadAllText(Path.Combine(_Dir, "Schedules", "Charge.sc2")));
            Assert.Equal(_Dir, Solution.Dir);
        }

        [Fact]
        public void WithoutTheLicenceSystemProceduresAreReadOnlyAnd1kHzIsNotOffered()
        {
            // The ini asks for 1 kHz support, but without the licence the 1000Hz rate is still
            // withheld even though Support1KHz reads true.
            File.AppendAllText(Path.Combine(_Dir, "zenrelia.ini"), "Support1KHz=TRUE\r\n");
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            Assert.False(SolutionBuilderLock.AllowDevelopmentFeatures);
            // Without the licence, Shutdown is read-only while Startup stays editable.
            Assert.True(Solution.VCLScripts.List.Single(x => x.Name == "Shutdown").ReadOnly);
            Assert.False(Solution.VCLScripts.List.Single(x => x.Name == "Startup").ReadOnly);
            Assert.True(Solution.Support1KHz);
            Assert.False(BaseCalculationCollection.RateInfo.Rates.ContainsKey("1000Hz"));
            Assert.True(BaseCalculationCollection.RateInfo.Rates.ContainsKey("100Hz"));
        }
    
        [Fact]
        public void UpgradeMergeTakesTheirChangesAndMergesFilesBothChanged()
        {
            string mine = Path.Combine(_Root, "Mine"), theirs = Path.Combine(_Root, "Theirs");
            SolutionTests.Copy(_Dir, mine);
            SolutionTests.Copy(_Dir, theirs);
            File.AppendAllText(Path.Combine(theirs, "Schedules", "Charge.sc2"), "\r\n");
            File.AppendAllText(Path.Combine(theirs, "Test", "User", "Startup.tsc"), "Current = 1;\r\n");
            File.AppendAllText(Path.Combine(mine, "Test", "User", "Startup.tsc"), "Current = 2;\r\n");
            File.AppendAllText(Path.Combine(mine, "DB", "Channels.fil"), "Power, Virtual Output\r\n");
            File.WriteAllText(Path.Combine(theirs, "Layouts", "Second.layout"), "<Layout />");
            // Theirs changes Charge, both change Startup, theirs adds a layout and deletes a
            // picklist, and mine alone changes Channels.fil.
            File.Delete(Path.Combine(theirs, "Picklist", "Modes.pkl"));

            var m = new ThreeWayMerge();
            m._Base.Source = _Dir;
            m._Mine.Source = mine;
            m._Theirs.Source = theirs;
            Assert.Equal(ThreeWayMerge.OpenError.OK, m.Open());
            var actions = m.Actions.ToDictionary(a => a.FilePath.Replace('\\', '/'), a => a.ActionType);
            // Only three actions are expected: the change made only on mine and the deletion of
            // Modes.pkl in theirs produce none.
            Assert.Equal(3, actions.Count);
            Assert.Equal(ThreeWayMerge.ActionEnum.Replacing, actions["Schedules/Charge.sc2"]);
            Assert.Equal(ThreeWayMerge.ActionEnum.Merging, actions["Test/User/Startup.tsc"]);
            Assert.Equal(ThreeWayMerge.ActionEnum.Adding, actions["Layouts/Second.layout"]);

            // The same merge object is opened again with a theirs folder that doesn't exist, and
            // reports InvalidTheirs.
            m._Theirs.Source = Path.Combine(_Root, "Missing");
            Assert.Equal(ThreeWayMerge.OpenError.InvalidTheirs, m.Open());
        }
    }
}
