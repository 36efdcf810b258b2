/*
 * Tests the framework's configuration handling and startup. WriteMapping and WriteConfig produce a
 * minimal mapping and a configuration that names one port and that mapping. NewFramework builds
 * the framework through its non-public constructor by reflection. The tests cover relative path
 * storage and absolute loading, the error code for a missing file, loading shipped configurator
 * files, and Init failing for an unknown product.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using ASAM.XIL.Implementation.Framework.Error;
using ASAM.XIL.Implementation.Testbench.Common.ValueContainer;
using ASAM.XIL.Implementation.XILSupportLibrary.FullMappingAccess;
using ASAM.XIL.Implementation.XILSupportLibrary.Reader;
using ASAM.XIL.Implementation.XILSupportLibrary.Resolver;
using ASAM.XIL.Interfaces.Framework;
using ASAM.XIL.Interfaces.Framework.Configuration;
using ASAM.XIL.Interfaces.Framework.MappingInfoAPI.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using IxbeMex.Configuration;
using Xunit;

namespace Xil.Tests
{
    public class FrameworkTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives every test instance its own folder, which the constructor
        /// creates and Dispose deletes recursively.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "xiltests-" + Guid.NewGuid().ToString("N"));

        public FrameworkTests() { Directory.CreateDirectory(m_dir); }
        public void Dispose() { Directory.Delete(m_dir, true); }

        /// <summary>A mapping as the configurator writes it: one label "Speed" mapped to "Model/speed" on port "MAPort1".</summary>
        internal static string WriteMapping(string dir)
        {
            // Maps framework label Speed to testbench label Model/speed on port MAPort1, both as
            // double. Lists with no entries are set to empty arrays rather than left null.
            var mapping = new Mapping
            {
                MappingTable = new[] { new MappingMappingTable { LabelMappingList = new[] { new MappingMappingTableLabelMapping {
                    FrameworkLabelReference = new MappingMappingTableLabelMappingFrameworkLabelReference { LabelId = "Speed" },
                    TestbenchLabelReference = new MappingMappingTableLabelMappingTestbenchLabelReference { PortId = "MAPort1", LabelId = "Model/speed" } } } } },
                FrameworkLabelList = new[] { new MappingFrameworkLabelList { FrameworkLabel = new[] { new MappingFrameworkLabelListFrameworkLabel { Id = "Speed", Type = FrameworkVarType.Double, Metadata = new FrameworkMetadata() } } } },
                TestbenchLabelList = new[] { new MappingTestbenchLabelList { PortId = "MAPort1", TestbenchLabel = new[] { new MappingTestbenchLabelListTestbenchLabel {
                    Id = "Model/speed", Item = new MappingTestbenchLabelListTestbenchLabelTestbenchSimpleType { Type = TestbenchValueType.DOUBLE } } } } },
                UnitList = new[] { new MappingUnitList { PhysicalDimension = new[] { new MappingUnitListPhysicalDimension() }, Unit = new MappingUnitListUnit[0] } },
                ConversionTableList = new MappingConversionTableList[0],
                ComputationTableList = new MappingComputationTableList[0],
            };
            string path = Path.Combine(dir, "FrameworkMapping.xml");
            // The using block closes the writer, so the file is complete before its path is
            // returned.
            using (var w = new StreamWriter(path))
                new XmlSerializer(typeof(Mapping)).Serialize(w, mapping);
            return path;
        }

        private string WriteConfig(string mappingPath)
        {
            var config = new FrameworkConfiguration();
            // The port configuration path is absolute, inside m_dir.
            config.PortDefs.Add(new MAPortDefinition { PortInstanceName = "MAPort1", VendorName = "NordaTec", ProductName = "NordaTec.ASAM.XIL.Server", ProductVersion = "1.0", PortConfigurationFile = Path.Combine(m_dir, "MAPortConfig.xml") });
            config.MappingFileNames.Add(new MappingFile { Name = "Mapping", Path = mappingPath });
            string path = Path.Combine(m_dir, "FrameworkConfiguration.xml");
            // Saving stores paths relative to the configuration file's folder, which the next test
            // checks with <Path>FrameworkMapping.xml</Path>.
            FrameworkConfiguration.SaveFrameworkConfiguration(path, config);
            return path;
        }

        private static IFramework NewFramework() =>
            (IFramework)Activator.CreateInstance(typeof(FrameworkConfiguration).Assembly.GetType("IxbeMex.Framework"), true);

        [Fact]
        public void ConfigurationSavedRelativeLoadsAbsolute()
        {
            string configPath = WriteConfig(WriteMapping(m_dir));
            // The port configuration file is created with minimal XML so that the path it names
            // exists.
            File.WriteAllText(Path.Combine(m_dir, "MAPortConfig.xml"), "<x/>");
            Assert.Contains("<Path>FrameworkMapping.xml</Path>", File.ReadAllText(configPath));

            IFrameworkConfig loaded = FrameworkConfiguration.LoadFrameworkConfiguration(configPath);
            // Loading resolves the stored relative paths against the configuration's folder,
            // giving back absolute paths in m_dir.
            Assert.Equal(Path.Combine(m_dir, "FrameworkMapping.xml"), loaded.MappingFileNames[0].Path);
            Assert.Equal(Path.Combine(m_dir, "MAPortConfig.xml"), loaded.PortDefs[0].PortConfigurationFile);
            Assert.Equal("MAPort1", loaded.PortDefs[0].PortInstanceName);
        }

        [Fact]
        public void LoadConfigurationOfMissingFileFails()
        {
            var e = Assert.Throws<ControlException>(() => NewFramework().LoadConfiguration(Path.Combine(m_dir, "none.xml")));
            // A missing configuration file yields code 2, while a testbench that cannot be created
            // yields code 1 in the Init test below.
            Assert.Equal(2ul, e.Code);
        }

        [Fact]
        public void FrameworkLoadsConfiguratorFilesAndNeedsConnectedPort()
        {
            foreach (string f in new[] { "FrameworkConfiguration.xml", "FrameworkMapping.xml" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", f), Path.Combine(m_dir, f));
            IFramework framework = NewFramework();
            IFrameworkConfig config = framework.LoadConfiguration(Path.Combine(m_dir, "FrameworkConfiguration.xml"));
            Assert.Equal(Path.Combine(m_dir, "FrameworkMapping.xml"), config.MappingFileNames[0].Path);
            Assert.Equal("AandDMAPort_1", config.PortDefs[0].PortInstanceName);
            // The mapping is cast to its implementation to reach SmartAccess, which resolves
            // labels and types.
            SmartAccess access = ((ASAM.XIL.Implementation.XILSupportLibrary.Framework.MappingInfoAPI.FrameworkMapping)config.Mapping).SmartAccess;
            Assert.Equal(FrameworkVariableType.FLOAT, access.GetFrameworkVariableType("Speed"));
            Assert.Equal("Model/speed", access.GetTestbenchLabel("Speed"));
            // Init has not connected the port, so the variable cannot be created.
            Assert.Throws<InvalidOperationException>(() => framework.CreateVariable("Speed"));
        }

        [Fact]
        public void InitFailsWhenTestbenchCannotBeCreated()
        {
            IFramework framework = NewFramework();
            IFrameworkConfig config = framework.LoadConfiguration(WriteConfig(WriteMapping(m_dir)));
            ((MAPortDefinition)config.PortDefs[0]).ProductName = "No.Such.Testbench";
            var e = Assert.Throws<ControlException>(() => framework.Init(config));
            Assert.Equal(1ul, e.Code);
            // After the failed Init, the framework holds no configuration.
            Assert.Null(framework.Configuration);
        }
    }
}
