/*
 * Tests channel mapping of model items end to end against a temporary copy of the sample solution.
 * Each test builds a SampleSolution, loads the ADXPRTSComm1 core and edits SettingInfo entries. It
 * saves them with WriteSettingInfo, then loads the core again and checks the files on disk or the
 * RDB. SampleSolution changes process-wide state (ImportedAPI.SUPPORTDIR, environment variables,
 * the RDB connection), so every test runs in the one non-parallel collection and disposes the
 * fixture to disconnect and delete its copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Model.Tests
{
    /// <summary>
    /// A copy of the sample solution (Model/sample) as $SUPPORTDIR, its channels in a fresh RDB stand-in.
    /// </summary>
    public class SampleSolution : IDisposable
    {
        /// <summary>
        /// A new GUID in "N" form (32 hex digits) gives every fixture its own folder, so tests
        /// never see each other's saved settings.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "model-tests-" + Guid.NewGuid().ToString("N"));
        public string ConfigDrv => Path.Combine(Dir, "config.drv");

        public SampleSolution()
        {
            // Resolved two levels above the test binary's base directory, so this depends on where
            // the build puts its output.
            string sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../Model/sample"));
            foreach (string f in Directory.GetFiles(Path.Combine(sample, "Solution"), "*", SearchOption.AllDirectories))
            {
                // Strips the sample prefix plus "/Solution/", so
                // sample/Solution/DB/Alias/M1AliasDef.als lands at Dir/DB/Alias/M1AliasDef.als.
                string to = Path.Combine(Dir, f.Substring(sample.Length + "/Solution/".Length));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            // All of these are set before RDBConnectEx. The RDB files go under Dir/rdb and are
            // deleted with the copy, while the channel list path points at the original sample.
            ImportedAPI.SUPPORTDIR = Dir;
            Environment.SetEnvironmentVariable("SUPPORTDIR", Dir);
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(Dir, "rdb"));
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(sample, "rdb_channels.txt"));
            Console.Shared.RDB.RDBConnectEx("local");
        }

        /// <summary>
        /// Reads the configuration afresh on every call, so a second call sees what
        /// WriteSettingInfo saved. The indexer throws if the core name is absent.
        /// </summary>
        public Core LoadCore() => MappingDialogHelper.GetAllCores(MappingDialogHelper.GetLocalConfigFile())["ADXPRTSComm1"];

        /// <summary>
        /// Disconnects first, then deletes the whole copy recursively, Dir/rdb included.
        /// </summary>
        public void Dispose()
        {
            Console.Shared.RDB.RDBDisconnect();
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// Parallelization is disabled because the fixture mutates static and environment state that
    /// concurrent tests would overwrite.
    /// </summary>
    [CollectionDefinition("solution", DisableParallelization = true)]
    public class SolutionCollection { }

    [Collection("solution")]
    public class MappingTests
    {
        /// <summary>
        /// Matches by SigLabel or by a name ending in "/label". Single throws on zero or several
        /// matches, so each label used must be unique in the core.
        /// </summary>
        private static SettingInfo Item(Core core, string label) =>
            core.AllSigParamSettingInfoList.Values.Single(s => s.SigLabel == label || s.Name.EndsWith("/" + label));

        [Fact]
        public void MappingMadeIsSavedAndReadBack()
        {
            using (var sol = new SampleSolution())
            {
                Core core = sol.LoadCore();
                // The changes ride on a separate SettingInfo built from the loaded entry and reach
                // the core only through UpdateSettingInfoList.
                SettingInfo speed = new SettingInfo(Item(core, "Speed")) { ChannelName = "EngSpeed", CustomerName = "EngineSpeed", TimeHistory = true };
                Assert.True(core.UpdateSettingInfoList(new[] { speed }));
                // This test expects a false result from WriteSettingInfo after the update.
                Assert.False(core.WriteSettingInfo());

                // A second load reads the saved files, proving the mapping round-trips.
                Core read = sol.LoadCore();
                SettingInfo mapped = read.SettingInfoList[speed.Name];
                Assert.Equal("EngSpeed", mapped.ChannelName);
                Assert.True(mapped.TimeHistory);
                Assert.Equal(Map.MapStatusEnum.Connected, read.AllSigParamSettingInfoList[speed.Name].MapStatus);
                // the dialog's grids and property grid show these names
                Assert.Equal("Connected Signal None", read.AllSigParamSettingInfoList[speed.Name].MapStatus + " " + mapped.Type + " " + Item(read, "Torque").MapStatus);
            }
        }

        [Fact]
        public void AliasAndCustomerNameAreShownAndKeptByTheNextSession()
        {
            using (var sol = new SampleSolution())
            {
                // the dialog's OK (explicit mode) on an item given a channel, a customer name and an alias
                Core core = sol.LoadCore();
                // Unlike the first test, the loaded entry is edited in place and the whole list is
                // passed on, as the dialog's OK does.
                SettingInfo speed = Item(core, "Speed");
                speed.ChannelName = "EngSpeed";
                speed.CustomerName = "EngineSpeed";
                speed.Alias = "Spd";
                core.UpdateCustomerName();
                core.UpdateAlias();
                core.UpdateSettingInfoList(core.AllSigParamSettingInfoList.Values.ToArray());
                core.WriteSettingInfo();

                Core next = sol.LoadCore();
                SettingInfo shown = next.AllSigParamSettingInfoList[speed.Name];
                Assert.Equal("EngineSpeed Spd", shown.CustomerName + " " + shown.Alias);
                // The next session regenerates the customer and alias files. Each expected line is
                // the channel, an empty column, then the name, all tab-separated.
                next.UpdateCustomerName();
                next.UpdateAlias();
                Assert.Contains("EngSpeed\t\tEngineSpeed\t", File.ReadAllText(Path.Combine(sol.Dir, "DB/Customer/M1.aka")));
                Assert.Contains("EngSpeed\t\tSpd\t", File.ReadAllText(Path.Combine(sol.Dir, "DB/Alias/M1AliasDef.als")));
            }
        }

        [Fact]
        public void UnmappedItemLeavesTheFileAndLostChannelsAndItemsAreMarked()
        {
            using (var sol = new SampleSolution())
            {
                Core core = sol.LoadCore();
                // The channel is absent from the RDB channel list, so the reloaded item is
                // expected to show RDBErr.
                SettingInfo torque = new SettingInfo(Item(core, "Torque")) { ChannelName = "NoSuchChannel" };
                SettingInfo gain = new SettingInfo(Item(core, "Gain")) { ChannelName = "adxM1_1" };
                core.UpdateSettingInfoList(new[] { torque, gain });
                core.WriteSettingInfo();
                // the model loses "Gain": its mapping stays in the file and shows as a model error
                string settingFile = Path.Combine(sol.Dir, "AD-XPRTS", "M1Model", "Model.setting");
                // Appending "Old" to Gain's name in Model.setting leaves a saved mapping that
                // matches no model item.
                File.WriteAllText(settingFile, File.ReadAllText(settingFile).Replace(gain.Name, gain.Name + "Old"));

                Core read = sol.LoadCore();
                Assert.Equal(Map.MapStatusEnum.RDBErr, read.AllSigParamSettingInfoList[torque.Name].MapStatus);
                // Exactly one entry is expected: the renamed Gain key.
                Dictionary<string, SettingInfo> lost = Core.GetModelErrorList(read);
                Assert.Equal(gain.Name + "Old", Assert.Single(lost).Key);

                // back at its defaults (no channel), an item is dropped from the setting file
                SettingInfo unmapped = new SettingInfo(read.AllSigParamSettingInfoList[torque.Name]) { ChannelName = "" };
                // An empty ChannelName puts the item back at its defaults, which is what removes
                // it from the file after the write.
                Assert.True(read.UpdateSettingInfoList(new[] { unmapped }));
                read.WriteSettingInfo();
                Assert.False(sol.LoadCore().SettingInfoList.ContainsKey(torque.Name));
            }
        }

        [Fact]
        public void AddPanelXmlNamesTheMappedChannels()
        {
            using (var sol = new SampleSolution())
            {
                Core core = sol.LoadCore();
                var items = new List<SettingInfo>
                {
                    new SettingInfo(Item(core, "Speed")) { ChannelName = "EngSpeed" },
                    new SettingInfo(Item(core, "Torque")) { ChannelName = "EngTorque" },
                };
                // Parse throws if the generated layout is not well-formed XML.
                XElement layout = XElement.Parse(AddPanelXmlGenerator.GenerateFromSettingInfos(items));
                Assert.NotEmpty(layout.Element("Panels").Elements());
                Assert.Contains("EngTorque", layout.ToString());
            }
        }

        [Fact]
        public void ModelInfoWithAnEmptyVersionLoads()
        {
            using (var sol = new SampleSolution())
            {
                string info = Path.Combine(sol.Dir, "AD-XPRTS", "M1Model", "engine.info");
                // Blanks the quoted Version value in engine.info before the core is loaded.
                File.WriteAllText(info, File.ReadAllText(info).Replace("Version\t\t\"1.0\"", "Version\t\t\"\""));
                Assert.Equal("Model/Speed/o0", Item(sol.LoadCore(), "Speed").Name);
            }
        }

        [Fact]
        public void AutoAddChannelIsActivatedReadOnly()
        {
            using (var sol = new SampleSolution())
            {
                // After enabling, the channel must be found in "Read Only" mode and read as 1.
                AutoAddChParser.EnableAutoAddCh("adxM1_2", true);
                // Starting handle and value at -1 makes an untouched result fail the asserts.
                short type = 0; int handle = -1; double value = -1;
                Assert.True(Console.Shared.RDB.RDBGetHandle("adxM1_2", "Read Only", ref type, ref handle) > -1);
                Console.Shared.RDB.RDBReadDouble(handle, ref value);
                Assert.Equal(1, value);
            }
        }
    }
}
