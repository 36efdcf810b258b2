/*
 * Modal dialog that lets the user pick a panel type or a panel/toolbar file from a tree.
 * Initialize collects panel classes from plug-in assemblies through GetPanels and
 * LoadAssemblyPanels, which use ConsolePanelAttribute and the HiddenPanels INI list, and collects
 * files through LoadFiles. It then sorts and filters them and appends tree nodes under folder
 * nodes cached in _DirNodes; template files go under a separate group built by
 * BuildTemplateTreeItems and AddSubFolderItem. Changing the focused node refreshes the preview
 * image. OK or a double-click stores SelectedType and _SelectedIndex, and the caller reads them
 * after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Console.Shared;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraVerticalGrid.Rows;

namespace Console
{
    public class PanelSelect : XtraForm
    {
        /// <summary>
        /// Maps a backslash-joined folder path, compared case-insensitively, to its tree node.
        /// Every prefix gets its own entry, so "A\B" caches both "A" and "A\B".
        /// </summary>
        Dictionary<string, TreeListNode> _DirNodes = new Dictionary<string, TreeListNode>(1,StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Stays -1 until OK accepts a selection, then copies the item's SelectedIndex, which
        /// AllowPanelType sets to the item's position in the caller's type filter.
        /// </summary>
        int _SelectedIndex = -1;
        IConsoleApp _ap;
        Dictionary<string, int> _TypeFilter; // populated from Types list, used in AllowPanelType to add in correct order

        /// <summary>
        /// Written only by btnOK_Click, from the chosen item's Type. IsSelectedToolbar treats this
        /// value as a possible file path.
        /// </summary>
        public string SelectedType
        {
            get; set;
        }
        /// <summary>
        /// Leaves the designer's title and caption unchanged and never lists toolbar files.
        /// </summary>
        public PanelSelect(IConsoleApp ap, List<string> TypeFilter = null, Point? Location = null)
        {
            _ap = ap;
            Initialize(ap, null, null, false, TypeFilter, Location);
        }
        public PanelSelect(IConsoleApp ap, string Title, string Caption, bool ToolbarFiles = false, List<string> TypeFilter = null, Point? Location = null)
        {
            Initialize(ap, Title, Caption, ToolbarFiles, TypeFilter, Location);
        }

        /// <summary>
        /// Builds the full list of panel classes. It reads the comma-separated HiddenPanels value
        /// and trims each name, so "Ns.A, B" hides {"Ns.A","B"}; an empty value leaves hidden null,
        /// which hides nothing. It then scans the two fixed assemblies and finally every Panel*.dll
        /// in the panels directory.
        /// </summary>
        static public List<PanelItem> GetPanels()
        {
            string tmp = INI.Read("HiddenPanels", "", "").Trim();
            HashSet<string> hidden = null;
            if (!string.IsNullOrEmpty(tmp))
            {
                hidden = new HashSet<string>();
                string[] h = tmp.Split(new char[] { ',' });
                foreach (string _ in h)
                {
                    hidden.Add(_.Trim());
                }
            }
            List<PanelItem> panels = new List<PanelItem>();

            // The fixed plug-in assemblies are looked for next to the assembly that contains this
            // code.
            string DLLDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            LoadAssemblyPanels(Path.Combine(DLLDir, "AutomationPanel.Panels.dll"), hidden, ref panels);
            LoadAssemblyPanels(Path.Combine(DLLDir, "AutomationPanel.Panels.Chart.dll"), hidden, ref panels);

            string PanelsDir = PanelHelper.GetPanelsPath();
            if (Directory.Exists(PanelsDir))
            {
                // Enumeration order is not relied on, because Initialize sorts the list
                // afterwards.
                foreach (string f in Directory.EnumerateFiles(PanelsDir, "Panel*.dll"))
                {
                    LoadAssemblyPanels(Path.Combine(PanelsDir, f), hidden, ref panels);
                }
            }
            return panels;
        }

        /// <summary>
        /// IF setHidden is NULL, then all the panels in this assembly are returned
        /// </summary>
        static public void LoadAssemblyPanels(string FilePath, HashSet<string> setHidden, ref List<PanelItem> ret)
        {
            // A plug-in library that is not shipped is skipped. LoadFile throws on a bad file, and
            // that exception reaches the caller.
            if (!File.Exists(FilePath)) return;
            // Only exported types carrying ConsolePanelAttribute become items.
            Assembly a = Assembly.LoadFile(FilePath);
            foreach (Type t in a.GetExportedTypes())
            {
                if (null != Attribute.GetCustomAttribute(t, typeof(ConsolePanelAttribute)))
                {
                    // && binds tighter than ||, so a type is kept when there is no hidden set, or
                    // when neither its full name nor its simple name is listed. For example,
                    // hidden {"MyPanel"} drops Ns.MyPanel.
                    if(setHidden == null || !setHidden.Contains(t.FullName) && !setHidden.Contains(t.UnderlyingSystemType.Name))
                    {
                        PanelItem p = new PanelItem(t);
                        // SingleInstance defaults to false and changes only when the type carries
                        // SingleInstanceAttribute.
                        p.SingleInstance = false; 
                                            
                        // PanelItem is a class (GetSelection uses "as" on it), so attribute values
                        // set after Add still appear in the list.
                        ret.Add(p);
                        
                        Attribute siAttribute = Attribute.GetCustomAttribute(t, typeof(SingleInstanceAttribute));
                        if(siAttribute != null)
                        {
                            p.SingleInstance = ((SingleInstanceAttribute)siAttribute).SingleInstance;
                        }
                        Attribute imageAttribute = Attribute.GetCustomAttribute(t, typeof(ImageAttribute));
                        if (imageAttribute != null)
                        {
                            p.Image = ((ImageAttribute)imageAttribute).Image;
                        }

                    }
                }
            }          
        }

        /// <summary>
        /// KeyPreview routes keys here before the tree sees them. Ctrl+C copies the selected item's
        /// ShortName and does nothing for folder nodes or an empty name.
        /// </summary>
        private void PanelSelect_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.Control | Keys.C))
            {
                PanelItem pi = GetSelection();
                if (pi != null && string.IsNullOrEmpty(pi.ShortName) == false)
                {
                    System.Windows.Forms.Clipboard.SetText(pi.ShortName);
                }
            }
        }
        public int GetSelectedIndex()
        {
            return _SelectedIndex;
        }
        /// <summary>
        /// Returns the text before the first comma, trimmed, so "Ns.Panel, Asm" gives "Ns.Panel".
        /// Without a comma the whole string is trimmed.
        /// </summary>
        private string GetBaseType(string Type)
        {
            int i = Type.IndexOf(",");
            if (i >= 0)
            {
                Type = Type.Substring(0, i);
            }
            return Type.Trim();
        }
        /// <summary>
        /// A null or empty list leaves _TypeFilter null, and AllowPanelType then admits everything.
        /// ix advances for every entry, duplicates included, so ["A","B","a"] maps A to 0 and B to
        /// 1, and the case-insensitive duplicate "a" is skipped.
        /// </summary>
        private void SetTypeFilter(List<string> Types)
        {
            if(Types == null || Types.Count == 0)
            {
                // ALL panels
                return;
            }

            _TypeFilter = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            int ix = 0;
            foreach (string t in Types)
            {
                string Type = GetBaseType(t);
                if (_TypeFilter.ContainsKey(Type) == false)
                {
                    _TypeFilter.Add(Type, ix);
                }
                ix++;
            }
        }
        /// <summary>
        /// Besides answering, this sets pi.SelectedIndex on a match. With the filter above, Type
        /// "B, Asm" returns true and sets SelectedIndex to 1.
        /// </summary>
        private bool AllowPanelType(PanelItem pi)
        {
            if(_TypeFilter == null)
            {
                return true;
            }
            string Type = GetBaseType(pi.Type);
            int ix = -1;
            bool ret = _TypeFilter.TryGetValue(Type, out ix);
            if (ret)
            {
                pi.SelectedIndex = ix;
            }
            return ret;
        }
        /// <summary>
        /// InitializeComponent must run first, because the code below touches labelControl1 and
        /// treeList1. A supplied Location switches to manual, topmost placement, which
        /// PanelSelect_Shown later keeps on screen.
        /// </summary>
        public void Initialize(IConsoleApp ap, string Title, string Caption, bool ToolbarFiles = false, List<string> TypeFilter=null, Point? Location = null)
        {
            _ap = ap;
            InitializeComponent();
            KeyPreview = true;
            KeyDown += new KeyEventHandler(PanelSelect_KeyDown);
            Shown += new EventHandler(PanelSelect_Shown);

            if (Location != null)
            {
                this.Location = Location.Value;
                TopMost = true;
                StartPosition = FormStartPosition.Manual;
            }
            // The filter must exist before the panel loop below calls AllowPanelType.
            SetTypeFilter(TypeFilter);

            if (string.IsNullOrEmpty(Title) == false) this.Text = Title;
            if (string.IsNullOrEmpty(Caption) == false) labelControl1.Text = Caption;


            // The first flag admits types containing ".BRIRIBEX", and pack admits
            // CellVoltagePanel.
            bool BRIRIBEX = INI.IsSolutionBcTS();
            INI.ReadBOOL("Modularity", false);
            bool pack = INI.IsSolutionPackOrModule();

            List<PanelItem> panels = GetPanels();
            // add modularized support files
            List<PanelItem> Local = new List<PanelItem>();
            List<PanelItem> System = new List<PanelItem>();
            // File items are loaded only when there is no type filter. Toolbar mode adds .toolbar
            // files to the main list, where DisplayPath places them. Otherwise .panel files from
            // two roots go into System and Local for the templates group.
            if (TypeFilter == null)
            {
                if (ToolbarFiles)
                {
                    LoadFiles("$SUPPORTDIR", "*.toolbar", ref panels);
                }
                else
                {
                    LoadFiles(PanelHelper.GetPanelsPath(), "*.panel", ref System);
                    LoadFiles("$SUPPORTDIR\\Panels", "*.panel", ref Local);
                }
            }
            TreeListNode tilePanelNode = null;
            // Classes sort by DisplayName. Templates sort by Type, their path, so AddSubFolderItem
            // meets folders in path order.
            panels.Sort(delegate (PanelItem x, PanelItem y)
            {
                return x.DisplayName.CompareTo(y.DisplayName);
            });
            System.Sort(delegate (PanelItem x, PanelItem y)
            {
                return x.Type.CompareTo(y.Type);
            });
            Local.Sort(delegate (PanelItem x, PanelItem y)
            {
                return x.Type.CompareTo(y.Type);
            });
            // GetDirNode("") returns null, so the templates node is appended at root level, with
            // System and Local groups beneath it.
            if (Local.Count > 0 || System.Count > 0)
            {
                TreeListNode dirNode = GetDirNode("");
                TreeListNode FilterNode = treeList1.AppendNode(null, dirNode);
                FilterNode.SetValue("Name", Resources.SELECTPANEL_TEMPLATES);
                if (System.Count > 0)
                {
                    BuildTemplateTreeItems(FilterNode, Resources.SELECTPANEL_SYSTEM, ref System);
                }
                if (Local.Count > 0)
                {
                    BuildTemplateTreeItems(FilterNode, Resources.SELECTPANEL_LOCAL, ref Local);
                }
            }
            // Each continue drops an item. The checks are fixed excluded types, the host's hide
            // list by ShortName, and then the type filter.
            foreach (PanelItem p in panels)
            {
                if (BRIRIBEX == false && p.Type.IndexOf(".BRIRIBEX", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    continue; //Not allowed BRIRIBEX unless BRIRIBEX
                }
                if (p.Type.IndexOf("Panels.DeviceMonitorPanel") != -1)
                {
                    continue;
                }
                if (p.Type.IndexOf("Panels.BRIRIBEX.CellVoltagePanel") != -1 && (false == pack))
                {
                    continue;
                }
                if (p.Type.IndexOf("Panels.Engine.TestMonitorForm") != -1)
                {
                    continue;
                }

                {
                    if (_ap != null && _ap.IsPanelToHide(p.ShortName) == true) // checking if panel should be filtered
                    {
                        continue;
                    }
                }

                if (AllowPanelType(p) == false) // check if type should show in choose dialog
                {
                    continue;
                }

                // An empty DisplayPath yields null from GetDirNode, which places the node at root
                // level.
                TreeListNode dirNode = GetDirNode(p.DisplayPath);
                TreeListNode node = treeList1.AppendNode(null, dirNode);
                node.Tag = p;
                node.SetValue("Name", p.DisplayName);
                // TilePanel is remembered so that it can receive the initial focus.
                if (p.ShortName == "TilePanel")
                {
                    tilePanelNode = node;
                }
            }
            // These handlers are attached only after the tree is filled, so appending nodes above
            // never runs them.
            treeList1.DoubleClick += new EventHandler(treeList1_DoubleClick);
            treeList1.FocusedNodeChanged += new FocusedNodeChangedEventHandler(treeList1_FocusedNodeChanged);

            treeList1.Appearance.FocusedCell.Options.UseBackColor = true;
            treeList1.Appearance.FocusedCell.BackColor = Color.FromArgb(205, 221, 247);

            treeList1.Appearance.FocusedCell.Options.UseForeColor = true;
            treeList1.Appearance.FocusedCell.ForeColor = Color.Black;

            treeList1.OptionsFind.AllowIncrementalSearch = true;
            // Setting FocusedNode here fires treeList1_FocusedNodeChanged, which updates the
            // preview.
            if (tilePanelNode != null)
            {
                treeList1.FocusedNode = tilePanelNode;
            }
            // Runs once more so the preview reflects the initial state even when no TilePanel node
            // exists.
            UpdatePreview();
            // treeList1.FocusedNode SELECTED NODE was selected, but still need focus for keyboard input for search
            treeList1.Focus();
        }
    
        /// <summary>
        /// Applies only to manual placement. Each axis is pulled inside the screen under that point
        /// with a 2-pixel margin. For example, with bounds 0..1920, X=1800 and Width=400, the right
        /// edge overflows, so X becomes 1920-400-2=1518.
        /// </summary>
        private void PanelSelect_Shown(object sender, EventArgs e)
        {
            if (StartPosition == FormStartPosition.Manual) // handle Size if it doesn't fit on screen
            {
                var form = Screen.FromPoint(Location);
                int X = Location.X;
                int Y = Location.Y;
                if (Location.X < form.Bounds.Left)
                {
                    X = form.Bounds.Left + 2;
                }
                else if (Location.X + Width > form.Bounds.Right)
                {
                    X = form.Bounds.Right - Width - 2;
                }
                if (Location.Y < form.Bounds.Top)
                {
                    Y = form.Bounds.Top + 2;
                }
                else if (Location.Y + Height > form.Bounds.Bottom)
                {
                    Y = form.Bounds.Bottom - Height - 2;
                }
                if (X != Location.X || Y != Location.Y)
                {
                    Location = new Point(X, Y);
                }
            }
        }

        /// <summary>
        /// Load a  file/folder hierarchy when all items under a single parent tree node.
        /// </summary>
        /// <param name="lstTemplates">The file system panels</param>
        private void BuildTemplateTreeItems(TreeListNode parent, string strNodeName, ref List<PanelItem> lstTemplates)
        {
            // Converts '/' to '\' and finds the first "\panels\", ignoring case; the 8 skipped
            // characters are exactly that marker. For example, "C:\Data\Panels\Pumps\Main.panel"
            // passes "Pumps\Main.panel" on, and items without the marker are not added.
            TreeListNode TemplateNode = this.treeList1.AppendNode(null, parent);
            TemplateNode.SetValue("Name", strNodeName);
            foreach (PanelItem item in lstTemplates)
            {
                string strFile = item.Type.Replace('/', '\\');
                int i = strFile.ToLower().IndexOf("\\panels\\");
                if (i != -1)
                {
                    AddSubFolderItem(TemplateNode, strFile.Substring(i + 8), item);
                }
            }
        }

        /// <summary>
        /// Add a new sub folder and file to its parent tree node 
        /// </summary>
        private void AddSubFolderItem(TreeListNode parent, string strItemPath, PanelItem pi)
        {
            // Works recursively, one path segment per call. With no backslash left, the rest is a
            // file name.
            int path_index = strItemPath.IndexOf("\\");
            if (path_index == -1)
            {
                //add directlys
                TreeListNode child = parent.FirstNode;
                int child_index = 0;
                // Counts the leading children that have no children of their own, so the new file
                // goes after the existing files and before the first folder. Folders created below
                // always receive a child at once.
                while (child != null)//add files after folders
                {
                    if (child.HasChildren)
                    {
                        break;
                    }
                    child_index++;
                    child = child.NextNode;
                }
                TreeListNode newNode = this.treeList1.AppendNode(null, parent);

                newNode.Tag = pi;
                this.treeList1.SetNodeIndex(newNode, child_index);
                newNode.SetValue("Name", pi.DisplayName);
                return;
            }
            // The first segment names a folder, which is matched against existing children by an
            // exact, case-sensitive "Name" value. If found, the call recurses into it; otherwise a
            // new folder node is appended and the call recurses into that.
            string child_name = strItemPath.Substring(0, path_index);
            TreeListNode child_node = parent.FirstNode;
            bool isFind = false;
            while (child_node != null)
            {
                if (child_node.GetValue("Name").ToString() == child_name)
                {//found
                    AddSubFolderItem(child_node, strItemPath.Substring(path_index + 1), pi);
                    isFind = true;
                    break;
                }
                child_node = child_node.NextNode;
            }
            if (!isFind)
            {
                TreeListNode folderForFile = this.treeList1.AppendNode(null, parent);
                folderForFile.SetValue("Name", child_name);
                AddSubFolderItem(folderForFile, strItemPath.Substring(path_index + 1), pi);
            }
        }

        private void treeList1_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            UpdatePreview();
        }

        /// <summary>
        /// Leading backslashes are stripped and the result trimmed; an empty path returns null,
        /// meaning root. Otherwise each prefix is looked up or created under the previous one, so
        /// "A\B" creates or reuses "A" and then "A\B".
        /// </summary>
        private TreeListNode GetDirNode(string Dir)
        {
            // some of them had " file names, like on dxsplitcontainer, DONT KNOW WHY
            if (string.IsNullOrEmpty(Dir) == false)
            {
                while (Dir.Length > 0 && '\\' == Dir[0]) Dir = Dir.Substring(1);
                Dir = Dir.Trim();
            }
            if (string.IsNullOrEmpty(Dir))
            {
                return null;
            }

            // A fully cached path returns at once, without walking its prefixes.
            if (_DirNodes.Keys.Contains(Dir))
            {
                return _DirNodes[Dir];
            }

            TreeListNode retNode = null;
            TreeListNode node;
            string key = "";
            string[] Folders = Dir.Split(new char[] { '\\' });
            for (int i = 0; i < Folders.Length; i++)
            {
                if(string.IsNullOrEmpty(key))
                {
                    key = Folders[i];
                }
                else
                {
                    key += "\\" + Folders[i];
                }
                if(_DirNodes.Keys.Contains(key) == false)
                {
                    node = treeList1.AppendNode(null, retNode);
                    node.SetValue("Name", Folders[i]);
                    _DirNodes.Add(key, node);
                }
                else
                {
                    node = _DirNodes[key];
                }

                retNode = node;
            }
            return retNode;
        }
        /// <summary>
        /// Returns an item only for exactly one selected node. Folder and group nodes have no
        /// PanelItem Tag and yield null.
        /// </summary>
        private PanelItem GetSelection()
        {
            if (treeList1.Selection.Count != 1)
            {
                return null;
            }
            return treeList1.Selection[0].Tag as PanelItem;
        }
        /// <summary>
        /// The preview shows the item's image only if that file exists; otherwise it is cleared.
        /// </summary>
        private void UpdatePreview()
        {
            string imgfname = "";
            PanelItem pi = GetSelection();
            if(pi != null)
            {
                 imgfname = pi.ImageLocation;
            }

            if (string.IsNullOrEmpty(imgfname) == false && File.Exists(imgfname))
            {
                pictureBox1.ImageLocation = imgfname;
            }
            else
            {
                pictureBox1.ImageLocation = "";
            }
        }
        /// <summary>
        /// Double-click follows the OK path, which ignores folder nodes because GetSelection
        /// returns null for them.
        /// </summary>
        private void treeList1_DoubleClick(object sender, EventArgs e)
        {
            btnOK.PerformClick();
        }
        /// <summary>
        /// The argument is first passed through INI.Read and the result made absolute; a missing
        /// directory adds nothing. The search includes subfolders.
        /// </summary>
        public static void LoadFiles(string Path, string Wildcard, ref List<PanelItem> ret)
        {
            Path = INI.Read(null, Path, "");
            Path = System.IO.Path.GetFullPath(Path);
            if (false == Directory.Exists(Path))
            {
                return;
            }

            foreach (string strFile in Directory.EnumerateFiles(Path, Wildcard, SearchOption.AllDirectories))
            {
                PanelItem pi = new PanelItem(strFile);

                // Derives the subfolder relative to the root. For root "C:\S\Panels",
                // "C:\S\Panels\Pumps\A.panel" gives "\Pumps", which GetDirNode strips to "Pumps".
                // A file directly in the root gives "\", which GetDirNode turns into root
                // placement.
                string Dir = System.IO.Path.GetDirectoryName(strFile.Substring(Path.Length)).Trim();
                if (string.IsNullOrEmpty(Dir) == false)
                {
                    pi.DisplayPath = Dir;
                }
                ret.Add(pi);
            }
        }

        /// <summary>
        /// With no item selected, for example a folder, the click does nothing and the dialog stays
        /// open. For a .toolbar file, the host's Toolbar_ExportBeforeImport supplies the result,
        /// and Close runs only on OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            PanelItem pi = GetSelection();
            if (pi == null)
            {
                return;
            }
            SelectedType = pi.Type;
            _SelectedIndex = pi.SelectedIndex;

            if (IsSelectedToolbar())
            {
                DialogResult = _ap.Toolbar_ExportBeforeImport();
            }
            else 
            {
                DialogResult = DialogResult.OK;
            }
            if (DialogResult.OK == DialogResult)
            {
                Close();
            }
        }
        /// <summary>
        /// Reads the current tree selection, not the value stored at OK, and returns "" when
        /// nothing usable is selected.
        /// </summary>
        public string GetSelectedPanel()
        {
            PanelItem pi = GetSelection();
            if (pi == null)
            {
                return "";
            }
            return pi.ToString();
        }
        /// <summary>
        /// Returns false when no item is selected.
        /// </summary>
        public bool IsSelectedPanelSingleInstance()
        {
            PanelItem p = GetSelection();
            if (p == null)
            {
                return false;
            }
            return p.SingleInstance;
        }
        /// <summary>
        /// Returns true only when SelectedType names an existing file with a .toolbar extension,
        /// ignoring case. SelectedType is null before OK, and any exception also gives false.
        /// </summary>
        public bool IsSelectedToolbar()
        {
            bool bToolbarInAssembly = false;

            try
            {
                if (File.Exists(SelectedType))
                {
                    { //check if it is a assembled toolbar
                        string ext = Path.GetExtension(SelectedType);
                        bToolbarInAssembly = ext.Equals(".toolbar", StringComparison.InvariantCultureIgnoreCase);
                    }
                }
            }
            catch (Exception)
            {

            }
            return bToolbarInAssembly;
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelSelect));
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colName});
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.Editable = false;
            this.treeList1.OptionsBehavior.ReadOnly = true;
            this.treeList1.OptionsView.ShowColumns = false;
            this.treeList1.OptionsView.ShowIndicator = false;
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // PanelSelect
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.labelControl1);
            this.Name = "PanelSelect";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// Designer-created controls. treeList1's single column binds to the "Name" value that
        /// every node sets.
        /// </summary>
        private LabelControl labelControl1;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private PictureBox pictureBox1;
        private TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colName;
        #endregion
    }
}
