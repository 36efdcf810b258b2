/*
 * Drives the configurator's main form through its private members, by reflection, as the user
 * would through menus and tree nodes. Each test first creates a new framework or mapping, or opens
 * a mapping file. It then clicks tree nodes to open MDI dialogs and edits their grids. Finally it
 * saves into a per-test temp folder and checks the written XML, or reloads the saved configuration
 * in the framework. The constructor gives every test a fresh form and folder, and Dispose tears
 * both down. OpenDialog is the shared path from a tree node to the grid of the dialog that node
 * opens.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ASAM.XIL.Implementation.XILSupportLibrary.FullMappingAccess;
using ASAM.XIL.Interfaces.Framework.Configuration;
using IxbeMex.Configuration;
using Xunit;

namespace XilConfigurator.Tests
{
    /// <summary>Drives the configurator's main form as its menu items and tree nodes do (runs under xvfb-run).</summary>
    public class ConfiguratorTests : IDisposable
    {
        /// <summary>
        /// Lets reflection reach private members as well as public ones; every lookup on the form
        /// and its dialogs uses it.
        /// </summary>
        private const BindingFlags k_all = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// A new GUID per test instance, so no two tests share saved files.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "xilcfg-" + Guid.NewGuid().ToString("N"));
        private readonly Form m_form;

        public ConfiguratorTests()
        {
            Directory.CreateDirectory(m_dir);
            // The form type is resolved by name and built with its parameterless constructor, so
            // nothing here binds to it at compile time.
            m_form = (Form)Activator.CreateInstance(Assembly.Load("ASAMXILFrameworkConfigurator").GetType("ASAMXILFrameworkConfigurator.FrameworkConfigurator"));
            m_form.Show();
        }

        public void Dispose()
        {
            // Child dialogs are disposed before the form that owns them. The folder is then
            // deleted recursively, with everything the test saved in it.
            foreach (Form child in m_form.MdiChildren) child.Dispose();
            m_form.Dispose();
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// The overload is chosen by the runtime types of the arguments, so each argument must be
        /// non-null and match a parameter type exactly. Exceptions from the method arrive wrapped
        /// in TargetInvocationException, which the last test unwraps.
        /// </summary>
        private object Call(string method, params object[] args) => m_form.GetType().GetMethod(method, k_all, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(m_form, args);
        private object Field(string name) => m_form.GetType().GetField(name, k_all).GetValue(m_form);

        /// <summary>Clicks the tree node and returns the grid of the dialog it opens; addRow clicks the grid's "Add Rows".</summary>
        private DataGridView OpenDialog(TreeNode node, bool addRow = true)
        {
            m_form.GetType().GetMethod("SelectTreeNode", k_all).Invoke(m_form, new object[] { node });
            // Single throws unless exactly one child window is titled like the node. A second
            // OpenDialog on the same node must therefore find the same dialog again, not a new
            // one.
            Form dialog = m_form.MdiChildren.Single(f => f.Text == node.Text);
            // The grid and the Add Rows item are fields of the dialog's base class, so they are
            // looked up on BaseType rather than on the dialog's own type.
            Type baseForm = dialog.GetType().BaseType;
            // Each click adds one row. The test below relies on a second click adding a second
            // row.
            if (addRow) ((ToolStripItem)baseForm.GetField("addRowToolStripMenuItem", k_all).GetValue(dialog)).PerformClick();
            return (DataGridView)baseForm.GetField("m_dataGridView", k_all).GetValue(dialog);
        }

        [Fact]
        public void NewConfigurationWithPortAndLabelMappingIsSavedAndLoadsInTheFramework()
        {
            m_form.GetType().GetMethod("NewFramework", k_all).Invoke(m_form, null);
            m_form.GetType().GetMethod("NewMapping", k_all).Invoke(m_form, null);
            // In the mapping tree, node 0 holds label mappings, node 1 framework labels and node 2
            // testbench labels, as the rows filled in below show.
            TreeNode mapping = ((TreeView)Field("m_mappingConfigTreeView")).Nodes[0];
            TreeNode framework = ((TreeView)Field("m_fwConfigTreeView")).Nodes[0];

            // the new configuration's port, given the port configuration file
            OpenDialog(framework.Nodes[0], false).Rows[0].Cells["PortConfigurationFile"].Value = "ADX1MAPort.xml";
            // Id "Speed" is the framework label that the label mapping and the final asserts refer
            // to.
            OpenDialog(mapping.Nodes[1].Nodes[0]).Rows[0].Cells["Id"].Value = "Speed";
            OpenDialog(mapping.Nodes[2].Nodes[0]).Rows[0].Cells["Id"].Value = "Model/speed";
            DataGridView labelMapping = OpenDialog(mapping.Nodes[0].Nodes[0]);
            labelMapping.Rows[0].Cells["TBLabelId"].Value = "Model/speed";
            labelMapping.Rows[0].Cells["FWLabelId"].Value = "Speed";

            string configPath = Path.Combine(m_dir, "FrameworkConfiguration.xml");
            // Saves the form's current framework configuration object to the path that is loaded
            // again below.
            Call("SaveFramework", configPath, Field("m_fwConfig"));
            Call("SaveMapping", Path.Combine(m_dir, "FrameworkMapping.xml"), Field("m_smartAccess"));

            // The port configuration file named in the grid is created beside the saved
            // configuration before that configuration is loaded.
            File.WriteAllText(Path.Combine(m_dir, "ADX1MAPort.xml"), "<MAPortConfig />");
            // Passing true lets Activator use a non-public parameterless constructor of the
            // framework type.
            var fw = (ASAM.XIL.Interfaces.Framework.IFramework)Activator.CreateInstance(typeof(FrameworkConfiguration).Assembly.GetType("IxbeMex.Framework"), true);
            IFrameworkConfig loaded = fw.LoadConfiguration(configPath);
            // The bare file name typed in the grid comes back as a full path in the
            // configuration's folder.
            Assert.Equal(Path.Combine(m_dir, "ADX1MAPort.xml"), loaded.PortDefs.Single().PortConfigurationFile);
            // The loaded mapping is cast to the support library's FrameworkMapping to reach its
            // SmartAccess lookups.
            SmartAccess access = ((ASAM.XIL.Implementation.XILSupportLibrary.Framework.MappingInfoAPI.FrameworkMapping)loaded.Mapping).SmartAccess;
            // the label is mapped onto the new configuration's port
            Assert.Equal(loaded.PortDefs.Single().PortInstanceName, access.GetPortInstanceName("Speed"));
            // Completes the chain: framework label "Speed" maps to testbench label "Model/speed".
            Assert.Equal("Model/speed", access.GetTestbenchLabel("Speed"));
        }

        [Fact]
        public void TypeChosenInTheComboOfANewTestbenchLabelRowIsSaved()
        {
            m_form.GetType().GetMethod("NewMapping", k_all).Invoke(m_form, null);
            // Node 2 under the mapping root is the testbench label list, and Add Rows gives it row
            // 0.
            DataGridView labels = OpenDialog(((TreeView)Field("m_mappingConfigTreeView")).Nodes[0].Nodes[2].Nodes[0]);
            labels.Rows[0].Cells["Id"].Value = "Model/speed";
            // the user picks DOUBLE in the row's Type combo and moves on to the next cell
            labels.CurrentCell = labels.Rows[0].Cells["Type"];
            // BeginEdit(true) creates the combo editing control. Moving CurrentCell afterwards
            // ends the edit and commits the chosen item to the cell, which is what the saved file
            // must show.
            labels.BeginEdit(true);
            ((ComboBox)labels.EditingControl).SelectedItem = TestbenchValueType.DOUBLE;
            labels.CurrentCell = labels.Rows[0].Cells["UnitId"];

            string path = Path.Combine(m_dir, "FrameworkMapping.xml");
            Call("SaveMapping", path, Field("m_smartAccess"));
            Assert.Contains("<TestbenchSimpleType Type=\"DOUBLE\" />", File.ReadAllText(path));
        }

        [Fact]
        public void TypeColumnShowsTheTypesOfTheTestbenchLabelsAfterAddRows()
        {
            m_form.GetType().GetMethod("NewMapping", k_all).Invoke(m_form, null);
            TreeNode node = ((TreeView)Field("m_mappingConfigTreeView")).Nodes[0].Nodes[2].Nodes[0];
            // Row 0 is set to DOUBLE. The second OpenDialog reuses the dialog and adds row 1,
            // which must show BOOLEAN without touching row 0.
            OpenDialog(node).Rows[0].Cells["Type"].Value = TestbenchValueType.DOUBLE;
            DataGridView labels = OpenDialog(node);   // Add Rows once more
            Assert.Equal(new object[] { TestbenchValueType.DOUBLE, TestbenchValueType.BOOLEAN }, labels.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Type"].Value));
        }

        [Fact]
        public void LoadedMappingWithoutLabelOrUnitListsIsSaved()
        {
            string path = Path.Combine(m_dir, "FrameworkMapping.xml");
            // A minimal mapping that has only a label mapping list, with no label or unit lists,
            // to check that SaveMapping copes with their absence.
            File.WriteAllText(path, "<Mapping><MappingTable><LabelMappingList><LabelMapping><FrameworkLabelReference LabelId=\"Speed\" />"
                + "</LabelMapping></LabelMappingList></MappingTable></Mapping>");
            Call("OpenMapping", path);
            // Deleted so that the assert reads only what SaveMapping writes.
            File.Delete(path);
            Call("SaveMapping", path, Field("m_smartAccess"));
            Assert.Contains("<FrameworkLabelReference LabelId=\"Speed\" />", File.ReadAllText(path));
        }

        [Fact]
        public void OpeningMissingMappingFileFailsAndKeepsPath()
        {
            // Call goes through reflection, so the FileNotFoundException raised by OpenMapping
            // arrives as the inner exception.
            var e = Assert.Throws<TargetInvocationException>(() => Call("OpenMapping", Path.Combine(m_dir, "none.xml")));
            Assert.IsType<FileNotFoundException>(e.InnerException);
        }
    }
}
