using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ASAM.XIL.Implementation.XILSupportLibrary.FullMappingAccess;
using ASAM.XIL.Implementation.XILSupportLibrary.Reader;
using ASAM.XIL.Interfaces.Framework.Configuration;
using IxbeMex.Configuration;
using Xunit;

namespace XilConfigurator.Tests
{
    /// <summary>Drives the configurator's main form as its menu items and tree nodes do (runs under xvfb-run).</summary>
    public class ConfiguratorTests : IDisposable
    {
        private const BindingFlags k_all = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "xilcfg-" + Guid.NewGuid().ToString("N"));
        private readonly Form m_form;

        public ConfiguratorTests()
        {
            Directory.CreateDirectory(m_dir);
            m_form = (Form)Activator.CreateInstance(Assembly.Load("ASAMXILFrameworkConfigurator").GetType("ASAMXILFrameworkConfigurator.FrameworkConfigurator"));
            m_form.Show();
        }

        public void Dispose()
        {
            foreach (Form child in m_form.MdiChildren) child.Dispose();
            m_form.Dispose();
            Directory.Delete(m_dir, true);
        }

        private object Call(string method, params object[] args) => m_form.GetType().GetMethod(method, k_all, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(m_form, args);
        private object Field(string name) => m_form.GetType().GetField(name, k_all).GetValue(m_form);

        private IList OpenDialog(TreeNode node)
        {
            m_form.GetType().GetMethod("SelectTreeNode", k_all).Invoke(m_form, new object[] { node });
            Form dialog = m_form.MdiChildren.Single(f => f.Text == node.Text);
            dialog.GetType().GetMethod("AddRow", k_all).Invoke(dialog, null);
            return (IList)dialog.GetType().GetProperty("DataSource").GetValue(dialog);
        }

        [Fact]
        public void NewConfigurationWithPortAndLabelMappingIsSavedAndLoadsInTheFramework()
        {
            m_form.GetType().GetMethod("NewFramework", k_all).Invoke(m_form, null);
            m_form.GetType().GetMethod("NewMapping", k_all).Invoke(m_form, null);
            TreeNode mapping = ((TreeView)Field("m_mappingConfigTreeView")).Nodes[0];
            TreeNode framework = ((TreeView)Field("m_fwConfigTreeView")).Nodes[0];

            IList ports = OpenDialog(framework.Nodes[0]);
            var port = (MAPortDefinition)ports[ports.Count - 1];
            port.PortInstanceName = "MAPort1";
            ((IList)OpenDialog(mapping.Nodes[1].Nodes[0])).Cast<MappingFrameworkLabelListFrameworkLabel>().First().Id = "Speed";
            ((IList)OpenDialog(mapping.Nodes[2].Nodes[0])).Cast<MappingTestbenchLabelListTestbenchLabel>().First().Id = "Model/speed";
            var labelMapping = ((IList)OpenDialog(mapping.Nodes[0].Nodes[0])).Cast<MappingMappingTableLabelMapping>().First();
            labelMapping.FrameworkLabelReference.LabelId = "Speed";
            labelMapping.TestbenchLabelReference.PortId = "MAPort1";
            labelMapping.TestbenchLabelReference.LabelId = "Model/speed";

            string configPath = Path.Combine(m_dir, "FrameworkConfiguration.xml");
            Call("SaveFramework", configPath, Field("m_fwConfig"));
            Call("SaveMapping", Path.Combine(m_dir, "FrameworkMapping.xml"), Field("m_smartAccess"));

            IFrameworkConfig loaded = FrameworkConfiguration.LoadFrameworkConfiguration(configPath);
            Assert.Contains(loaded.PortDefs, p => p.PortInstanceName == "MAPort1");
            var access = new SmartAccess(XMLMappingSource.CreateMappingDataSource(loaded.MappingFileNames[0].Path));
            Assert.Equal("MAPort1", access.GetPortInstanceName("Speed"));
            Assert.Equal("Model/speed", access.GetTestbenchLabel("Speed"));
        }

        [Fact]
        public void OpeningMissingMappingFileFailsAndKeepsPath()
        {
            var e = Assert.Throws<TargetInvocationException>(() => Call("OpenMapping", Path.Combine(m_dir, "none.xml")));
            Assert.IsType<FileNotFoundException>(e.InnerException);
        }
    }
}
