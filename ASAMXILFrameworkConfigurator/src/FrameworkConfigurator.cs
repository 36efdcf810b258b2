using IxbeMex.Configuration;
using ASAM.XIL.Implementation.XILSupportLibrary.FullMappingAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using ASAMXILFrameworkConfigurator.Dialogs;
using System.Drawing;
using System.Text.RegularExpressions;
using ASAM.XIL.Interfaces.Framework.Configuration;
using System.IO;
using ASAM.XIL.Implementation.XILSupportLibrary.Reader;
using ASAM.XIL.Implementation.XILSupportLibrary.MappingObjectProvider;

namespace ASAMXILFrameworkConfigurator
{
    /// <summary>
    /// the main form
    /// </summary>
    public partial class FrameworkConfigurator : Form
    {
        #region constants
        /// <summary>
        /// default framework configuration file name
        /// </summary>
        private const string k_fileName_Default_FWConfig = "FrameworkConfiguration.xml";
        /// <summary>
        /// default framework mapping file name
        /// </summary>
        internal const string k_fileName_Default_FWMapping = "FrameworkMapping.xml";
        /// <summary>
        /// file name of the model setting file
        /// </summary>
        private const string k_fileName_calneNixMapping = "Model.setting";
        /// <summary>
        /// file name of the MAPort configuration file
        /// </summary>
        private const string k_fileName_MAPortConfig = "MAPortConfig.xml";
        /// <summary>
        /// file filter of the Framework configuration file
        /// </summary>
        private const string k_filter_FWConfig = "Framework Config file(*.xml)|*.xml";
        /// <summary>
        /// file filter of the Framework mapping configuration file
        /// </summary>
        private const string k_filter_FWMapping = "Framework Mapping file(*.xml)|*.xml";
        /// <summary>
        /// title of file selection dialog of the Framework configuration file
        /// </summary>
        private const string k_title_SelectFWConfig = "Select Framework Config";
        /// <summary>
        /// title of file selection dialog of the Framework mapping file
        /// </summary>
        private const string k_title_SelectMappingFile = "Select Mapping File";
        /// <summary>
        /// default port definition name of the configuration
        /// </summary>
        private const string k_default_MID = "Adx1";
        /// <summary>
        /// the suffix and postfix part of the dialog name
        /// </summary>
        private const string k_pattern_dialogName = "^_(?<x>\\d+)$";
        /// <summary>
        /// the format of the dialog name
        /// </summary>
        private const string k_format_dialogName = "{0}_{1}";
        /// <summary>
        /// a name of the node which presents the Framework configuration
        /// </summary>
        private const string k_nodeName_FrameworkConfig = "Framework Config";
        /// <summary>
        /// a name of the node which presents the MAPort definition
        /// </summary>
        private const string k_nodeName_MAPortDefinition = "MAPortDefinition";
        /// <summary>
        /// a name of the node which presents the Mapping file
        /// </summary>
        private const string k_nodeName_MappingFile = "MappingFile";
        #endregion

        #region member variables
        /// <summary>
        /// the path of the Framework configuration file
        /// </summary>
        private string m_fwConfigFilePath = string.Empty;
        /// <summary>
        /// the path of the Framework mapping file
        /// </summary>
        private string m_fwMappingPath = string.Empty;
        /// <summary>
        /// the framework configuration
        /// </summary>
        private IFrameworkConfig m_fwConfig;
        /// <summary>
        /// a smart access to the Framework mapping configuration
        /// </summary>
        private SmartAccess m_smartAccess;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public FrameworkConfigurator()
        {
            InitializeComponent();
        }

        #region ToolStrip event handler
        /// <summary>
        /// process when the open Framework menu item or a tool item is clicked
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void OpenFrameworkToolStripItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskBeforeCloseConfig())
                {
                    return;
                }

                // Path.GetDirectoryName of the current directory gives its parent folder, so the
                // first dialog opens one level up.
                string initialDirPath = string.IsNullOrEmpty(m_fwConfigFilePath) ? Path.GetDirectoryName(Environment.CurrentDirectory) : Path.GetDirectoryName(m_fwConfigFilePath);
                string path = SelectFilePath(k_title_SelectFWConfig, initialDirPath, k_fileName_Default_FWConfig, k_filter_FWConfig);
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }
                // The stored path changes only after a successful load. A failed open throws
                // before this assignment, and the old path is kept.
                m_fwConfigFilePath = OpenFramework(path);
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// process when the open mapping menu item or a tool item is clicked
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void OpenMappingToolStripItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskBeforeCloseMapping())
                {
                    return;
                }

                string initialDirPath = string.IsNullOrEmpty(m_fwMappingPath) ? Path.GetDirectoryName(Environment.CurrentDirectory) : Path.GetDirectoryName(m_fwMappingPath);
                string path = SelectFilePath(k_title_SelectMappingFile, initialDirPath, k_fileName_Default_FWMapping, k_filter_FWMapping);
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }
                m_fwMappingPath = OpenMapping(path);
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }

        }
        #endregion

        #region TreeView event handler
        /// <summary>
        /// process when the node is clicked
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void TreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                SelectTreeNode(e.Node);
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// process when a key is up
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void TreeView_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // This is a bitwise test, so key codes that share bits with Enter pass it too.
                if ((e.KeyCode & Keys.Enter) == Keys.Enter)
                {
                    TreeView treeView = sender as TreeView;
                    SelectTreeNode(treeView.SelectedNode);
                }
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// process when the node is selected
        /// </summary>
        /// <param name="node">the selected node</param>
        private void SelectTreeNode(TreeNode node)
        {
            // This reads node.Text before the null-conditional check on the next line, so a null
            // node throws here.
            string nodeName = node.Text;

            object[] tags = node?.Tag as object[];
            // Group nodes and root nodes carry no tag, so clicking them does nothing. Only leaves
            // tagged with {type, data} open a form.
            if (tags == null || tags.Length < 2)
            {
                //do nothing
                return;
            }

            DialogTypeEnum dialogType;
            object dialogTypeMaybe = tags[0];
            if (dialogTypeMaybe is DialogTypeEnum)
            {
                dialogType = (DialogTypeEnum)dialogTypeMaybe;
                object dataSource = tags[1];

                OpenDialog(dialogType, nodeName, dataSource);
            }
        }
        #endregion

        #region form event handler
        /// <summary>
        /// process when the main form closing
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void FrameworkConfigurator_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    // The question is asked only when a framework form is open, even though the
                    // framework data may be loaded without any form showing.
                    if (GetMDIChildForm(DialogTypeEnum.FWMAPortConfig) != null || GetMDIChildForm(DialogTypeEnum.FWMappingFileDef) != null)
                    {
                       // Cancel in the save prompt stops the application from closing. Yes saves
                       // first, and No closes without saving.
                       if (!AskBeforeCloseConfig())
                       {
                            //cancel to close this application
                            e.Cancel = true;
                            return;
                       }
                    }
                    // The mapping is checked separately, so the user may be asked twice: once for
                    // the framework and once for the mapping.
                    if (GetMDIChildForm(DialogTypeEnum.LabelMapping) != null ||
                        GetMDIChildForm(DialogTypeEnum.FrameworkLabel) != null ||
                        GetMDIChildForm(DialogTypeEnum.TestbenchLabel) != null ||
                        GetMDIChildForm(DialogTypeEnum.Unit) != null ||
                        GetMDIChildForm(DialogTypeEnum.ConversionTable) != null ||
                        GetMDIChildForm(DialogTypeEnum.ComputationTable) != null)
                    {
                        if (!AskBeforeCloseMapping())
                        {
                            //cancel to close this application
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }

        #endregion

        #region Dialog event handler

        /// <summary>
        /// process when a mapping configuration file is selected in a FWMappingfileDefForm
        /// </summary>
        /// <param name="filePath">the selected file path</param>
        private void FrameworkConfigurator_MappingFileSelectedEvent(string filePath)
        {
            try
            {
                if (!AskBeforeCloseMapping())
                {
                    return;
                }

                string path = filePath;
                // A path that does not exist as given is tried again relative to the folder of the
                // framework config file, e.g. "maps\a.xml" next to
                // "C:\cfg\FrameworkConfiguration.xml" becomes "C:\cfg\maps\a.xml".
                if (!File.Exists(filePath))
                {
                    //path is a relative file path to the Framework Config file path
                    if (!string.IsNullOrEmpty(m_fwConfigFilePath))
                    {
                        path = Path.Combine(Path.GetDirectoryName(m_fwConfigFilePath), filePath);
                    }
                }

                if (!File.Exists(path))
                {
                    // Answering Yes makes an empty mapping that has no path. The first save then
                    // asks for a location, and the missing path is not used.
                    if (MessageBox.Show(this, "The specified mapping file doesn't exist.\rDo you want to create a new mapping?", "Create New", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // make a new mapping
                        NewMapping();
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    m_fwMappingPath = OpenMapping(path);
                }
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region menu, tool current configuration

        /// <summary>
        /// process when the new framework menu item or a tool item is clicked
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void NewFrameworkToolStripItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskBeforeCloseConfig())
                {
                    return;
                }

                NewFramework();
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// process when the new mapping menu item or a tool item is clicked
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void NewMappingToolStripItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!AskBeforeCloseMapping())
                {
                    return;
                }

                NewMapping();
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// process when the save all menu item or a tool item is clicked
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void SaveAllToolStripItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The framework is saved before the mapping. Each call stores its own returned
                // path, so cancelling one dialog clears only that path.
                m_fwConfigFilePath = SaveFramework();
                m_fwMappingPath = SaveMapping();
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// process when the Framework menu item of the save menu item or a tool item is clicked
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void SaveFrameworkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_fwConfigFilePath = SaveFramework();
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// process when the Framework menu item of the saveAs menu item is clicked
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void SaveAsFramworkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_fwConfigFilePath = SaveAsFramework(m_fwConfig);
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// process when the mapping menu item of the save menu item or a tool item is clicked
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void SaveMappingToolStripItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_fwMappingPath = SaveMapping();
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// process when the mapping menu item of the saveAs menu item is clicked
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void SaveAsMappingToolStripItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_fwMappingPath = SaveAsMapping(m_smartAccess);
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region menu view layout
        /// <summary>
        /// process when the cascade menu item is clicked
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void CascadeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                LayoutMdi(MdiLayout.Cascade);
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// process when the tile vertical menu item is clicked
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void TileVertivalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                LayoutMdi(MdiLayout.TileVertical);
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// process when the tile horizontal menu item is clicked
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event argument</param>
        private void TileHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                LayoutMdi(MdiLayout.TileHorizontal);
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }

        }
        #endregion
        #region utility method for MDIs

        /// <summary>
        /// Open the corresponded dialog and show it
        /// </summary>
        /// <param name="dialogType">the corresponded dialog type</param>
        /// <param name="name">the name of the dialog</param>
        /// <param name="dataSource">data source to show on the dialog</param>
        private void OpenDialog(DialogTypeEnum dialogType, string name, object dataSource)
        {
            if (dataSource == null)
            {
                return;
            }

            IDialogBaseForm dialog = GetMDIChildForm(dialogType, name);
            if (dialog != null)
            {
                dialog.Show();
                dialog.Activate();
                return;
            }

            dialog = CreateMDIChildForm(dialogType, name, dataSource);
            if (dialog != null)
            {
                dialog.Show();
            }
        }

        /// <summary>
        /// Get the corresponded MDI child form from the type and name
        /// </summary>
        /// <param name="type">type of form</param>
        /// <param name="name">name of the form</param>
        /// <returns>child form; if there is no corresponded form, return null</returns>
        private IDialogBaseForm GetMDIChildForm(DialogTypeEnum type, string name = "")
        {
            IDialogBaseForm result = null;
            // This loop assumes every MDI child implements IDialogBaseForm. A child that does not
            // would make the foreach cast throw.
            foreach (IDialogBaseForm dialog in this.MdiChildren)
            {
                if (dialog.DialogType.Equals(type))
                {
                    switch (type)
                    {
                        // At most one port-config or mapping-file form is kept, so the first one
                        // found is returned without looking at its name.
                        case DialogTypeEnum.FWMAPortConfig:
                        case DialogTypeEnum.FWMappingFileDef:
                            result = dialog;
                            break;
                        case DialogTypeEnum.LabelMapping:
                        case DialogTypeEnum.FrameworkLabel:
                        case DialogTypeEnum.TestbenchLabel:
                        case DialogTypeEnum.Unit:
                            // With no name, any form of this type matches. The close check relies
                            // on this to learn whether any mapping form is still open.
                            if (!string.IsNullOrEmpty(name))
                            {
                                // Names are compared ignoring case under the current culture, e.g.
                                // "labelmapping_0" matches "LabelMapping_0".
                                if (dialog.ConfigName.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    result = dialog;
                                }
                            }
                            else
                            {
                                result = dialog;
                            }
                            break;
                        default:
                            break;
                    }
                }

                if (result != null)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Get the corresponded MDI child form that are associated with port defs from the type
        /// </summary>
        /// <param name="type">type of form</param>
        /// <returns>child form; if there is no corresponded form, return null</returns>
        private List<IDialogBaseForm> GetMDIChildForms(DialogTypeEnum type)
        {
            List<IDialogBaseForm> forms = null;

            foreach (IDialogBaseForm dialog in this.MdiChildren)
            {
                if (dialog.DialogType.Equals(type))
                {
                    switch (type)
                    {
                        case DialogTypeEnum.FWMAPortConfig:
                        case DialogTypeEnum.FWMappingFileDef:
                            // Only one config form is expected, so the list holds just the last
                            // one found.
                            forms = new List<IDialogBaseForm>() { dialog };
                            break;
                        case DialogTypeEnum.LabelMapping:
                        case DialogTypeEnum.FrameworkLabel:
                        case DialogTypeEnum.TestbenchLabel:
                        case DialogTypeEnum.Unit:
                            if (forms == null)
                            {
                                forms = new List<IDialogBaseForm>();
                            }
                            forms.Add(dialog);
                            break;
                        default:
                            break;
                    }
                }
            }

            // This returns null rather than an empty list when nothing matches, and callers check
            // for null.
            return forms;
        }

        /// <summary>
        /// Create a new MDI child form based on the parameters
        /// </summary>
        /// <param name="type">type of form</param>
        /// <param name="name">name of the form</param>
        /// <param name="dataSource">the data source to show on the form</param>
        /// <returns>a new form</returns>
        private IDialogBaseForm CreateMDIChildForm(DialogTypeEnum type, string name, object dataSource)
        {
            // If a form with the same type and name is already open, this throws, so each tree
            // node has at most one form.
            IDialogBaseForm result = GetMDIChildForm(type, name);
            if (result != null)
            {
                throw new Exception("It is already created: " + name);
            }

            switch (type)
            {
                case DialogTypeEnum.FWMAPortConfig:
                    // The data source is copied into a new List, so edits in the form do not reach
                    // the configuration until it is saved.
                    result = new MAPortConfigForm(name) { DataSource = (dataSource as IList<IPortDef>).Cast<MAPortDefinition>().ToList() };
                    break;
                case DialogTypeEnum.FWMappingFileDef:
                    result = new MappingFileDefForm(name) { DataSource = (dataSource as IList<IMappingFileInfo>).Cast<MappingFile>().ToList() };
                    (result as MappingFileDefForm).MappingFileSelectedEvent += FrameworkConfigurator_MappingFileSelectedEvent;
                    break;
                case DialogTypeEnum.LabelMapping:
                    result = new LabelMappingForm(name) { DataSource = (dataSource as MappingMappingTableLabelMapping[]).ToList() };
                    break;
                case DialogTypeEnum.FrameworkLabel:
                    result = new FrameworkLabelForm(name) { DataSource = (dataSource as MappingFrameworkLabelListFrameworkLabel[]).ToList() };
                    break;
                case DialogTypeEnum.TestbenchLabel:
                    result = new TestbenchLabelForm(name) { DataSource = (dataSource as MappingTestbenchLabelListTestbenchLabel[]).ToList() };
                    break;
                case DialogTypeEnum.Unit:
                    result = new UnitForm(name) { DataSource = (dataSource as MappingUnitListUnit[]).ToList() };
                    break;
                default:
                    break;
            }

            if (result != null)
            {
                result.MdiParent = this;
            }

            return result;
        }

        /// <summary>
        /// Close MDI child forms of the specified type
        /// </summary>
        /// <param name="type">type of MDI child forms</param>
        private void CloseMDIChildForms(DialogTypeEnum type)
        {
            List<IDialogBaseForm> list = GetMDIChildForms(type);
            if (list == null)
            {
                return;
            }

            if (type == DialogTypeEnum.FWMappingFileDef)
            {
                foreach (IDialogBaseForm form in list)
                {
                    (form as MappingFileDefForm).MappingFileSelectedEvent -= FrameworkConfigurator_MappingFileSelectedEvent;
                }
            }
            foreach (IDialogBaseForm form in list)
            {
                // The result is set to Abort before Close, so each form can tell that it is being
                // closed by the program and not by the user.
                form.DialogResult = DialogResult.Abort;
                form.Close();
            }
        }

        /// <summary>
        /// Close all Framework configuration related MDI child forms
        /// </summary>
        private void CloseAllFWForms()
        {
            CloseMDIChildForms(DialogTypeEnum.FWMAPortConfig);
            CloseMDIChildForms(DialogTypeEnum.FWMappingFileDef);
        }

        /// <summary>
        /// Close all Framework mapping related MDI child forms
        /// </summary>
        private void CloseAllMappingForms()
        {
            CloseMDIChildForms(DialogTypeEnum.LabelMapping);
            CloseMDIChildForms(DialogTypeEnum.FrameworkLabel);
            CloseMDIChildForms(DialogTypeEnum.TestbenchLabel);
            CloseMDIChildForms(DialogTypeEnum.Unit);
            CloseMDIChildForms(DialogTypeEnum.ComputationTable);
            CloseMDIChildForms(DialogTypeEnum.ConversionTable);
        }

        #endregion

        #region utility method for Framework Config
        /// <summary>
        /// ask before create, open framework config or close this application
        /// </summary>
        /// <returns>If true, action(create/open/close) can be continue. Otherwise, cancelled to create/open/close config.</returns>
        private bool AskBeforeCloseConfig()
        {
            // The prompt appears whenever a configuration is loaded, whether or not anything was
            // edited.
            if (m_fwConfig != null)
            {
                DialogResult msgBoxResult = MessageBox.Show(this, "Do you want to save the current configuration?", "Save", MessageBoxButtons.YesNoCancel);
                if (msgBoxResult == DialogResult.Yes)
                {
                    //save the dialog data in the main form
                    m_fwConfigFilePath = SaveFramework();
                    if (string.IsNullOrEmpty(m_fwConfigFilePath))
                    {
                        return false;
                    }
                }
                else if (msgBoxResult == DialogResult.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// create a default Framework configuration
        /// </summary>
        /// <returns>Framework configuration</returns>
        private IFrameworkConfig CreateDefaultFrameworkConfig()
        {
            FrameworkConfiguration config = new FrameworkConfiguration();
            config.PortDefs.Add(MAPortConfigForm.GetDefaultDefinition());
            config.MappingFileNames.Add(MappingFileDefForm.GetDefaultDefinition());

            return config;
        }

        /// <summary>
        /// make a new Framework configuration
        /// </summary>
        private void NewFramework()
        {
            CloseAllFWForms();

            m_fwConfigFilePath = string.Empty;
            m_fwConfig = CreateDefaultFrameworkConfig();
            CreateFWConfigTreeView(m_fwConfig);
        }

        /// <summary>
        /// Open Framework configuration file
        /// </summary>
        /// <param name="fwConfigPath">Framework configuration file</param>
        /// <returns>file path of the framework configuration</returns>
        private string OpenFramework(string fwConfigPath)
        {
            // The file's existence is checked before the open forms are closed, so a bad path
            // leaves the current session untouched.
            if (string.IsNullOrEmpty(fwConfigPath) || !File.Exists(fwConfigPath))
            {
                throw new FileNotFoundException("Cannot find the file: " + fwConfigPath, fwConfigPath);
            }

            // Open forms are closed before loading because they hold copies of the old
            // configuration's lists.
            CloseAllFWForms();

            m_fwConfig = FrameworkConfiguration.LoadFrameworkConfiguration(fwConfigPath);
            if (m_fwConfig != null)
            {
                CreateFWConfigTreeView(m_fwConfig);
                return fwConfigPath;
            }
            else
            {
                // If loading returns null, the forms are already closed and m_fwConfig is null,
                // but the old tree view is still shown.
                throw new FileLoadException("Could not load the file", fwConfigPath);
            }
        }

        /// <summary>
        /// Create tree view of the Framework Config
        /// </summary>
        /// <param name="fwConfig">Framework Config data</param>
        private void CreateFWConfigTreeView(IFrameworkConfig fwConfig)
        {
            // The node tags hold the live PortDefs and MappingFileNames collections, and the forms
            // build their copies from them.
            TreeNode frameworkConfig = new TreeNode("Framework Config: " + fwConfig.ConfigFileName);

            TreeNodeCollection nodes = frameworkConfig.Nodes;
            TreeNode node = new TreeNode(k_nodeName_MAPortDefinition);
            node.Tag = new object[] { DialogTypeEnum.FWMAPortConfig, fwConfig.PortDefs };
            nodes.Add(node);

            nodes = frameworkConfig.Nodes;
            node = new TreeNode(k_nodeName_MappingFile);
            node.Tag = new object[] { DialogTypeEnum.FWMappingFileDef, fwConfig.MappingFileNames };
            nodes.Add(node);

            this.m_fwConfigTreeView.Nodes.Clear();
            this.m_fwConfigTreeView.Nodes.Add(frameworkConfig);
            this.m_fwConfigTreeView.ExpandAll();
            // The tree starts gray (ControlLight) and turns white only once something has been
            // loaded.
            this.m_fwConfigTreeView.BackColor = SystemColors.Window;
        }
        #endregion

        #region utility method for Framework Mapping
        /// <summary>
        /// ask before create, open framework mapping or close this application
        /// </summary>
        /// <returns>If true, action(create/open/close) can be continue. Otherwise, cancelled to create/open/close mapping.</returns>
        private bool AskBeforeCloseMapping()
        {
            if (m_smartAccess != null)
            {
                DialogResult msgBoxResult = MessageBox.Show(this, "Do you want to save the current mapping?", "Save", MessageBoxButtons.YesNoCancel);
                if (msgBoxResult == DialogResult.Yes)
                {
                    //save the dialog data in the main form
                    m_fwMappingPath = SaveMapping();
                    if (string.IsNullOrEmpty(m_fwMappingPath))
                    {
                        return false;
                    }
                }
                else if (msgBoxResult == DialogResult.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// create a default Framework mapping configuration
        /// </summary>
        /// <returns>Framework mapping configuration</returns>
        private Mapping CreateNewMapping()
        {
            MappingMappingTable table = new MappingMappingTable()
            {
                LabelMappingList = new MappingMappingTableLabelMapping[] { }
            };

            MappingFrameworkLabelList frameworkLabelList = new MappingFrameworkLabelList()
            {
                FrameworkLabel = new MappingFrameworkLabelListFrameworkLabel[] { }
            };

            // A new mapping starts with one testbench label list whose PortId is "AandDMAPort_1",
            // and with one empty physical dimension.
            MappingTestbenchLabelList testbenchLabelList = new MappingTestbenchLabelList()
            {
                PortId = "AandDMAPort_1",
                TestbenchLabel = new MappingTestbenchLabelListTestbenchLabel[] { }
            };

            MappingUnitList unitList = new MappingUnitList()
            {
                PhysicalDimension = new MappingUnitListPhysicalDimension[]
                    {
                        new MappingUnitListPhysicalDimension(),
                    },
                Unit = new MappingUnitListUnit[] { },
            };

            // Each list has exactly one entry, so the tree shows one "_0" node under each group,
            // e.g. "Unit_0".
            Mapping framworkMapping = new Mapping()
            {
                MappingTable = new MappingMappingTable[]
                {
                    table,
                },
                FrameworkLabelList = new MappingFrameworkLabelList[]
                {
                    frameworkLabelList,
                },
                TestbenchLabelList = new MappingTestbenchLabelList[]
                {
                    testbenchLabelList,
                },
                UnitList = new MappingUnitList[]
                {
                    unitList,
                },
                ConversionTableList = new MappingConversionTableList[] { },
                ComputationTableList = new MappingComputationTableList[] { },
            };

            return framworkMapping;
        }

        /// <summary>
        /// make a new Framework mapping configuration
        /// </summary>
        private void NewMapping()
        {
            // The path is cleared so the first save of the new mapping goes through Save As.
            m_fwMappingPath = string.Empty;

            CloseAllMappingForms();
            m_smartAccess = new SmartAccess(CreateNewMapping());
            CreateMappingConfigTreeView(m_smartAccess.MappingSource);
        }

        /// <summary>
        /// Open Framework mapping configuration file
        /// </summary>
        /// <param name="mappingFilePath">Framework mapping configuration path</param>
        /// <returns>file path of the framework mapping configuration</returns>
        private string OpenMapping(string mappingFilePath)
        {
            if (string.IsNullOrEmpty(mappingFilePath) || !File.Exists(mappingFilePath))
            {
                throw new FileNotFoundException("Could not find the file: " + mappingFilePath, mappingFilePath);
            }

            // The path is cleared before loading. If loading throws, the caller's field is not
            // updated, but a later save of the old mapping would ask for a path.
            m_fwMappingPath = string.Empty;

            CloseAllMappingForms();
            Mapping mapping = XMLMappingSource.CreateMappingDataSource(mappingFilePath);
            m_smartAccess = new SmartAccess(mapping);
            // A constructor never returns null, so the else branch cannot run. Errors from reading
            // the file come from CreateMappingDataSource as exceptions.
            if (m_smartAccess != null)
            {
                CreateMappingConfigTreeView(m_smartAccess.MappingSource, mappingFilePath);
                return mappingFilePath;
            }
            else
            {
                throw new FileLoadException("Could not load the file", mappingFilePath);
            }
        }

        /// <summary>
        /// Create tree view of the Mapping
        /// </summary>
        /// <param name="mapping">Mapping data</param>
        /// <param name="filePath">mapping file path</param>
        private void CreateMappingConfigTreeView(Mapping mapping, string filePath = "")
        {
            this.m_mappingConfigTreeView.Nodes.Clear();

            TreeNode frameworkMapping = new TreeNode("Mapping Config: " + filePath);

            TreeNode mappingTable = new TreeNode(typeof(MappingMappingTable).Name);
            // The null-conditional Length makes the comparison false for a null array, so a
            // missing section gives an empty group node.
            for (int i = 0; i < mapping.MappingTable?.Length; ++i)
            {
                MappingMappingTable item = mapping.MappingTable[i];

                TreeNodeCollection nodes = mappingTable.Nodes;
                // The node text is also the form name, and SaveMapping rebuilds the same text to
                // find the edited data.
                TreeNode node = new TreeNode(string.Format(k_format_dialogName, DialogTypeEnum.LabelMapping, i));
                node.Tag = new object[] { DialogTypeEnum.LabelMapping, item.LabelMappingList };
                nodes.Add(node);
            }
            frameworkMapping.Nodes.Add(mappingTable);

            TreeNode frameworkLabelList = new TreeNode(typeof(MappingFrameworkLabelList).Name);
            for (int i = 0; i < mapping.FrameworkLabelList?.Length; ++i)
            {
                MappingFrameworkLabelList item = mapping.FrameworkLabelList[i];

                TreeNodeCollection nodes = frameworkLabelList.Nodes;
                TreeNode node = new TreeNode(string.Format(k_format_dialogName, DialogTypeEnum.FrameworkLabel, i));
                node.Tag = new object[] { DialogTypeEnum.FrameworkLabel, item.FrameworkLabel };
                nodes.Add(node);
            }
            frameworkMapping.Nodes.Add(frameworkLabelList);

            TreeNode testbenchLabelList = new TreeNode(typeof(MappingTestbenchLabelList).Name);
            for (int i = 0; i < mapping.TestbenchLabelList?.Length; ++i)
            {
                MappingTestbenchLabelList item = mapping.TestbenchLabelList[i];

                TreeNodeCollection nodes = testbenchLabelList.Nodes;
                TreeNode node = new TreeNode(string.Format(k_format_dialogName, DialogTypeEnum.TestbenchLabel, i));
                node.Tag = new object[] { DialogTypeEnum.TestbenchLabel, item.TestbenchLabel };
                nodes.Add(node);
            }
            frameworkMapping.Nodes.Add(testbenchLabelList);

            TreeNode unitList = new TreeNode(typeof(MappingUnitList).Name);
            for (int i = 0; i < mapping.UnitList?.Length; ++i)
            {
                MappingUnitList item = mapping.UnitList[i];

                TreeNodeCollection nodes = unitList.Nodes;
                TreeNode node = new TreeNode(string.Format(k_format_dialogName, DialogTypeEnum.Unit, i));
                node.Tag = new object[] { DialogTypeEnum.Unit, item.Unit };
                nodes.Add(node);
            }
            frameworkMapping.Nodes.Add(unitList);

            this.m_mappingConfigTreeView.Nodes.Add(frameworkMapping);
            this.m_mappingConfigTreeView.ExpandAll();
            this.m_mappingConfigTreeView.BackColor = SystemColors.Window;
        }

        /// <summary>
        /// Save the current Framework mapping configuration to m_fwMappingPath
        /// </summary>
        /// <returns>saved file path</returns>
        private string SaveMapping()
        {
            string path = string.Empty;

            if (m_smartAccess == null)
            {
                return path;
            }

            if (string.IsNullOrEmpty(m_fwMappingPath))
            {
                path = SaveAsMapping(m_smartAccess);
            }
            else
            {
                path = SaveMapping(m_fwMappingPath, m_smartAccess);
            }
            return path;
        }

        /// <summary>
        /// Save the current Framework mapping configuration to a new path
        /// </summary>
        /// <param name="smartAccess">a smart access to Framework configuration</param>
        /// <returns>saved file path</returns>
        private string SaveAsMapping(SmartAccess smartAccess)
        {
            string initialDirPath = string.IsNullOrEmpty(m_fwMappingPath) ? Path.GetDirectoryName(Environment.CurrentDirectory) : Path.GetDirectoryName(m_fwMappingPath);
            return SaveMapping(SelectSaveFilePath(k_title_SelectMappingFile, initialDirPath, k_fileName_Default_FWMapping, k_filter_FWMapping), smartAccess);
        }

        /// <summary>
        /// Save the current Framework mapping configuration
        /// </summary>
        /// <param name="mappingfilePath">path of mapping configuration</param>
        /// <param name="smartAccess">a smart access to Framework configuration</param>
        /// <returns>path of mapping configuration</returns>
        /// <exception cref="InvalidOperationException">
        /// There is no Framework configuration
        /// </exception>
        private string SaveMapping(string mappingfilePath, SmartAccess smartAccess)
        {
            // An empty path means the save dialog was cancelled. The empty return then clears the
            // caller's stored path, so the next Save asks for a file again.
            if (string.IsNullOrEmpty(mappingfilePath) || smartAccess == null)
            {
                return string.Empty;
            }

            Mapping mapping = smartAccess.MappingSource;
            if (mapping == null)
            {
                throw new InvalidOperationException("There is no framework mapping configuration");
            }

            // Only open child forms are copied back into the mapping. Tables whose form was never
            // opened keep the arrays that were loaded or created, so unopened parts are saved
            // unchanged.
            for (int i= 0; i <mapping.MappingTable?.Length; i++)
            {
                // Child forms are looked up by the same "{type}_{index}" name the tree view gave
                // them, e.g. "LabelMapping_0" for the first mapping table. Renaming the tree nodes
                // would make this lookup miss the open form, and its edits would not be written
                // back.
                List <MappingMappingTableLabelMapping> list = (GetMDIChildForm(DialogTypeEnum.LabelMapping, string.Format(k_format_dialogName, DialogTypeEnum.LabelMapping, i))?.DataSource as List<MappingMappingTableLabelMapping>);
                if (list != null)
                {
                    // The form holds a List copy of the array, so the edited rows reach the
                    // mapping only through this assignment before serialization.
                    mapping.MappingTable[i].LabelMappingList = list.ToArray();
                }
            }

            for (int i = 0; i < mapping.FrameworkLabelList?.Length; i++)
            {
                List < MappingFrameworkLabelListFrameworkLabel > list = (GetMDIChildForm(DialogTypeEnum.FrameworkLabel, string.Format(k_format_dialogName, DialogTypeEnum.FrameworkLabel.ToString(), i))?.DataSource as List<MappingFrameworkLabelListFrameworkLabel>);
                if (list != null)
                {
                    mapping.FrameworkLabelList[i].FrameworkLabel = list.ToArray();
                }
            }

            for (int i = 0; i < mapping.TestbenchLabelList?.Length; i++)
            {
                List <MappingTestbenchLabelListTestbenchLabel> list = (GetMDIChildForm(DialogTypeEnum.TestbenchLabel, string.Format(k_format_dialogName, DialogTypeEnum.TestbenchLabel, i))?.DataSource as List<MappingTestbenchLabelListTestbenchLabel>);
                if (list != null)
                {
                    mapping.TestbenchLabelList[i].TestbenchLabel = list.ToArray();
                }
            }

            for (int i = 0; i < mapping.UnitList?.Length; i++)
            {
                List <MappingUnitListUnit> list = (GetMDIChildForm(DialogTypeEnum.Unit, string.Format(k_format_dialogName, DialogTypeEnum.Unit, i))?.DataSource as List<MappingUnitListUnit>);
                if (list != null)
                {
                    mapping.UnitList[i].Unit = list.ToArray();
                }
            }

            XmlSerializer writer = null;
            // The serializer is built for the Mapping root type, so the file has the same shape
            // that XMLMappingSource reads back in OpenMapping.
            writer = new XmlSerializer(typeof(Mapping));
            // The file is opened with append set to false, so an existing mapping file is
            // overwritten in full and written as UTF-8.
            using (StreamWriter file = new StreamWriter(mappingfilePath, false, Encoding.UTF8))
            {
                writer.Serialize(file, mapping);
            }

            return mappingfilePath;
        }
        #endregion

        #region general utility methods
        /// <summary>
        /// Get ID from the form name
        /// </summary>
        /// <param name="name">form name</param>
        /// <returns>ID; if dosen't have a correct format, returns -1.</returns>
        private static int GetIDFromName(string name)
        {
            int result = -1;
            // The pattern needs the whole string to be "_" followed by digits, e.g. "_12" gives
            // 12, while "Unit_12" or "_x" give -1. Numbers too large for int also give -1.
            Regex regex = new Regex(k_pattern_dialogName);
            Match m = regex.Match(name);
            int x;
            if (m.Success == true && int.TryParse(m.Groups["x"].Value, out x))
            {
                result = x;
            }

            return result;
        }

        /// <summary>
        /// Select a file path for Open from file selection dialog
        /// </summary>
        /// <param name="title">title of the dialog</param>
        /// <param name="initialDirPath">the initial directory</param>
        /// <param name="defaultFileName">the default file name</param>
        /// <param name="filter">file filter</param>
        /// <returns>file path</returns>
        private string SelectFilePath(string title, string initialDirPath, string defaultFileName, string filter)
        {
            string result = null;

            OpenFileDialog fd = new OpenFileDialog();
            fd.Title = title;
            fd.InitialDirectory = initialDirPath;
            fd.FileName = defaultFileName;
            fd.Filter = filter;

            if (fd.ShowDialog(this) == DialogResult.OK)
            {
                result = fd.FileName;
            }

            return result;
        }

        /// <summary>
        /// Select a file path for saving from file selection dialog
        /// </summary>
        /// <param name="title">title of the dialog</param>
        /// <param name="initialDirPath">the initial directory</param>
        /// <param name="defaultFileName">the default file name</param>
        /// <param name="filter">file filter</param>
        /// <returns>file path</returns>
        private string SelectSaveFilePath(string title, string initialDirPath, string defaultFileName, string filter)
        {
            string result = null;

            SaveFileDialog fd = new SaveFileDialog();
            fd.Title = title;
            fd.InitialDirectory = initialDirPath;
            fd.FileName = defaultFileName;
            fd.Filter = filter;

            // Unlike the open dialog, this one is shown without an owner window.
            if (fd.ShowDialog() == DialogResult.OK)
            {
                result = fd.FileName;
            }

            return result;
        }

        /// <summary>
        /// display the message on the message box
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="icon">icon to display</param>
        private void MessageHandle(string message, MessageBoxIcon icon)
        {
            // The caption is Application.ProductName.
            MessageBox.Show(this, message, Application.ProductName, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// save the Framework configuration
        /// </summary>
        /// <returns>saved file path</returns>
        private string SaveFramework()
        {
            string path = string.Empty;

            // With no stored path, as after New, the user is asked for a location first.
            if (string.IsNullOrEmpty(m_fwConfigFilePath))
            {
                path = SaveAsFramework(m_fwConfig);
            }
            else
            {
                path = SaveFramework(m_fwConfigFilePath, m_fwConfig);
            }
            return path;
        }

        /// <summary>
        /// save the Framework configuration
        /// </summary>
        /// <param name="fwConfig">Framework configuration</param>
        /// <returns>saved file path</returns>
        private string SaveAsFramework(IFrameworkConfig fwConfig)
        {
            string initialDirPath = string.IsNullOrEmpty(m_fwConfigFilePath) ? Path.GetDirectoryName(Environment.CurrentDirectory) : Path.GetDirectoryName(m_fwConfigFilePath);
            return SaveFramework(SelectSaveFilePath(k_title_SelectFWConfig, initialDirPath, k_fileName_Default_FWConfig, k_filter_FWConfig), fwConfig);
        }

        /// <summary>
        /// save Framework configuration
        /// </summary>
        /// <param name="fwConfigPath">Framework configuration path</param>
        /// <param name="fwConfig">Framework configuration</param>
        /// <returns>Framework configuration path</returns>
        /// <exception cref="InvalidOperationException">
        /// There is no Framework configuration
        /// </exception>
        private string SaveFramework(string fwConfigPath, IFrameworkConfig fwConfig)
        {
            // A cancelled save dialog gives an empty path. Nothing is written, and the empty
            // return resets m_fwConfigFilePath in the caller.
            if (string.IsNullOrEmpty(fwConfigPath))
            {
                return string.Empty;
            }

            if (fwConfig == null)
            {
                throw new InvalidOperationException("There is no framework configuration");
            }

            MAPortConfigForm portDefForm = GetMDIChildForm(DialogTypeEnum.FWMAPortConfig) as MAPortConfigForm;
            if (portDefForm != null)
            {
                // Port definitions are rebuilt from the open form's list only when that form
                // exists. Otherwise the loaded definitions are saved as they are.
                fwConfig.PortDefs.Clear();
                foreach (MAPortDefinition item in portDefForm.DataSource as List<MAPortDefinition>)
                {
                    fwConfig.PortDefs.Add(item);
                }
            }

            MappingFileDefForm mappingFileForm = GetMDIChildForm(DialogTypeEnum.FWMappingFileDef) as MappingFileDefForm;
            if (mappingFileForm != null)
            {
                // The mapping file list is rebuilt in the same way, from the open form's list and
                // only when that form exists.
                fwConfig.MappingFileNames.Clear();
                foreach (MappingFile item in mappingFileForm.DataSource as List<MappingFile>)
                {
                    fwConfig.MappingFileNames.Add(item);
                }
            }

            FrameworkConfiguration.SaveFrameworkConfiguration(fwConfigPath, fwConfig);

            return fwConfigPath;
        }

        #endregion
    }
}
