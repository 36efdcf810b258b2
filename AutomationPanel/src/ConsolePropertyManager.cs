/*
 * Extends the shared property manager with a tree of layouts and their panels, where a node's
 * children are built only when it is first expanded or searched, plus a property search. Showing
 * no object swaps the description area for a tab control whose second tab holds the search pane;
 * showing an object puts the bare description control back. AddSearchText collects terms, Search
 * walks every tree node depth-first, reads each ConsoleBrowsable property by reflection, and
 * collects matches into SearchResults, which is bound to the pane's grid. Choosing a result
 * selects its node and focuses the grid row with the same property name. CanShow and OnShow bring
 * the layout or dock panel behind a node to the front.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Console.Shared;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraVerticalGrid.Events;
using PropertyManager = Console.Shared.PropertyManager;

namespace Console
{
    public class ConsolePropertyManager : PropertyManager
    {
        /// <summary>
        /// Created on the first ShowTabs(true) and reused afterwards, together with SearchPane.
        /// </summary>
        public XtraTabControl Tabs;
        /// <summary>
        /// Tracks whether Tabs currently hosts the description control; starts false so the first
        /// ShowTabs(false) does nothing.
        /// </summary>
        public bool _ShowTabs = false;
        public List<string> SearchText = new List<string>();
        private PropertySearch SearchPane;

        public FindTypeEnum FindType { get; set; } = FindTypeEnum.All;
        /// <summary>
        /// Bound directly as the search grid's data source; it is a plain list, so the grid must be
        /// refreshed after it changes.
        /// </summary>
        public List<PropertySearchRecord> SearchResults = new List<PropertySearchRecord>();

        public ConsolePropertyManager(IPropertiesRoot ipr) : base(ipr)
        {
            propertyGridControl1.CellValueChanged += PropertyGridControl1_CellValueChanged;
        }

        /// <summary>
        /// When LoadOnStartup is edited on a selection that includes the main window's default
        /// layout and that layout now has LoadOnStartup false, the default layout is cleared. For
        /// example, unticking it on the default layout sets Main.DefaultLayout to null, while
        /// unticking it on any other layout leaves the default alone.
        /// </summary>
        private void PropertyGridControl1_CellValueChanged(object sender, DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs e)
        {
            if (e.Row.Properties.FieldName == "LoadOnStartup")
            {
                var Main = Program.mainWnd;
                if (Main != null)
                {
                    bool ThisLayout = false;
                    object[] SelectedItems = (object[])propertyGridControl1.SelectedObjects;
                    foreach (var item in SelectedItems)
                    {
                        LayoutForm l = item as LayoutForm;
                        if (l != null)
                        {
                            if (Main.DefaultLayout == l)
                            {
                                ThisLayout = true;
                                break;
                            }
                        }
                    }
                    if (ThisLayout)
                    {
                        if (!Main.DefaultLayout.LoadOnStartup)
                        {
                            Main.DefaultLayout = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every new object shown discards old search results; a null object (nothing selected)
        /// brings up the tabs with the search pane, any other object hides them.
        /// </summary>
        public override TreeListNode ShowProperties(object uc, string Name = null, object subobject = null)
        {
            SearchResults.Clear();
            if (SearchPane != null)
            {
                SearchPane.Clear();
            }
            ShowTabs(uc == null);
            return base.ShowProperties(uc, Name, subobject);
        }

        /// <summary>
        /// Moves the description control between Panel2 and the first tab page, so it sits in one
        /// container at a time. The early return makes repeated calls harmless, and because
        /// _ShowTabs starts false the hide branch is only reached after a show, when Tabs and
        /// SearchPane already exist.
        /// </summary>
        private void ShowTabs(bool Show)
        {
            if (Show == _ShowTabs)
            {
                return;
            }
            var c = propertyDescriptionControl1;
            if (Show)
            {
                if (Tabs == null)
                {
                    Tabs = new XtraTabControl();
                    Tabs.ShowTabHeader = DevExpress.Utils.DefaultBoolean.True;
                    Tabs.HeaderOrientation = TabOrientation.Horizontal;
                    Tabs.HeaderLocation = TabHeaderLocation.Bottom;
                    Tabs.TabPages.Add(Resources.DescriptionTabName);
                    Tabs.TabPages.Add(Resources.SearchTabName);
                    SearchPane = new PropertySearch(this);
                    Tabs.TabPages[1].Controls.Add(SearchPane);
                }
                splitContainerControl1.Panel2.Controls.Remove(c);
                Tabs.TabPages[0].Controls.Add(c);

                Tabs.Width = splitContainerControl1.Panel2.Width;
                Tabs.Height = splitContainerControl1.Panel2.Height;
                Tabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                Tabs.Dock = DockStyle.Fill;
                splitContainerControl1.Panel2.Controls.Add(Tabs);
                SearchPane.Width = Tabs.TabPages[1].Width;
                SearchPane.Height = Tabs.TabPages[1].Height;
                SearchPane.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                SearchPane.Dock = DockStyle.Fill;

                Tabs.Show();
            }
            else
            {
                Tabs.Hide();
                splitContainerControl1.Panel2.Controls.Remove(Tabs);
                Tabs.TabPages[0].Controls.Remove(c);
                splitContainerControl1.Panel2.Controls.Add(c);
            }

            _ShowTabs = Show;
        }

        /// <summary>
        /// Children are built lazily, so expanding a node is the point where they get loaded.
        /// </summary>
        public override void HandleBeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            LoadNode(e.Node);
        }

        public override void OnHide()
        {
            Program.mainWnd.UnopenedLayouts.Unload();
            base.OnHide();
        }

        #region Search Stuff

        /// <summary>
        /// Loads the node's object and, only while the node has no children yet, adds them, so
        /// expanding or searching the same node again does not duplicate entries. Unopened layouts
        /// are marked HasChildren so the tree offers an expand button before their own children
        /// exist; layouts get one child per panel whose user control implements IConsolePanel,
        /// captioned by the panel's Text.
        /// </summary>
        private void LoadNode(TreeListNode node)
        {
            ObjectData Od = node.Tag as ObjectData;
            if (Od == null)
            {
                return;
            }
            Od.Load();
            
            if (Od.Object is UnopenedLayouts u)
            {
                if (node.FirstNode == null)
                {
                    u.Load();
                    foreach (UnopenedLayout i in u)
                    {
                        var n = AddObject(i, node, i.Name, false);
                        if (n != null)
                        {
                            n.HasChildren = true;
                        }
                    }
                }
            }
            else if (Od.Object is LayoutForm lf)
            {
                if (node.FirstNode == null)
                {
                    foreach (ChildForm cf in lf.Panels)
                    {
                        var uc = PanelHelper.GetPanelUserControl(cf) as IConsolePanel;
                        if (uc != null)
                        {
                            AddObject(uc, node, cf.Text, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Trims the term and ignores null, blank and already-present terms; "  foo " is stored as
        /// "foo", and a later " foo" is dropped because List.Contains compares exactly.
        /// </summary>
        public void AddSearchText(string Text)
        {
            if (Text == null)
            {
                return;
            }
            var t = Text.Trim();
            if (string.IsNullOrEmpty(t))
            {
                return;
            }
            if (SearchText.Contains(t))
            {
                return;
            }
            SearchText.Add(t);
        }

        /// <summary>
        /// Recursive depth-first walk that passes the enclosing layout and panel down to
        /// descendants. Only a null lf is replaced, so the outermost LayoutForm on the path is the
        /// one recorded; cf comes from the parent ChildForm of a panel that is also a UserControl.
        /// </summary>
        public void SearchNode(LayoutForm lf, ChildForm cf, TreeListNode node)
        {
            if (node == null)
            {
                return;
            }
            // Loading first lets the search reach children of nodes the user never expanded.
            LoadNode(node);

            if (node.Tag is ObjectData Od)
            {
                var ob = Od.Object;
                if (ob == null)
                {
                    // A node without an object also stops the walk into its children.
                    return;
                }
                if (lf == null)
                {
                    lf = ob as LayoutForm;
                }
                if (cf == null)
                {
                    if (Od.Object is IConsolePanel uc)
                    {
                        if (Od.Object is System.Windows.Forms.UserControl uc2)
                        {
                            cf = uc2.Parent as ChildForm;
                        }
                    }
                }

                var pI = ob.GetType().GetProperties();
                foreach (var p in pI)
                {
                    if (Attribute.IsDefined(p, typeof(ConsoleBrowsableAttribute)))
                    {
                        var val = p.GetValue(ob, null);
                        if (val != null)
                        {
                            var t = val.ToString().Trim();
                            // Empty or whitespace-only values are skipped unless FindType is
                            // Changed.
                            if (FindType == FindTypeEnum.Changed || t.Length > 0)
                            {
                                if (IsMatch(FindType, SearchText, p, t))
                                {
                                    var r = new PropertySearchRecord
                                    {
                                        Text = t,
                                        Layout = lf,
                                        Panel = cf,
                                        Name = p.Name,
                                        Node = node,
                                    };
                                    var attr = p.GetCustomAttributes(typeof(DisplayNameAttribute), true).SingleOrDefault() as DisplayNameAttribute;
                                    if (attr != null)
                                    {
                                        r.DisplayName = attr.DisplayName;
                                    }
                                    else
                                    {
                                        // Falls back to the code name when the property has no
                                        // DisplayNameAttribute.
                                        r.DisplayName = p.Name;
                                    }
                                    SearchResults.Add(r);
                                }
                            }
                        }
                    }
                }
            }

            // Children are searched after the node's own properties, so results come out in tree
            // pre-order.
            for (var n = node.FirstNode; n != null; n = n.NextNode)
            {
                SearchNode(lf, cf, n);
            }
        }

        /// <summary>
        /// Requires SearchPane, which exists only after ShowTabs(true) has run once. The list is
        /// cleared and bound first, filled by walking every root node under a wait cursor, then
        /// RefreshDataSource makes the grid show the added records.
        /// </summary>
        public void Search()
        {
            SearchResults.Clear();
            SearchPane.gridControl1.DataSource = SearchResults;
            SearchPane.gridView1.ClearSelection();

            UseWaitCursor = true;
            foreach (TreeListNode n in treeList1.Nodes)
            {
                SearchNode(null, null, n);
            }
            UseWaitCursor = false;

            SearchPane.gridControl1.RefreshDataSource();
        }

        /// <summary>
        /// Scrolls to and solely selects the record's node, then walks the property grid rows in
        /// order and focuses the first whose descriptor name equals the record's Name; if none
        /// matches, focus is left unchanged.
        /// </summary>
        public void SelectSearchResult(PropertySearchRecord rec)
        {
            if (rec.Node == null)
            {
                return;
            }

            treeList1.MakeNodeVisible(rec.Node);
            treeList1.Selection.Clear();
            rec.Node.Selected = true;
            var f = propertyGridControl1.GetFirst();
            while (f != null)
            {
                var p = propertyGridControl1.GetPropertyDescriptor(f);
                if (p != null)
                {
                    if (p.Name == rec.Name)
                    {
                        propertyGridControl1.FocusedRow = f;
                        return;
                    }
                }
                f = propertyGridControl1.GetNext(f);
            }
        }
        #endregion

        /// <summary>
        /// Returns the LayoutForm behind a node, or for a panel the ToolbarPanel found by
        /// frmMain.GetControlPanel; unopened layouts, nodes without ObjectData and anything else
        /// give null.
        /// </summary>
        public override object CanShow(TreeListNode n)
        {
            var Od = n.Tag as ObjectData;
            if (Od == null)
            {
                return null;
            }
            UnopenedLayout ul = Od.PropertiesObject as UnopenedLayout;
            if (ul != null)
            {
                return null;
            }
            var lf = Od.Object as LayoutForm;
            if (lf != null)
            {
                return lf;
            }

            if (Od.Object is IConsolePanel p)
            {
                var fo = p as Control;
                if (fo != null)
                {
                    var dp = frmMain.GetControlPanel(fo) as ToolbarPanel;
                    if (dp != null)
                    {
                        return dp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A ToolbarPanel from CanShow is shown only if it is a DockPanel; a layout is activated
        /// instead.
        /// </summary>
        public override void OnShow(TreeListNode n)
        {
            var r = CanShow(n);
            if (r == null)
            {
                return;
            }
            LayoutForm f = r as LayoutForm;
            if (f != null)
            {
                f.Activate();
            }
            else
            {
                DevExpress.XtraBars.Docking.DockPanel d = r as DevExpress.XtraBars.Docking.DockPanel;
                if (d != null)
                {
                    d.Show();
                }
            }
        }
    }

    /// <summary>
    /// One row of the search grid: where a matching property lives, its name and trimmed value, and
    /// the tree node to jump back to.
    /// </summary>
    public class PropertySearchRecord
    {
        public LayoutForm Layout { get; set; }
        public ChildForm Panel { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public TreeListNode Node { get; set; }

        private string _DisplayName;
        /// <summary>
        /// An empty or null stored name falls back to Name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(_DisplayName))
                {
                    return Name;
                }
                return _DisplayName;
            }
            set
            {
                _DisplayName = value;
            }
        }

        /// <summary>
        /// Empty string rather than null when the record has no layout, and the same for PanelName
        /// with no panel.
        /// </summary>
        public string LayoutName
        {
            get
            {
                if (Layout == null)
                {
                    return "";
                }
                return Layout.DisplayName;
            }
        }

        public string PanelName
        {
            get
            {
                if (Panel == null)
                {
                    return "";
                }
                return Panel.DisplayName;
            }
        }
    }

}
