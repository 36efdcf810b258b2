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
        readonly string _Root = Path.Combine(Path.GetTempPath(), "solutiondata-rules-" + Guid.NewGuid().ToString("N"));
        readonly string _Dir;

        public RuleTests()
        {
            _Dir = Path.Combine(_Root, "Sample");
            SolutionTests.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "solution"), _Dir);
            Environment.SetEnvironmentVariable("ZENRELIA_INI", Path.Combine(_Dir, "zenrelia.ini"));
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(_Root, "rdb"));
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(_Dir, "DB", "Channels.fil"));
            AppInfo.DesignMode = true;
        }

        public void Dispose()
        {
            Solution.Reset();
            Environment.SetEnvironmentVariable("ZENRELIA_INI", null);
            Environment.SetEnvironmentVariable("RDB_DIR", null);
            Environment.SetEnvironmentVariable("RDB_CHANNELS", null);
            try { Directory.Delete(_Root, true); } catch (IOException) { }
        }

        [Fact]
        public void ASolutionBeingEditedIsNeitherOpenedTwiceNorOverwrittenBySaveAs()
        {
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            Assert.Equal(Solution.OpenResult.AlreadyOpen, Solution.Open(_Dir));
            Assert.Equal(Solution.SaveAsResult.Editing, Solution.SaveAs(_Dir));
            Assert.True(File.Exists(Path.Combine(_Dir, "Schedules", "Charge.sc2")));
        }

        [Fact]
        public void SaveAsWritesUnsavedChangesToTheCopyAndKeepsTheOpenSolution()
        {
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            var sc = Solution.Schedules.List.Single(x => x.Name == "Charge");
            Assert.True(sc.Load(null));
            sc.aryPages[0].gridData.Rows[2][2] = "Rest";
            sc.IsDirty = true;
            string copy = Path.Combine(_Root, "Copy");
            Assert.Equal(Solution.SaveAsResult.OK, Solution.SaveAs(copy));
            Assert.Contains("\tRest\t", File.ReadAllText(Path.Combine(copy, "Schedules", "Charge.sc2")));
            Assert.DoesNotContain("\tRest\t", File.ReadAllText(Path.Combine(_Dir, "Schedules", "Charge.sc2")));
            Assert.Equal(_Dir, Solution.Dir);
        }

        [Fact]
        public void WithoutTheLicenceSystemProceduresAreReadOnlyAnd1kHzIsNotOffered()
        {
            File.AppendAllText(Path.Combine(_Dir, "zenrelia.ini"), "Support1KHz=TRUE\r\n");
            Assert.Equal(Solution.OpenResult.OK, Solution.Open(_Dir));
            Assert.False(SolutionBuilderLock.AllowDevelopmentFeatures);
            Assert.True(Solution.VCLScripts.List.Single(x => x.Name == "Shutdown").ReadOnly);
            Assert.False(Solution.VCLScripts.List.Single(x => x.Name == "Startup").ReadOnly);
            Assert.True(Solution.Support1KHz);
            Assert.False(BaseCalculationCollection.RateInfo.Rates.ContainsKey("1000Hz"));
            Assert.True(BaseCalculationCollection.RateInfo.Rates.ContainsKey("100Hz"));
        }
    }
}
