// Stand-in for DevExpress WinForms (XtraTreeList: TreeList, nodes, columns, events), written from the suite's callers.
// The tree is a TreeView whose rows draw the node's value of each visible column under a column header strip;
// nodes are appended by code or built from a bound list (KeyFieldName/ParentFieldName).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>
    /// Imitates the XtraTreeList control on a WinForms TreeView: TreeList keeps its own
    /// TreeListNode objects, mirrors each one onto a TreeView node (its view) and paints every
    /// visible column of a row itself in Tree_DrawNode, while HeaderStrip paints the captions and
    /// drags column edges. A bound list becomes nodes in BuildBoundNodes, which links each record
    /// to its parent through KeyFieldName and ParentFieldName. Cell values of bound nodes are read
    /// and written through the list's property descriptors; unbound nodes keep their values in a
    /// per-node dictionary. The syncing flag stops changes made by code from raising the tree
    /// list's events, and ShowEditor places an inline editor over the focused cell.
    /// </summary>
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
    public enum LineStyle { None, Percent50, Dark, Light, Solid, Large }
    public enum DragNodesMode { None, Single, Multiple, Standard = Single }
    public enum DropNodesMode { Default, Standard, Advanced }
    public enum FilterMode { Default, Standard, Extended, Smart, ParentBranch, EntireBranch, Matches }
    public enum DefaultNodeCheckBoxStyle { Default, Check, Radio }
    public enum TreeListMultiSelectMode { RowSelect, CellSelect }
    public enum HitInfoType { None, Cell, Row, RowIndicator, Column, ColumnPanel, Button, StateImage, SelectImage, NodeCheckBox, Empty, Band }

    /// <summary>
    /// Only ShowColumns, ShowButtons, ShowRoot, ShowCheckBoxes, AutoWidth, ShowHorzLines and
    /// ShowVertLines are read by this stub's tree list. The indicator, auto filter row, caption,
    /// tree lines, even/odd row appearances and focus frame settings are only stored, whereas
    /// DevExpress draws those parts from them.
    /// </summary>
    public class TreeListOptionsView
    {
        internal TreeList owner; bool showCheckBoxes;
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowRoot { get; set; } = true;
        public bool ShowButtons { get; set; } = true;
        public bool ShowCheckBoxes { get => showCheckBoxes; set { showCheckBoxes = value; owner?.ShowCheckBoxesChanged(); } }
        public DefaultBoolean ShowTreeLines { get; set; }
        public bool ShowFirstLines { get; set; } = true;
        public bool ShowFocusedFrame { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool AutoWidth { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public DefaultNodeCheckBoxStyle CheckBoxStyle { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public DevExpress.XtraTreeList.DrawFocusRectStyle FocusRectStyle { get; set; }
        public bool ShowCaption { get; set; }
        public DefaultBoolean ColumnHeaderAutoHeight { get; set; }
        public LineStyle TreeLineStyle { get; set; }
    }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    /// <summary>
    /// Only Editable, ReadOnly, AllowRecursiveNodeChecking and AutoPopulateColumns change anything
    /// in this stub. The tooltip, editor show mode, incremental search and select-all-in-editor
    /// flags are only kept, unlike DevExpress, which acts on them.
    /// </summary>
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowRecursiveNodeChecking { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool ShowToolTips { get; set; } = true;
        public bool AutoSelectAllInEditor { get; set; } = true;
        public bool ExpandNodeOnDrag { get; set; } = true;
        public DevExpress.Utils.EditorShowMode EditorShowMode { get; set; }
        public bool MoveOnEdit { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; }
    }
    /// <summary>
    /// MultiSelectMode, UseIndicatorForSelection and EnableAppearanceFocusedCell are only stored
    /// here. Selection is always by whole row, and a focused cell gets no separate appearance,
    /// unlike DevExpress, where these settings take effect.
    /// </summary>
    public class TreeListOptionsSelection
    {
        internal TreeList owner; bool focusedRow = true;
        public bool MultiSelect { get; set; }
        public TreeListMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get => focusedRow; set { if (focusedRow == value) return; focusedRow = value; owner?.LayoutChanged(); } }
        public bool UseIndicatorForSelection { get; set; }
        public bool SelectNodesOnRightClick { get; set; }
    }
    /// <summary>
    /// The customization and menu options are only kept. Columns are never moved or sorted by the
    /// user, and no built-in column, footer or node menu is shown: a right click only raises
    /// PopupMenuShowing with an empty menu. DevExpress provides those features and switches them
    /// with these flags.
    /// </summary>
    public class TreeListOptionsCustomization { public bool AllowColumnMoving { get; set; } = true; public bool AllowColumnResizing { get; set; } = true; public bool AllowSort { get; set; } = true; public bool AllowFilter { get; set; } = true; public bool AllowQuickHideColumns { get; set; } = true; public bool AllowBandMoving { get; set; } = true; public bool AllowBandResizing { get; set; } = true; public bool AllowChangeColumnParent { get; set; } public bool ShowBandsInCustomizationForm { get; set; } = true; }
    public class TreeListOptionsMenu { public bool EnableColumnMenu { get; set; } = true; public bool EnableFooterMenu { get; set; } = true; public bool EnableNodeMenu { get; set; } = true; public bool ShowAutoFilterRowItem { get; set; } = true; public bool ShowExpandCollapseItems { get; set; } = true; }
    /// <summary>
    /// This stub never shows a find panel, so the find settings are only stored. DevExpress builds
    /// and runs its find panel from them.
    /// </summary>
    public class TreeListOptionsFind { public bool AllowFindPanel { get; set; } = true; public bool AlwaysVisible { get; set; } public bool ShowCloseButton { get; set; } = true; public bool ShowClearButton { get; set; } = true; public bool ShowFindButton { get; set; } = true; public bool HighlightFindResults { get; set; } = true; public string FindNullPrompt { get; set; } public int FindDelay { get; set; } = 1000; public DevExpress.XtraEditors.FindMode FindMode { get; set; } public bool ExpandNodesOnSearch { get; set; } = true; public string FindFilterColumns { get; set; } = "*"; public bool AllowIncrementalSearch { get; set; } }
    public class TreeListOptionsDragAndDrop { public DragNodesMode DragNodesMode { get; set; } public DropNodesMode DropNodesMode { get; set; } public bool AcceptOuterNodes { get; set; } public bool ExpandNodeOnDrag { get; set; } = true; public bool CanCloneNodesOnDrop { get; set; } }
    /// <summary>
    /// No filter is applied to the nodes in this stub, so the filter options have no effect, unlike
    /// DevExpress.
    /// </summary>
    public class TreeListOptionsFilter { public FilterMode FilterMode { get; set; } public bool AllowFilterEditor { get; set; } = true; public bool AllowColumnMRUFilterList { get; set; } = true; public bool AllowMRUFilterList { get; set; } = true; public bool ShowAllValuesInFilterPopup { get; set; } }
    public class TreeListOptionsNavigation { public bool AutoMoveRowFocus { get; set; } public bool EnterMovesNextColumn { get; set; } public bool AutoFocusNewNode { get; set; } public bool UseTabKey { get; set; } = true; public bool MoveOnEdit { get; set; } = true; }
    public class TreeListAppearanceCollection
    {
        public void SaveLayoutToStream(System.IO.Stream stream) => DevExpress.XtraGrid.Views.Base.AppearanceLayout.Save(this, stream);
        public void RestoreLayoutFromStream(System.IO.Stream stream) => DevExpress.XtraGrid.Views.Base.AppearanceLayout.Restore(this, stream);
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
        public AppearanceObject Caption { get; } = new AppearanceObject();
    }

    public class NodeEventArgs : EventArgs { public NodeEventArgs(TreeListNode node) { Node = node; } public TreeListNode Node { get; } }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
    public class FocusedNodeChangedEventArgs : NodeEventArgs { public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; } public TreeListNode OldNode { get; } }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
    public class BeforeExpandEventArgs : NodeEventArgs { public BeforeExpandEventArgs(TreeListNode node) : base(node) { } public bool CanExpand { get; set; } = true; }
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);
    public class BeforeCollapseEventArgs : NodeEventArgs { public BeforeCollapseEventArgs(TreeListNode node) : base(node) { } public bool CanCollapse { get; set; } = true; }
    public delegate void BeforeCollapseEventHandler(object sender, BeforeCollapseEventArgs e);
    public class CellValueChangedEventArgs : NodeEventArgs { public CellValueChangedEventArgs(TreeListColumn column, TreeListNode node, object value) : base(node) { Column = column; Value = value; } public TreeListColumn Column { get; } public object Value { get; } }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public class ColumnChangedEventArgs : EventArgs { public ColumnChangedEventArgs(TreeListColumn column) { Column = column; } public TreeListColumn Column { get; } }
    public delegate void ColumnChangedEventHandler(object sender, ColumnChangedEventArgs e);
    public class FocusedColumnChangedEventArgs : EventArgs { public FocusedColumnChangedEventArgs(TreeListColumn column, TreeListColumn old) { Column = column; OldColumn = old; } public TreeListColumn Column { get; } public TreeListColumn OldColumn { get; } }
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);
    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public CustomDrawNodeCellEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListColumn column, TreeListNode node, string text) { Cache = cache; Bounds = bounds; Appearance = appearance; Column = column; Node = node; CellText = text; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public TreeListColumn Column { get; }
        public TreeListNode Node { get; }
        public string CellText { get; set; }
        public object CellValue => Node?.GetValue(Column);
        public bool Handled { get; set; }
        public bool Focused { get; internal set; }
        internal Action defaultDraw;
        public void DefaultDraw() { defaultDraw?.Invoke(); Handled = true; }
    }
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
    public class GetCustomNodeCellEditEventArgs : EventArgs { public GetCustomNodeCellEditEventArgs(TreeListColumn column, TreeListNode node, RepositoryItem item) { Column = column; Node = node; RepositoryItem = item; } public TreeListColumn Column { get; } public TreeListNode Node { get; } public RepositoryItem RepositoryItem { get; set; } }
    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);
    public class BeforeDragNodeEventArgs : NodeEventArgs { public BeforeDragNodeEventArgs(TreeListNode node) : base(node) { } public bool CanDrag { get; set; } = true; }
    public delegate void BeforeDragNodeEventHandler(object sender, BeforeDragNodeEventArgs e);
    public class AfterDragNodeEventArgs : NodeEventArgs { public AfterDragNodeEventArgs(TreeListNode node, TreeListNode oldParent, TreeListNode newParent) : base(node) { OldParent = oldParent; NewParent = newParent; } public TreeListNode OldParent { get; } public TreeListNode NewParent { get; } public bool IsCopy { get; set; } }
    public class BeforeDropNodeEventArgs : EventArgs { public BeforeDropNodeEventArgs(TreeListNode source, TreeListNode destination, DragEventArgs e) { SourceNode = source; DestinationNode = destination; DragArgs = e; } public TreeListNode SourceNode { get; } public TreeListNode DestinationNode { get; } public DragEventArgs DragArgs { get; } public bool Cancel { get; set; } public bool IsCopy { get; set; } }
    public delegate void BeforeDropNodeEventHandler(object sender, BeforeDropNodeEventArgs e);
    public delegate void AfterDragNodeEventHandler(object sender, AfterDragNodeEventArgs e);
    public class CustomColumnDisplayTextEventArgs : EventArgs { public CustomColumnDisplayTextEventArgs(TreeListColumn column, TreeListNode node, object value, string text) { Column = column; Node = node; Value = value; DisplayText = text; } public TreeListColumn Column { get; } public TreeListNode Node { get; } public object Value { get; } public string DisplayText { get; set; } }
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
    public class PopupMenuShowingEventArgs : EventArgs { public PopupMenuShowingEventArgs(DevExpress.Utils.Menu.DXPopupMenu menu, Point point, TreeListHitInfo hi) { Menu = menu; Point = point; HitInfo = hi; } public DevExpress.Utils.Menu.DXPopupMenu Menu { get; } public Point Point { get; } public TreeListHitInfo HitInfo { get; } public bool Allow { get; set; } = true; }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class CustomDrawRowEventArgs : EventArgs
    {
        public CustomDrawRowEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node, bool focused) { Cache = cache; Bounds = bounds; Appearance = appearance; Node = node; Info = new RowInfo { IsFocused = focused, Bounds = bounds }; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public TreeListNode Node { get; }
        public RowInfo Info { get; }
        public bool Handled { get; set; }
        internal Action defaultDraw;
        public void DefaultDraw() { defaultDraw?.Invoke(); Handled = true; }
        public class RowInfo { public bool IsFocused { get; set; } public Rectangle Bounds { get; set; } }
    }
    public delegate void CustomDrawRowEventHandler(object sender, CustomDrawRowEventArgs e);
    /// <summary>A drag over a tree list: the dragged node and the node under the mouse.</summary>
    public class DXDragEventArgs
    {
        public DXDragEventArgs(DragEventArgs e, TreeListNode node, TreeListNode targetNode) { Args = e; Node = node; TargetNode = targetNode; }
        public DragEventArgs Args { get; }
        public TreeListNode Node { get; }
        public TreeListNode TargetNode { get; }
        public IDataObject Data => Args.Data;
        public DragDropEffects Effect { get => Args.Effect; set => Args.Effect = value; }
        public Point Location => new Point(Args.X, Args.Y);
    }
    public static class TreeListDragExtensions
    {
        public static DXDragEventArgs GetDXDragEventArgs(this DragEventArgs e, TreeList treeList)
        {
            if (e == null || treeList == null) return null;
            var node = e.Data?.GetDataPresent(typeof(TreeListNode)) == true ? (TreeListNode)e.Data.GetData(typeof(TreeListNode)) : null;
            var target = treeList.CalcHitInfo(treeList.PointToClient(new Point(e.X, e.Y))).Node;
            return new DXDragEventArgs(e, node, target);
        }
    }
    public class TreeListHitInfo
    {
        public HitInfoType HitInfoType { get; set; }
        public TreeListNode Node { get; set; }
        public TreeListColumn Column { get; set; }
        public Point MousePoint { get; set; }
        public bool InRow => HitInfoType == HitInfoType.Cell || HitInfoType == HitInfoType.Row || HitInfoType == HitInfoType.Button || HitInfoType == HitInfoType.SelectImage || HitInfoType == HitInfoType.StateImage || HitInfoType == HitInfoType.NodeCheckBox;
        public bool InRowCell => HitInfoType == HitInfoType.Cell;
        public bool InColumn => HitInfoType == HitInfoType.Column;
        public bool InColumnPanel => HitInfoType == HitInfoType.Column || HitInfoType == HitInfoType.ColumnPanel;
    }

    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        readonly TreeList owner;
        internal readonly List<TreeListNode> list = new List<TreeListNode>();
        internal TreeListMultiSelection(TreeList owner) { this.owner = owner; }
        public int Count => list.Count;
        public TreeListNode this[int index] => list[index];
        public void Add(TreeListNode node) { if (node != null && !list.Contains(node)) { list.Add(node); owner.OnSelectionChanged(); } }
        public void Add(IEnumerable nodes) { foreach (TreeListNode n in nodes) if (!list.Contains(n)) list.Add(n); owner.OnSelectionChanged(); }
        public void Remove(TreeListNode node) { if (list.Remove(node)) owner.OnSelectionChanged(); }
        public void Clear() { if (list.Count == 0) return; list.Clear(); owner.OnSelectionChanged(); }
        public void Set(TreeListNode node) { list.Clear(); if (node != null) list.Add(node); owner.OnSelectionChanged(); }
        public void Set(IEnumerable nodes) { list.Clear(); if (nodes != null) foreach (TreeListNode n in nodes) list.Add(n); owner.OnSelectionChanged(); }
        public bool Contains(TreeListNode node) => list.Contains(node);
        public int IndexOf(TreeListNode node) => list.IndexOf(node);
        public IEnumerator<TreeListNode> GetEnumerator() => list.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public class StyleFormatConditionCollection : List<StyleFormatCondition> { public void AddRange(StyleFormatCondition[] c) { base.AddRange(c); } }
    public class StyleFormatCondition : DevExpress.XtraGrid.StyleFormatCondition { public new TreeListColumn Column { get; set; } }

    public partial class TreeList : UserControl, ISupportInitialize
    {
        internal readonly TreeView tree;
        readonly HeaderStrip header;
        int lastId = -1, update;
        object dataSource;
        IList list;
        PropertyDescriptorCollection props = PropertyDescriptorCollection.Empty;
        TreeListNode focused;
        TreeListColumn focusedColumn;
        bool syncing;

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null);
            Selection = new TreeListMultiSelection(this);
            header = new HeaderStrip(this) { Dock = DockStyle.Top, Height = 22 };
            tree = new Rows { Owner = this, Dock = DockStyle.Fill, DrawMode = TreeViewDrawMode.OwnerDrawText, HideSelection = false, FullRowSelect = true, BorderStyle = BorderStyle.None, ShowLines = false };
            Controls.Add(tree);
            Controls.Add(header);
            OptionsView.owner = this;
            OptionsSelection.owner = this;
            tree.DrawNode += Tree_DrawNode;
            tree.AfterSelect += (s, e) => { if (!syncing) SetFocusedNode(e.Node?.Tag as TreeListNode); };
            tree.BeforeExpand += (s, e) => { var n = e.Node.Tag as TreeListNode; if (n == null || syncing) return; var a = new BeforeExpandEventArgs(n); BeforeExpand?.Invoke(this, a); if (!a.CanExpand) e.Cancel = true; };
            // a parent the view opens to show the node focused by code (SetFocusedNode) is Expanded too
            tree.AfterExpand += (s, e) => { if (e.Node.Tag is TreeListNode n) { n.expanded = true; if (!syncing) AfterExpand?.Invoke(this, new NodeEventArgs(n)); } };
            tree.BeforeCollapse += (s, e) => { var n = e.Node.Tag as TreeListNode; if (n == null || syncing) return; var a = new BeforeCollapseEventArgs(n); BeforeCollapse?.Invoke(this, a); if (!a.CanCollapse) e.Cancel = true; };
            tree.AfterCollapse += (s, e) => { if (e.Node.Tag is TreeListNode n && !syncing) { n.expanded = false; AfterCollapse?.Invoke(this, new NodeEventArgs(n)); } };
            tree.AfterCheck += (s, e) => { if (e.Node.Tag is TreeListNode n && !syncing) { n.SetCheckCore(e.Node.Checked ? CheckState.Checked : CheckState.Unchecked); if (OptionsBehavior.AllowRecursiveNodeChecking) SetNodeCheckState(n, n.CheckState, true); AfterCheckNode?.Invoke(this, new NodeEventArgs(n)); } };
            tree.NodeMouseClick += Tree_NodeMouseClick;
            tree.MouseDown += (s, e) => OnMouseDown(Translate(e));
            tree.MouseUp += Tree_MouseUp;
            tree.MouseMove += (s, e) => OnMouseMove(Translate(e));
            tree.MouseDoubleClick += (s, e) => OnMouseDoubleClick(Translate(e));
            tree.DoubleClick += (s, e) => OnDoubleClick(e);
            tree.Click += (s, e) => OnClick(e);
            tree.KeyDown += (s, e) => { OnKeyDown(e); if (!e.Handled && (e.KeyCode == Keys.F2 || e.KeyCode == Keys.Enter)) { ShowEditor(); } };
            tree.KeyUp += (s, e) => OnKeyUp(e);
            tree.KeyPress += (s, e) => OnKeyPress(e);
            tree.ItemDrag += Tree_ItemDrag;
            tree.DragOver += (s, e) => OnDragOver(e);
            tree.DragEnter += (s, e) => OnDragEnter(e);
            tree.DragDrop += Tree_DragDrop;
            tree.DragLeave += (s, e) => OnDragLeave(e);
        }
        public override bool AllowDrop { get => base.AllowDrop; set { base.AllowDrop = value; if (tree != null) tree.AllowDrop = value; } }
        MouseEventArgs Translate(MouseEventArgs e) { var p = PointToClient(tree.PointToScreen(e.Location)); return new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta); }

        public TreeListColumnCollection Columns { get; }
        public TreeListNodes Nodes { get; }
        public TreeListMultiSelection Selection { get; }
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; } = new TreeListOptionsDragAndDrop();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsNavigation OptionsNavigation { get; } = new TreeListOptionsNavigation();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public StyleFormatConditionCollection StyleFormatConditions { get; } = new StyleFormatConditionCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel(null);
        public DevExpress.Utils.ToolTipController ToolTipController { get; set; }
        public object MenuManager { get; set; }
        public int TreeLevelWidth { get => tree.Indent; set => tree.Indent = Math.Max(value, 5); }
        public int MinWidth { get; set; }
        public LineStyle TreeLineStyle { get; set; }
        /// <summary>
        /// A zero or negative value is ignored here and the getter returns the inner TreeView's
        /// item height. In DevExpress, RowHeight defaults to -1, and that value means the height is
        /// calculated automatically.
        /// </summary>
        public int RowHeight { get => tree.ItemHeight; set { if (value > 0) tree.ItemHeight = value; } }
        public int ColumnPanelRowHeight { get => header.Height; set { if (value > 0) header.Height = value; } }
        public string KeyFieldName { get; set; } = "ID";
        public string ParentFieldName { get; set; } = "ParentID";
        public string DataMember { get; set; }
        /// <summary>
        /// Setting this only stores the string; no nodes are hidden. DevExpress parses the string
        /// as filter criteria and filters the nodes with it.
        /// </summary>
        public string ActiveFilterString { get; set; } = "";
        public TreeListFilter ActiveFilter => new TreeListFilter(this);
        public bool UseDisabledStatePainter { get; set; } = true;
        public object SelectImageList { get => imageList; set { imageList = value; tree.ImageList = ToImageList(value); } }
        public object StateImageList { get => stateImageList; set { stateImageList = value; tree.StateImageList = ToImageList(value); } }
        object imageList, stateImageList;
        static ImageList ToImageList(object o)
        {
            if (o is ImageList il) return il;
            if (o is ImageCollection ic) { var l = new ImageList { ImageSize = ic.ImageSize.IsEmpty ? new Size(16, 16) : ic.ImageSize, ColorDepth = ColorDepth.Depth32Bit }; foreach (Image i in ic.Images) l.Images.Add(i); return l; }
            return null;
        }
        /// <summary>
        /// ViewInfo and Handler always give null in this stub. DevExpress returns the control's
        /// view info and handler objects.
        /// </summary>
        public object ViewInfo => null;
        public object Handler => null;
        /// <summary>
        /// Here the counter is also raised by BeginUpdate and BeginUnboundLoad, so IsLoading is
        /// true during an update batch too. In DevExpress it reflects the BeginInit/EndInit
        /// initialization.
        /// </summary>
        public bool IsLoading => update > 0;

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event BeforeExpandEventHandler BeforeExpand;
        public event BeforeCollapseEventHandler BeforeCollapse;
        public event NodeEventHandler AfterExpand, AfterCollapse, AfterCheckNode;
        public event CellValueChangedEventHandler CellValueChanged, CellValueChanging;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor, HiddenEditor, SelectionChanged, DataSourceChanged;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event InvalidValueExceptionEventHandler InvalidValueException;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event CustomDrawRowEventHandler CustomDrawRow;
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit, CustomNodeCellEditForEditing;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event BeforeDragNodeEventHandler BeforeDragNode;
        public event AfterDragNodeEventHandler AfterDragNode;
        public event BeforeDropNodeEventHandler BeforeDropNode;
        public event ColumnChangedEventHandler ColumnWidthChanged, ColumnChanged;
        public event PopupMenuShowingEventHandler PopupMenuShowing;

        public void BeginInit() { update++; }
        public void EndInit() { if (update > 0 && --update == 0) Rebuild(); }
        public void BeginUpdate() { update++; tree.BeginUpdate(); }
        public void EndUpdate() { tree.EndUpdate(); if (update > 0 && --update == 0) Rebuild(); }
        public void BeginUnboundLoad() => BeginUpdate();
        public void EndUnboundLoad() => EndUpdate();
        /// <summary>
        /// Does nothing here. DevExpress finishes the control's initialization on this call, for
        /// example building its nodes from the data source.
        /// </summary>
        public void ForceInitialize() { }
        /// <summary>
        /// ShowButtons and ShowRoot reach the inner TreeView only here, at the end of the outermost
        /// BeginInit/BeginUpdate pair. Setting them at any other time has no visible effect until
        /// the next such end, whereas DevExpress applies them at once.
        /// </summary>
        void Rebuild() { OnColumnsChanged(); tree.ShowPlusMinus = OptionsView.ShowButtons; tree.ShowRootLines = OptionsView.ShowRoot; }
        // the tree's boxes follow at once; Mono unchecks and collapses every node as they go, so the nodes' states are put back
        internal void ShowCheckBoxesChanged() { if (tree.CheckBoxes == OptionsView.ShowCheckBoxes) return; syncing = true; try { tree.CheckBoxes = OptionsView.ShowCheckBoxes; foreach (var n in Walk(Nodes, false)) if (n.view != null) { n.view.Checked = n.Checked; if (n.Expanded) n.view.Expand(); } } finally { syncing = false; } }
        public void LayoutChanged() { header.Invalidate(); tree.Invalidate(); }
        public override void Refresh() { header.Invalidate(); tree.Invalidate(); base.Refresh(); }
        public void RefreshNode(TreeListNode node) { if (node?.view != null) { node.view.Text = node.GetDisplayText(FirstColumn); tree.Invalidate(new Rectangle(0, node.view.Bounds.Y, tree.ClientSize.Width, node.view.Bounds.Height)); } }
        public void InvalidateNode(TreeListNode node) => RefreshNode(node);
        /// <summary>
        /// Both layout methods have empty bodies, so nothing is written or read. DevExpress saves
        /// and restores the column and appearance layout as XML.
        /// </summary>
        public void SaveLayoutToXml(string file) { }
        public void RestoreLayoutFromXml(string file) { }

        // ---------------- data ----------------
        public object DataSource { get => dataSource; set { dataSource = value; RefreshDataSource(); DataSourceChanged?.Invoke(this, EventArgs.Empty); } }
        public void RefreshDataSource()
        {
            if (list is IBindingList obl) obl.ListChanged -= List_ListChanged;
            list = DevExpress.XtraGrid.DataListHelper.List(dataSource, DataMember);
            props = DevExpress.XtraGrid.DataListHelper.Properties(list);
            if (list is IBindingList bl) bl.ListChanged += List_ListChanged;
            if (list == null) return;
            if (Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns) PopulateColumns();
            BuildBoundNodes();
        }
        void List_ListChanged(object sender, ListChangedEventArgs e) { if (e.ListChangedType == ListChangedType.ItemChanged) { var n = FindNode(x => x.dataIndex == e.NewIndex); if (n != null) RefreshNode(n); } else if (update == 0) BuildBoundNodes(); }
        public void PopulateColumns()
        {
            Columns.Clear();
            foreach (PropertyDescriptor pd in props)
            {
                if (!pd.IsBrowsable || pd.Name == KeyFieldName || pd.Name == ParentFieldName) continue;
                var c = Columns.AddField(pd.Name); c.Caption = pd.DisplayName; c.Visible = true;
            }
        }
        void BuildBoundNodes()
        {
            var oldKey = focused != null && focused.dataIndex >= 0 ? GetKey(focused.dataIndex) : null;
            BeginUpdate();
            Nodes.ClearCore();
            lastId = -1;
            var key = props.Find(KeyFieldName ?? "", true);
            var parent = props.Find(ParentFieldName ?? "", true);
            var byKey = new Dictionary<object, TreeListNode>();
            var pending = new List<TreeListNode>();
            for (int i = 0; i < list.Count; i++)
            {
                var n = new TreeListNode(++lastId, null) { dataIndex = i };
                if (key != null) { var k = key.GetValue(list[i]); if (k != null && !byKey.ContainsKey(k)) byKey[k] = n; }
                pending.Add(n);
            }
            foreach (var n in pending)
            {
                TreeListNode p = null;
                if (key != null && parent != null)
                {
                    var pv = parent.GetValue(list[n.dataIndex]);
                    if (pv != null && !(pv is DBNull) && byKey.TryGetValue(pv, out var pn) && pn != n) p = pn;
                }
                (p?.Nodes ?? Nodes).AddCore(n);
            }
            EndUpdate();
            if (oldKey != null) { var n = FindNodeByKeyID(oldKey); if (n != null) FocusedNode = n; }
        }
        object GetKey(int i) { var key = props.Find(KeyFieldName ?? "", true); return key == null || list == null || i >= list.Count ? null : key.GetValue(list[i]); }
        internal object GetNodeValue(TreeListNode n, TreeListColumn c)
        {
            if (c == null) return null;
            if (n.dataIndex >= 0 && list != null && n.dataIndex < list.Count)
            {
                var pd = props.Find(c.FieldName ?? "", true);
                return pd?.GetValue(list[n.dataIndex]);
            }
            return n.values.TryGetValue(c, out var v) ? v : null;
        }
        internal void SetNodeValue(TreeListNode n, TreeListColumn c, object value)
        {
            if (c == null) return;
            if (n.dataIndex >= 0 && list != null && n.dataIndex < list.Count)
            {
                var pd = props.Find(c.FieldName ?? "", true);
                if (pd != null && !pd.IsReadOnly)
                {
                    var t = Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType;
                    object v = value;
                    if (v != null && !(v is DBNull) && !t.IsInstanceOfType(v)) v = Convert.ChangeType(v, t);
                    if (v == null && list[n.dataIndex] is DataRowView) v = DBNull.Value;
                    pd.SetValue(list[n.dataIndex], v);
                    (list[n.dataIndex] as IEditableObject)?.EndEdit();
                }
            }
            else n.values[c] = value;
            if (c == FirstColumn && n.view != null) n.view.Text = n.GetDisplayText(c);
            RefreshNode(n);
        }
        public object GetDataRecordByNode(TreeListNode node) => node != null && node.dataIndex >= 0 && list != null && node.dataIndex < list.Count ? list[node.dataIndex] : null;
        public object GetRow(int nodeId) => GetDataRecordByNode(FindNodeByID(nodeId));
        IEnumerable<TreeListNode> VisibleNodes() { var stack = new List<TreeListNode>(); foreach (var n in Walk(Nodes, true)) yield return n; }
        IEnumerable<TreeListNode> Walk(TreeListNodes nodes, bool onlyExpanded) { foreach (var n in nodes) { yield return n; if (!onlyExpanded || n.Expanded) foreach (var c in Walk(n.Nodes, onlyExpanded)) yield return c; } }
        public TreeListNode FindNodeByID(int id) => FindNode(n => n.Id == id);
        public TreeListNode FindNodeByKeyID(object key) { var kp = props.Find(KeyFieldName ?? "", true); return kp == null ? null : FindNode(n => n.dataIndex >= 0 && Equals(Norm(kp.GetValue(list[n.dataIndex])), Norm(key))); }
        static object Norm(object o) => o is IConvertible && !(o is string) && o.GetType().IsPrimitive ? Convert.ToDecimal(o) : o;
        public TreeListNode FindNodeByFieldValue(string fieldName, object value)
        {
            var c = Columns.ColumnByFieldName(fieldName);
            var pd = props.Find(fieldName ?? "", true);
            return FindNode(n => Equals(Norm(c != null ? n.GetValue(c) : pd != null && n.dataIndex >= 0 ? pd.GetValue(list[n.dataIndex]) : null), Norm(value)));
        }
        public TreeListNode FindNode(Predicate<TreeListNode> match) { foreach (var n in Walk(Nodes, false)) if (match(n)) return n; return null; }
        /// <summary>Every node of the tree, depth first.</summary>
        public TreeListNodesIterator NodesIterator => new TreeListNodesIterator(Walk(Nodes, false));
        public class TreeListNodesIterator
        {
            readonly IEnumerable<TreeListNode> _All;
            internal TreeListNodesIterator(IEnumerable<TreeListNode> all) { _All = all; }
            public IEnumerable<TreeListNode> All => _All.ToList();
        }
        public List<TreeListNode> GetAllCheckedNodes() => Walk(Nodes, false).Where(n => n.Checked).ToList();
        public void UncheckAll() { foreach (var n in Walk(Nodes, false)) n.Checked = false; }
        public void CheckAll() { foreach (var n in Walk(Nodes, false)) n.Checked = true; }
        public void SetNodeCheckState(TreeListNode node, CheckState state) => SetNodeCheckState(node, state, false);
        public void SetNodeCheckState(TreeListNode node, CheckState state, bool recursive) { node.CheckState = state; if (recursive) foreach (var c in Walk(node.Nodes, false)) c.CheckState = state; }

        // ---------------- nodes ----------------
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) => AppendNode(nodeData, parentNode, null);
        public TreeListNode AppendNode(object nodeData, int parentNodeId) => AppendNode(nodeData, FindNodeByID(parentNodeId), null);
        public TreeListNode AppendNode(object nodeData, int parentNodeId, object tag) => AppendNode(nodeData, FindNodeByID(parentNodeId), tag);
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            var n = new TreeListNode(++lastId, null) { Tag = tag };
            if (nodeData is object[] arr)
                for (int i = 0; i < arr.Length && i < Columns.Count; i++) n.values[Columns[i]] = arr[i];
            else if (nodeData is DataRow dr)
                foreach (var c in Columns) if (dr.Table.Columns.Contains(c.FieldName)) n.values[c] = dr[c.FieldName];
            (parentNode?.Nodes ?? Nodes).AddCore(n);
            return n;
        }
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, int imageIndex, int selectImageIndex, int stateImageIndex) { var n = AppendNode(nodeData, parentNode); n.ImageIndex = imageIndex; n.SelectImageIndex = selectImageIndex; n.StateImageIndex = stateImageIndex; return n; }
        public void ClearNodes() { Nodes.Clear(); }
        public void MoveNode(TreeListNode node, TreeListNode newParent) => MoveNode(node, newParent, false);
        /// <summary>
        /// The moveToEnd argument is ignored: the node is always removed from its current
        /// collection and added to the new parent's collection by AddCore. In DevExpress the
        /// argument chooses where among the new parent's children the node lands.
        /// </summary>
        public void MoveNode(TreeListNode node, TreeListNode newParent, bool moveToEnd) { (node.ParentNode?.Nodes ?? Nodes).RemoveCore(node); (newParent?.Nodes ?? Nodes).AddCore(node); }
        public void SetNodeIndex(TreeListNode node, int index)
        {
            var owner = node.ParentNode?.Nodes ?? Nodes;
            owner.RemoveCore(node);
            owner.InsertCore(Math.Max(0, Math.Min(index, owner.Count)), node);
        }
        public void ExpandAll() { syncing = true; try { foreach (var n in Walk(Nodes, false)) n.expanded = true; tree.ExpandAll(); } finally { syncing = false; } }
        public void CollapseAll() { syncing = true; try { foreach (var n in Walk(Nodes, false)) n.expanded = false; tree.CollapseAll(); } finally { syncing = false; } }
        public void MakeNodeVisible(TreeListNode node) { node?.view?.EnsureVisible(); }
        public void MoveFirst() { if (Nodes.Count > 0) FocusedNode = Nodes[0]; }
        public void MoveNextVisible() => MoveNext();
        public void MovePrevVisible() => MovePrev();
        /// <summary>
        /// Does nothing here; column widths stay as they are. DevExpress resizes the columns to fit
        /// their content.
        /// </summary>
        public void BestFitColumns() { }
        public void Sort(TreeListNode parent, IComparer<TreeListNode> comparer, bool recursive)
        {
            var owner = parent?.Nodes ?? Nodes;
            var sorted = owner.ToList(); sorted.Sort(comparer);
            BeginUpdate();
            foreach (var n in sorted) owner.RemoveCore(n);
            foreach (var n in sorted) owner.AddCore(n);
            if (recursive) foreach (var n in sorted) Sort(n, comparer, true);
            EndUpdate();
        }
        public void MoveNext() { var n = FocusedNode?.NextVisibleNode; if (n != null) FocusedNode = n; }
        public void MovePrev() { var n = FocusedNode?.PrevVisibleNode; if (n != null) FocusedNode = n; }

        // ---------------- focus ----------------
        public TreeListNode FocusedNode { get => focused; set => SetFocusedNode(value); }
        void SetFocusedNode(TreeListNode node)
        {
            if (node == focused) { if (node != null && !Selection.Contains(node)) Selection.Set(node); return; }
            CloseEditor();
            var old = focused; focused = node;
            syncing = true;
            try { tree.SelectedNode = node?.view; } finally { syncing = false; }
            if (!OptionsSelection.MultiSelect || (ModifierKeys & (Keys.Control | Keys.Shift)) == 0) Selection.Set(node);
            else Selection.Add(node);
            old?.Invalidate(); node?.Invalidate();
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
        }
        public TreeListColumn FocusedColumn
        {
            get => focusedColumn ?? FirstColumn;
            set { if (value == focusedColumn) return; CloseEditor(); var old = focusedColumn; focusedColumn = value; tree.Invalidate(); FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(value, old)); }
        }
        public object GetFocusedRowCellValue(TreeListColumn column) => focused?.GetValue(column);
        public object GetFocusedRowCellValue(string fieldName) => focused?.GetValue(fieldName);
        public void SetFocusedRowCellValue(TreeListColumn column, object value) { if (focused != null) { focused.SetValue(column, value); } }
        public void SetFocusedRowCellValue(string fieldName, object value) { if (focused != null) focused.SetValue(fieldName, value); }
        public void SelectAll() { Selection.Set(Walk(Nodes, false).ToList()); }
        public void SelectNode(TreeListNode node) { Selection.Add(node); }
        /// <summary>
        /// Only the two given nodes are added to the selection. DevExpress's SelectNodes selects
        /// the whole range of nodes from start to end.
        /// </summary>
        public void SelectNodes(TreeListNode start, TreeListNode end) { Selection.Add(new[] { start, end }); }
        internal void OnSelectionChanged() { tree.Invalidate(); SelectionChanged?.Invoke(this, EventArgs.Empty); }

        // ---------------- hit info & events from the tree view ----------------
        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            var hi = new TreeListHitInfo { MousePoint = pt };
            if (header.Visible && header.Bounds.Contains(pt)) { hi.HitInfoType = HitInfoType.Column; hi.Column = ColumnAtX(pt.X); return hi; }
            var tp = tree.PointToClient(PointToScreen(pt));
            var h = tree.HitTest(tp);
            hi.Node = h.Node?.Tag as TreeListNode;
            if (hi.Node == null) { hi.HitInfoType = HitInfoType.Empty; return hi; }
            switch (h.Location)
            {
                case TreeViewHitTestLocations.PlusMinus: hi.HitInfoType = HitInfoType.Button; break;
                case TreeViewHitTestLocations.StateImage: hi.HitInfoType = OptionsView.ShowCheckBoxes ? HitInfoType.NodeCheckBox : HitInfoType.StateImage; break;
                case TreeViewHitTestLocations.Image: hi.HitInfoType = HitInfoType.SelectImage; break;
                default: hi.HitInfoType = HitInfoType.Cell; hi.Column = ColumnAtX(tp.X); break;
            }
            return hi;
        }
        void Tree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            var n = e.Node.Tag as TreeListNode;
            if (n == null) return;
            if (e.Button == MouseButtons.Right && OptionsSelection.SelectNodesOnRightClick) FocusedNode = n;
            if (e.Button == MouseButtons.Left)
            {
                bool same = focused == n;
                FocusedNode = n;
                var c = ColumnAtX(e.X);
                if (c != null) { bool sameCol = c == FocusedColumn; FocusedColumn = c; if (same && sameCol && e.Clicks == 1 && OptionsBehavior.Editable) ShowEditor(); }
            }
        }
        void Tree_MouseUp(object sender, MouseEventArgs e)
        {
            var me = Translate(e);
            OnMouseUp(me);
            if (e.Button != MouseButtons.Right || PopupMenuShowing == null) return;
            var menu = new DevExpress.Utils.Menu.DXPopupMenu();
            var a = new PopupMenuShowingEventArgs(menu, me.Location, CalcHitInfo(me.Location));
            PopupMenuShowing(this, a);
            if (a.Allow && menu.Items.Count > 0) menu.ShowPopup(this, me.Location);
        }
        void Tree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Only DragNodesMode.None is tested, so Multiple behaves like Single: just the node
            // under the drag is moved. In DevExpress, a Multiple drag carries the selected nodes.
            if (OptionsDragAndDrop.DragNodesMode == DragNodesMode.None || !(((TreeNode)e.Item).Tag is TreeListNode n)) return;
            var a = new BeforeDragNodeEventArgs(n);
            BeforeDragNode?.Invoke(this, a);
            if (!a.CanDrag) return;
            tree.AllowDrop = true;
            DoDragDrop(n, DragDropEffects.Move | DragDropEffects.Copy);
        }
        void Tree_DragDrop(object sender, DragEventArgs e)
        {
            OnDragDrop(e);
            if (e.Effect == DragDropEffects.None || !e.Data.GetDataPresent(typeof(TreeListNode))) return;
            var n = (TreeListNode)e.Data.GetData(typeof(TreeListNode));
            var target = tree.GetNodeAt(tree.PointToClient(new Point(e.X, e.Y)))?.Tag as TreeListNode;
            if (n == null || n.TreeList != this || target == n || IsAncestor(n, target)) return;
            var bd = new BeforeDropNodeEventArgs(n, target, e);
            BeforeDropNode?.Invoke(this, bd);
            if (bd.Cancel) return;
            var oldParent = n.ParentNode;
            MoveNode(n, target);
            if (target != null) target.Expanded = true;
            AfterDragNode?.Invoke(this, new AfterDragNodeEventArgs(n, oldParent, target));
        }
        static bool IsAncestor(TreeListNode a, TreeListNode n) { for (var p = n?.ParentNode; p != null; p = p.ParentNode) if (p == a) return true; return false; }

        // ---------------- columns & painting ----------------
        internal TreeListColumn FirstColumn => Columns.VisibleColumnsOrdered.FirstOrDefault();
        internal int ColumnLeft(TreeListColumn c) { int x = 0; foreach (var v in Columns.VisibleColumnsOrdered) { if (v == c) return x; x += ColumnWidth(v); } return -1; }
        internal int ColumnWidth(TreeListColumn c)
        {
            var vis = Columns.VisibleColumnsOrdered;
            if (!OptionsView.AutoWidth || vis.Count == 0) return c.Width;
            int total = vis.Sum(v => Math.Max(v.Width, 1));
            return Math.Max(10, (int)((long)c.Width * Math.Max(tree.ClientSize.Width, 50) / Math.Max(total, 1)));
        }
        TreeListColumn ColumnAtX(int x) { int l = 0; foreach (var v in Columns.VisibleColumnsOrdered) { int w = ColumnWidth(v); if (x >= l && x < l + w) return v; l += w; } return null; }
        internal void OnColumnsChanged() { if (update > 0) return; header.Visible = OptionsView.ShowColumns; foreach (var n in Walk(Nodes, false)) if (n.view != null) n.view.Text = n.GetDisplayText(FirstColumn); header.Invalidate(); tree.Invalidate(); }
        internal void RaiseColumnWidth(TreeListColumn c) => ColumnWidthChanged?.Invoke(this, new ColumnChangedEventArgs(c));
        // a drag of c's right header edge by Dx from the shown widths At; in auto width, where the widths are shares of the client width
        // (ColumnWidth), the edge lands at the mouse as in the grid stand-in (KeepWidth): the columns on its left keep their widths, those
        // on its right share the rest by theirs (the last column's edge, the client's, stays) and the widths are the shown ones
        internal void DragEdge(TreeListColumn c, List<int> At, int Dx)
        {
            var vis = Columns.VisibleColumnsOrdered; int i = vis.IndexOf(c);
            if (!OptionsView.AutoWidth) { c.Width = Math.Max(c.MinWidth, At[i] + Dx); return; }
            int rest = Math.Max(tree.ClientSize.Width, 50) - At.Take(i).Sum(), all = At.Skip(i + 1).Sum(), at = 0, edge = 0;
            c.Width = Math.Max(i + 1 < vis.Count ? c.MinWidth : rest, Math.Min(At[i] + Dx, rest - vis.Skip(i + 1).Sum(v => v.MinWidth)));
            rest -= c.Width;
            for (int k = 0; k < vis.Count; k++)
                if (k < i) vis[k].Width = At[k];
                else if (k > i) { at += At[k]; int next = (int)Math.Round((double)rest * at / Math.Max(1, all)); vis[k].Width = Math.Max(vis[k].MinWidth, next - edge); edge = next; }
        }
        internal string DisplayText(TreeListNode n, TreeListColumn c)
        {
            var v = GetNodeValue(n, c);
            var text = c.ColumnEdit != null ? c.ColumnEdit.GetDisplayText(c.Format.FormatType != FormatType.None ? c.Format : c.ColumnEdit.DisplayFormat, v)
                : v == null || v is DBNull ? "" : c.Format.FormatType != FormatType.None || !string.IsNullOrEmpty(c.Format.FormatString) ? c.Format.GetDisplayText(v) : Convert.ToString(v);
            if (CustomColumnDisplayText != null) { var a = new CustomColumnDisplayTextEventArgs(c, n, v, text); CustomColumnDisplayText(this, a); text = a.DisplayText; }
            return text ?? "";
        }
        void Tree_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            var n = e.Node.Tag as TreeListNode;
            if (n == null || e.Bounds.IsEmpty) { e.DrawDefault = true; return; }
            var cache = new GraphicsCache(e.Graphics);
            bool sel = n == focused ? OptionsSelection.EnableAppearanceFocusedRow : Selection.Contains(n);
            int rowRight = tree.ClientSize.Width;
            var rowRect = new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Max(rowRight - e.Bounds.X, 1), e.Bounds.Height);
            var rowApp = new AppearanceObject();
            DevExpress.XtraGrid.Views.Base.ColumnView.Merge(rowApp, Appearance.Row);
            if (sel) DevExpress.XtraGrid.Views.Base.ColumnView.Merge(rowApp, n == focused ? Appearance.FocusedRow : Appearance.SelectedRow);
            var back = sel ? (rowApp.Options.UseBackColor && (n == focused ? Appearance.FocusedRow : Appearance.SelectedRow).Options.UseBackColor ? rowApp.BackColor : (tree.Focused ? SystemColors.Highlight : SystemColors.ControlLight)) : (rowApp.Options.UseBackColor ? rowApp.BackColor : tree.BackColor);
            using (var b = new SolidBrush(back)) e.Graphics.FillRectangle(b, rowRect);
            if (CustomDrawRow != null) { var ra = new CustomDrawRowEventArgs(cache, rowRect, rowApp, n, n == focused); CustomDrawRow(this, ra); if (ra.Handled && ra.Appearance.Options.UseBackColor && ra.Appearance.BackColor.A > 0) using (var b2 = new SolidBrush(ra.Appearance.BackColor)) e.Graphics.FillRectangle(b2, rowRect); }
            int x = 0;
            foreach (var c in Columns.VisibleColumnsOrdered)
            {
                int w = ColumnWidth(c);
                var cell = c == FirstColumn ? new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Max(x + w - e.Bounds.X, 1), e.Bounds.Height) : new Rectangle(x, e.Bounds.Y, w, e.Bounds.Height);
                x += w;
                if (cell.Width <= 0) continue;
                var app = new AppearanceObject();
                DevExpress.XtraGrid.Views.Base.ColumnView.Merge(app, rowApp);
                DevExpress.XtraGrid.Views.Base.ColumnView.Merge(app, c.AppearanceCell);
                foreach (var fc in StyleFormatConditions) if ((fc.Column == null || fc.Column == c || fc.ApplyToRow) && fc.Matches(n.GetValue(fc.Column ?? c))) DevExpress.XtraGrid.Views.Base.ColumnView.Merge(app, fc.Appearance);
                if (!sel && app.Options.UseBackColor && app.BackColor != back) using (var b = new SolidBrush(app.BackColor)) e.Graphics.FillRectangle(b, cell);
                var text = DisplayText(n, c);
                bool foreSet = false;
                if (CustomDrawNodeCell != null)
                {
                    var a = new CustomDrawNodeCellEventArgs(cache, cell, app, c, n, text) { Focused = n == focused };
                    var cellCopy = cell; var fnt = app.Options.UseFont ? app.Font : tree.Font;
                    a.defaultDraw = () => PaintHelper.DrawSmoothed(e.Graphics, () => TextRenderer.DrawText(e.Graphics, a.CellText, fnt, new Rectangle(cellCopy.X + 2, cellCopy.Y, cellCopy.Width - 4, cellCopy.Height), a.Appearance.Options.UseForeColor ? a.Appearance.ForeColor : tree.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix));
                    Color back0 = app.BackColor, back20 = app.BackColor2, fore0 = app.ForeColor;
                    CustomDrawNodeCell(this, a);
                    if (a.Handled) continue;
                    text = a.CellText;
                    // the colours the handler left in e.Appearance are drawn: its back colour (a gradient to BackColor2) and fore colour
                    if (app.Options.UseBackColor && (app.BackColor != back0 || app.BackColor2 != back20))
                        using (var b = app.BackColor2.IsEmpty ? (Brush)new SolidBrush(app.BackColor) : new System.Drawing.Drawing2D.LinearGradientBrush(cell, app.BackColor, app.BackColor2, app.GradientMode)) e.Graphics.FillRectangle(b, cell);
                    foreSet = app.Options.UseForeColor && app.ForeColor != fore0;
                }
                var fore = !foreSet && sel && !(app.Options.UseForeColor && (n == focused ? Appearance.FocusedRow : Appearance.SelectedRow).Options.UseForeColor) ? (tree.Focused ? SystemColors.HighlightText : SystemColors.ControlText) : app.Options.UseForeColor ? app.ForeColor : tree.ForeColor;
                var ri = c.ColumnEdit as RepositoryItemCheckEdit;
                var val = GetNodeValue(n, c);
                if (ri != null || val is bool)
                {
                    bool chk = val is bool bv && bv;
                    ControlPaint.DrawCheckBox(e.Graphics, new Rectangle(cell.X + (cell.Width - 13) / 2, cell.Y + (cell.Height - 13) / 2, 13, 13), chk ? ButtonState.Checked | ButtonState.Flat : ButtonState.Normal | ButtonState.Flat);
                }
                else PaintHelper.DrawSmoothed(e.Graphics, () => TextRenderer.DrawText(e.Graphics, text, app.Options.UseFont ? app.Font : tree.Font, new Rectangle(cell.X + 2, cell.Y, cell.Width - 4, cell.Height), fore,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | (app.TextOptions.HAlignment == HorzAlignment.Far ? TextFormatFlags.Right : app.TextOptions.HAlignment == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left)));
                if (OptionsView.ShowVertLines) e.Graphics.DrawLine(SystemPens.ControlLight, cell.Right - 1, cell.Top, cell.Right - 1, cell.Bottom);
            }
            if (OptionsView.ShowHorzLines) e.Graphics.DrawLine(SystemPens.ControlLight, 0, e.Bounds.Bottom - 1, rowRight, e.Bounds.Bottom - 1);
        }
        protected override void OnResize(EventArgs e) { base.OnResize(e); header?.Invalidate(); tree?.Invalidate(); }
        // the nodes are drawn by the inner tree: invalidating the tree list redraws them (a changed item's * mark)
        protected override void OnInvalidated(InvalidateEventArgs e) { base.OnInvalidated(e); tree?.Invalidate(); }

        // ---------------- editing ----------------
        BaseEdit activeEditor;
        TreeListNode editNode;
        TreeListColumn editColumn;
        object editOriginal;
        public BaseEdit ActiveEditor => activeEditor;
        public object EditingValue { get => activeEditor?.EditValue; set { if (activeEditor != null) activeEditor.EditValue = value; } }
        public bool IsEditing => activeEditor != null;
        public void ShowEditor()
        {
            var n = focused; var c = FocusedColumn;
            if (activeEditor != null || n == null || c == null || !OptionsBehavior.Editable || OptionsBehavior.ReadOnly || !c.OptionsColumn.AllowEdit || c.OptionsColumn.ReadOnly) return;
            var ce = new CancelEventArgs();
            ShowingEditor?.Invoke(this, ce);
            if (ce.Cancel) return;
            var ri = c.ColumnEdit;
            if (CustomNodeCellEdit != null) { var a = new GetCustomNodeCellEditEventArgs(c, n, ri); CustomNodeCellEdit(this, a); ri = a.RepositoryItem; }
            if (CustomNodeCellEditForEditing != null) { var a = new GetCustomNodeCellEditEventArgs(c, n, ri); CustomNodeCellEditForEditing(this, a); ri = a.RepositoryItem; }
            var v = GetNodeValue(n, c);
            if (ri is RepositoryItemCheckEdit || ri == null && v is bool) { Commit(n, c, !(v is bool b && b)); return; }
            ri = ri ?? new RepositoryItemTextEdit();
            var nb = n.view?.Bounds ?? Rectangle.Empty;
            if (nb.IsEmpty) return;
            int l = ColumnLeft(c), w = ColumnWidth(c);
            var r = c == FirstColumn ? new Rectangle(nb.X, nb.Y, Math.Max(l + w - nb.X, 20), nb.Height) : new Rectangle(l, nb.Y, w, nb.Height);
            var ed = ri.CreateEditor();
            editNode = n; editColumn = c; editOriginal = v;
            ed.EditValue = v;
            ed.Bounds = r;
            tree.Controls.Add(ed);
            activeEditor = ed;
            ed.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) { e.Handled = true; HideEditor(); tree.Focus(); } else if (e.KeyCode == Keys.Enter) { e.Handled = true; if (PostEditor()) { HideEditor(); tree.Focus(); } else ed.Focus(); } };
            ed.Leave += (s, e) => CloseEditor();
            ed.Focus();
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }
        public bool PostEditor()
        {
            if (activeEditor == null) return true;
            var value = activeEditor.EditValue;
            if (Equals(value, editOriginal)) return true;
            var ed = activeEditor; activeEditor = null;
            bool ok = Commit(editNode, editColumn, value);
            activeEditor = ed;
            if (ok) editOriginal = value;
            return ok;
        }
        bool Commit(TreeListNode n, TreeListColumn c, object value)
        {
            var a = new BaseContainerValidateEditorEventArgs(value);
            ValidatingEditor?.Invoke(this, a);
            if (!a.Valid)
            {
                var ie = new InvalidValueExceptionEventArgs(a.ErrorText, null, value);
                InvalidValueException?.Invoke(this, ie);
                if (ie.ExceptionMode == ExceptionMode.DisplayError) MessageBox.Show(this, ie.ErrorText ?? "Invalid value", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return ie.ExceptionMode == ExceptionMode.Ignore;
            }
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(c, n, a.Value));
            SetNodeValue(n, c, a.Value);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(c, n, a.Value));
            return true;
        }
        public void HideEditor()
        {
            var ed = activeEditor;
            if (ed == null) return;
            // the keyboard an editor had stays with the rows (taking it out gives the focus to nothing); the first node they select
            // on getting it while none is (the nodes rebuilt under the editor) is not the user's pick
            bool hadFocus = ed.ContainsFocus;
            activeEditor = null;
            ed.Parent?.Controls.Remove(ed);
            ed.Dispose();
            if (hadFocus) { syncing = true; try { tree.Focus(); } finally { syncing = false; } }
            HiddenEditor?.Invoke(this, EventArgs.Empty);
        }
        public void CloseEditor() { if (activeEditor != null && PostEditor()) HideEditor(); }
        public void CancelCurrentEdit() { HideEditor(); }

        /// <summary>The rows. A press first closes the open editor against its own cell (before the release of Mono's press moves
        /// the focused node and column): a refused value keeps the editor open there and the press is dropped; a posted one is taken
        /// out, HideEditor handing its focus to the rows (Mono's press does not focus them).</summary>
        class Rows : TreeView
        {
            internal TreeList Owner;
            protected override void WndProc(ref Message m)
            {
                if ((m.Msg == 0x0201 || m.Msg == 0x0204) && Owner?.activeEditor != null)
                {
                    if (!Owner.PostEditor()) { Owner.activeEditor.Focus(); return; }
                    Owner.HideEditor();
                }
                base.WndProc(ref m);
            }
        }
        /// <summary>The column captions above the tree.</summary>
        class HeaderStrip : Control
        {
            readonly TreeList owner;
            int resizing = -1, startX;
            List<int> startW;
            public HeaderStrip(TreeList owner) { this.owner = owner; DoubleBuffered = true; }
            protected override void OnPaint(PaintEventArgs e)
            {
                var g = e.Graphics;
                g.Clear(SystemColors.Control);
                int x = 0;
                var app = owner.Appearance.HeaderPanel;
                foreach (var c in owner.Columns.VisibleColumnsOrdered)
                {
                    int w = owner.ColumnWidth(c);
                    var r = new Rectangle(x, 0, w, Height - 1);
                    ControlPaint.DrawBorder3D(g, r, Border3DStyle.Etched, Border3DSide.Right | Border3DSide.Bottom);
                    var font = c.AppearanceHeader.Options.UseFont ? c.AppearanceHeader.Font : app.Options.UseFont ? app.Font : Font;
                    TextRenderer.DrawText(g, c.GetCaption(), font, new Rectangle(r.X + 3, r.Y, r.Width - 6, r.Height), app.Options.UseForeColor ? app.ForeColor : SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    x += w;
                }
            }
            TreeListColumn EdgeAt(int px) { int x = 0; foreach (var c in owner.Columns.VisibleColumnsOrdered) { x += owner.ColumnWidth(c); if (Math.Abs(px - x) <= 3) return c; } return null; }
            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                if (resizing >= 0) { owner.DragEdge(owner.Columns[resizing], startW, e.X - startX); return; }
                Cursor = EdgeAt(e.X) != null && owner.OptionsCustomization.AllowColumnResizing ? Cursors.VSplit : Cursors.Default;
            }
            protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); var c = EdgeAt(e.X); if (c != null && owner.OptionsCustomization.AllowColumnResizing) { resizing = owner.Columns.IndexOf(c); startX = e.X; startW = owner.Columns.VisibleColumnsOrdered.Select(owner.ColumnWidth).ToList(); } }
            protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); if (resizing >= 0) { owner.RaiseColumnWidth(owner.Columns[resizing]); resizing = -1; } }
        }
    }
    /// <summary>The tree list's active filter: Clear empties the filter string.</summary>
    public class TreeListFilter
    {
        readonly TreeList tree;
        internal TreeListFilter(TreeList tree) { this.tree = tree; }
        /// <summary>
        /// Only empties the stored string. Because this stub never filters, no nodes reappear,
        /// whereas in DevExpress clearing the filter shows the filtered-out nodes again.
        /// ActiveFilter builds a new TreeListFilter on every read.
        /// </summary>
        public void Clear() { tree.ActiveFilterString = ""; }
    }
}
