// Stand-in for DevExpress WinForms (XtraTreeList nodes and columns), written from the suite's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        internal readonly Dictionary<TreeListColumn, object> values = new Dictionary<TreeListColumn, object>();
        internal int dataIndex = -1;
        internal bool expanded;
        /// <summary>
        /// Each node mirrors itself onto a WinForms TreeNode whose Tag points back to the node, so
        /// expanding, checking and images show through a standard TreeView. DevExpress's TreeList
        /// draws its nodes itself and has no such TreeNode.
        /// </summary>
        internal TreeNode view;
        internal TreeListNodes owner;
        CheckState checkState;
        int imageIndex = -1, selectImageIndex = -1, stateImageIndex = -1;
        public TreeListNode(int id, TreeListNodes owner) { Id = id; this.owner = owner; Nodes = new TreeListNodes(null, this); }
        public int Id { get; }
        public object Tag { get; set; }
        public TreeListNodes Nodes { get; }
        public TreeListNodes Owner => owner;
        public TreeListNode ParentNode => owner?.ParentNode;
        public TreeListNode RootNode { get { var n = this; while (n.ParentNode != null) n = n.ParentNode; return n; } }
        public TreeList TreeList => owner?.TreeList;
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public int Index => owner?.IndexOf(this) ?? -1;
        bool hasChildren;
        /// <summary>Set before the children are known (loaded in BeforeExpand): the node shows its expand button.</summary>
        public bool HasChildren { get => hasChildren || Nodes.Count > 0; set { hasChildren = value; if (value && view != null && view.Nodes.Count == 0) view.Nodes.Add(new TreeNode()); } }
        public bool HasAsParent(TreeListNode node) { for (var p = ParentNode; p != null; p = p.ParentNode) if (p == node) return true; return false; }
        public bool Expanded
        {
            get => expanded;
            set { expanded = value; if (view != null) { if (value) view.Expand(); else view.Collapse(); } }
        }
        /// <summary>
        /// This only stores the flag: setting it to false leaves the node's TreeNode shown. In
        /// DevExpress, a node whose Visible is false is hidden from the tree.
        /// </summary>
        public bool Visible { get; set; } = true;
        public bool Selected { get => TreeList?.Selection.Contains(this) ?? false; set { if (value) TreeList?.Selection.Add(this); else TreeList?.Selection.Remove(this); } }
        public bool Focused => TreeList?.FocusedNode == this;
        public bool Checked { get => checkState == CheckState.Checked; set => CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        public CheckState CheckState { get => checkState; set { SetCheckCore(value); if (view != null && view.Checked != (value == CheckState.Checked)) view.Checked = value == CheckState.Checked; } }
        internal void SetCheckCore(CheckState s) { checkState = s; }
        public int ImageIndex { get => imageIndex; set { imageIndex = value; if (view != null) view.ImageIndex = value; } }
        public int SelectImageIndex { get => selectImageIndex; set { selectImageIndex = value; if (view != null) view.SelectedImageIndex = value; } }
        public int StateImageIndex { get => stateImageIndex; set { stateImageIndex = value; if (view != null && value >= 0) view.StateImageIndex = value; } }
        public TreeListNode FirstNode => Nodes.Count > 0 ? Nodes[0] : null;
        public TreeListNode NextNode { get { int i = Index; return owner != null && i >= 0 && i + 1 < owner.Count ? owner[i + 1] : null; } }
        public TreeListNode PrevNode { get { int i = Index; return owner != null && i > 0 ? owner[i - 1] : null; } }
        public TreeListNode NextVisibleNode => view?.NextVisibleNode?.Tag as TreeListNode;
        public TreeListNode PrevVisibleNode => view?.PrevVisibleNode?.Tag as TreeListNode;
        public object GetValue(TreeListColumn column) => TreeList != null ? TreeList.GetNodeValue(this, column) : column != null && values.TryGetValue(column, out var v) ? v : null;
        public object GetValue(string fieldName) { var c = TreeList?.Columns.ColumnByFieldName(fieldName); if (c != null) return GetValue(c); var rec = TreeList?.GetDataRecordByNode(this); return rec == null ? null : TypeDescriptor.GetProperties(rec).Find(fieldName, true)?.GetValue(rec); }
        public object GetValue(int columnIndex) => TreeList != null && columnIndex >= 0 && columnIndex < TreeList.Columns.Count ? GetValue(TreeList.Columns[columnIndex]) : null;
        public object this[object column] { get => column is TreeListColumn c ? GetValue(c) : column is string s ? GetValue(s) : column is int i ? GetValue(i) : null; set { if (column is TreeListColumn c) SetValue(c, value); else if (column is string s) SetValue(s, value); else if (column is int i) SetValue(i, value); } }
        public void SetValue(TreeListColumn column, object value) { if (TreeList != null) TreeList.SetNodeValue(this, column, value); else if (column != null) values[column] = value; }
        public void SetValue(string fieldName, object value)
        {
            var tl = TreeList;
            var c = tl?.Columns.ColumnByFieldName(fieldName);
            if (c == null && tl != null) { var rec = tl.GetDataRecordByNode(this); var pd = rec == null ? null : TypeDescriptor.GetProperties(rec).Find(fieldName, true); if (pd != null) { pd.SetValue(rec, value); tl.RefreshNode(this); return; } c = tl.Columns.AddField(fieldName); }
            SetValue(c, value);
        }
        public void SetValue(int columnIndex, object value) { if (TreeList != null && columnIndex >= 0 && columnIndex < TreeList.Columns.Count) SetValue(TreeList.Columns[columnIndex], value); }
        public string GetDisplayText(TreeListColumn column) => TreeList != null && column != null ? TreeList.DisplayText(this, column) : Convert.ToString(column != null && values.TryGetValue(column, out var v) ? v : null);
        public string GetDisplayText(string fieldName) => GetDisplayText(TreeList?.Columns.ColumnByFieldName(fieldName));
        public string GetDisplayText(int columnIndex) => TreeList != null && columnIndex >= 0 && columnIndex < TreeList.Columns.Count ? GetDisplayText(TreeList.Columns[columnIndex]) : "";
        public void Expand() => Expanded = true;
        public void Collapse() => Expanded = false;
        public void Expand(bool recursive) { if (recursive) ExpandAll(); else Expand(); }
        public void Collapse(bool recursive) { if (recursive) CollapseAll(); else Collapse(); }
        public void ExpandAll() { Expanded = true; foreach (var n in Nodes) n.ExpandAll(); }
        public void CollapseAll() { foreach (var n in Nodes) n.CollapseAll(); Expanded = false; }
        public void Remove() => owner?.Remove(this);
        public void Sort(IComparer<TreeListNode> comparer, bool recursive) => TreeList?.Sort(this, comparer, recursive);
        public void Invalidate() { if (view != null && view.TreeView != null) view.TreeView.Invalidate(view.Bounds); }
        public override string ToString() => GetDisplayText(0);
        internal TreeNode MakeView(TreeList tl)
        {
            view = new TreeNode { Tag = this, ImageIndex = imageIndex, SelectedImageIndex = selectImageIndex, Checked = checkState == CheckState.Checked };
            if (stateImageIndex >= 0) view.StateImageIndex = stateImageIndex;
            view.Text = tl.Columns.Count > 0 && tl.FirstColumn != null ? GetDisplayText(tl.FirstColumn) : " ";
            foreach (var c in Nodes) view.Nodes.Add(c.MakeView(tl));
            if (hasChildren && Nodes.Count == 0) view.Nodes.Add(new TreeNode());
            if (expanded) view.Expand();
            return view;
        }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        readonly List<TreeListNode> list = new List<TreeListNode>();
        readonly TreeList root;
        internal TreeListNodes(TreeList treeList, TreeListNode parent) { root = treeList; ParentNode = parent; }
        public TreeListNode ParentNode { get; }
        public TreeList TreeList => root ?? ParentNode?.TreeList;
        public int Count => list.Count;
        public TreeListNode this[int index] => list[index];
        public TreeListNode FirstNode => list.FirstOrDefault();
        public TreeListNode Add(object nodeData) => TreeList?.AppendNode(nodeData, ParentNode);
        public TreeListNode Add(params object[] nodeData) => TreeList?.AppendNode(nodeData, ParentNode);
        public int IndexOf(TreeListNode node) => list.IndexOf(node);
        public bool Contains(TreeListNode node) => list.Contains(node);
        public void Remove(TreeListNode node)
        {
            var tl = TreeList;
            // a node of the same tree in another collection (a child node asked of TreeList.Nodes) goes from its own
            if (node.owner != null && node.owner != this && node.TreeList == tl) { node.owner.Remove(node); return; }
            // the focus moves to the next node, else the one before, else the parent
            int i = list.IndexOf(node);
            if (tl != null && (tl.FocusedNode == node || node.Nodes.Count > 0 && tl.FocusedNode != null && tl.FocusedNode.HasAsParent(node)))
                tl.FocusedNode = i + 1 < list.Count ? list[i + 1] : i > 0 ? list[i - 1] : ParentNode;
            tl?.Selection.Remove(node);
            RemoveCore(node);
        }
        public void RemoveAt(int index) => Remove(list[index]);
        public void Clear() { var tl = TreeList; if (tl != null && tl.FocusedNode != null && (ParentNode == null || tl.FocusedNode.HasAsParent(ParentNode))) tl.FocusedNode = null; tl?.Selection.Clear(); ClearCore(); }
        internal void ClearCore()
        {
            foreach (var n in list) n.owner = null;
            list.Clear();
            var tl = TreeList;
            if (tl == null) return;
            if (ParentNode == null) tl.tree.Nodes.Clear(); else ParentNode.view?.Nodes.Clear();
        }
        internal void AddCore(TreeListNode n) => InsertCore(list.Count, n);
        internal void InsertCore(int index, TreeListNode n)
        {
            n.owner = this;
            list.Insert(index, n);
            var tl = TreeList;
            if (tl == null) return;
            var target = ParentNode == null ? tl.tree.Nodes : ParentNode.view?.Nodes;
            if (target != null && list.Count == 1 && target.Count == 1 && target[0].Tag == null) target.Clear(); // the HasChildren placeholder
            if (target != null) target.Insert(Math.Min(index, target.Count), n.MakeView(tl));
        }
        internal void RemoveCore(TreeListNode n)
        {
            if (!list.Remove(n)) return;
            n.owner = null;
            n.view?.Remove();
        }
        public IEnumerator<TreeListNode> GetEnumerator() => list.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
namespace DevExpress.XtraTreeList.Nodes.Operations { internal static class NamespaceAnchor { } }

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowFocus { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ShowCaption { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool TabStop { get; set; } = true;
        public bool ShowInExpressionEditor { get; set; } = true;
    }
    public class TreeListOptionsColumnFilter { public bool AllowFilter { get; set; } = true; public bool AllowAutoFilter { get; set; } = true; public DevExpress.XtraGrid.Columns.AutoFilterCondition AutoFilterCondition { get; set; } public DevExpress.XtraGrid.Columns.FilterPopupMode FilterPopupMode { get; set; } public bool ImmediateUpdateAutoFilter { get; set; } = true; public bool ShowEmptyDateFilter { get; set; } }
    public class TreeListColumn : Component
    {
        internal TreeList owner;
        string fieldName = "", caption;
        bool visible;
        int visibleIndex = -1, width = 75;
        public TreeListColumn() { }
        public TreeList TreeList => owner;
        public string Name { get; set; } = "";
        public string FieldName { get => fieldName; set { fieldName = value ?? ""; owner?.OnColumnsChanged(); } }
        public string Caption { get => caption ?? fieldName; set { caption = value; owner?.OnColumnsChanged(); } }
        public string GetCaption() => Caption;
        public bool Visible { get => visible; set { visible = value; if (value && visibleIndex < 0) visibleIndex = owner?.Columns.VisibleColumnsOrdered.Count ?? 0; if (!value) visibleIndex = -1; owner?.OnColumnsChanged(); } }
        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value < 0 ? -1 : value; visible = value >= 0; owner?.OnColumnsChanged(); } }
        public int Width { get => width; set { width = value; owner?.OnColumnsChanged(); } }
        public int MinWidth { get; set; } = 20;
        public int AbsoluteIndex { get => owner?.Columns.IndexOf(this) ?? -1; }
        public int VisibleWidth => owner?.ColumnWidth(this) ?? width;
        public object Tag { get; set; }
        public string ToolTip { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public TreeListOptionsColumnFilter OptionsFilter { get; } = new TreeListOptionsColumnFilter();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        /// <summary>
        /// SortOrder and SortIndex are only stored and never reorder any nodes, unlike DevExpress,
        /// where giving a column a sort order sorts the tree by that column.
        /// </summary>
        public ColumnSortOrder SortOrder { get; set; }
        public int SortIndex { get; set; } = -1;
        public UnboundColumnType UnboundType { get; set; }
        public DevExpress.XtraTreeList.Columns.FixedStyle Fixed { get; set; }
        public int ImageIndex { get; set; } = -1;
        /// <summary>
        /// The body is empty, so the width never changes. In DevExpress, BestFit resizes the column
        /// to fit its header and cell contents.
        /// </summary>
        public void BestFit() { }
        public override string ToString() => Caption;
    }
    public enum FixedStyle { None, Left, Right }
    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        readonly List<TreeListColumn> list = new List<TreeListColumn>();
        readonly TreeList owner;
        internal TreeListColumnCollection(TreeList owner) { this.owner = owner; }
        public int Count => list.Count;
        public TreeListColumn this[int index] => list[index];
        public TreeListColumn this[string fieldName] => ColumnByFieldName(fieldName);
        public TreeListColumn ColumnByFieldName(string fieldName) => list.Find(c => string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));
        public TreeListColumn ColumnByName(string name) => list.Find(c => c.Name == name);
        public int Add(TreeListColumn c) { if (!list.Contains(c)) { c.owner = owner; list.Add(c); owner.OnColumnsChanged(); } return list.IndexOf(c); }
        public TreeListColumn Add() { var c = new TreeListColumn(); Add(c); return c; }
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }
        public TreeListColumn AddField(string fieldName) { var c = new TreeListColumn { FieldName = fieldName }; Add(c); return c; }
        public TreeListColumn AddVisible(string fieldName) { var c = AddField(fieldName); c.Visible = true; return c; }
        public TreeListColumn AddVisible(string fieldName, string caption) { var c = AddVisible(fieldName); c.Caption = caption; return c; }
        public void Insert(int index, TreeListColumn c) { c.owner = owner; list.Insert(Math.Min(index, list.Count), c); owner.OnColumnsChanged(); }
        public void Remove(TreeListColumn c) { if (list.Remove(c)) { c.owner = null; owner.OnColumnsChanged(); } }
        public void RemoveAt(int index) => Remove(list[index]);
        public void Clear() { foreach (var c in list) c.owner = null; list.Clear(); owner.OnColumnsChanged(); }
        public int IndexOf(TreeListColumn c) => list.IndexOf(c);
        public bool Contains(TreeListColumn c) => list.Contains(c);
        public List<TreeListColumn> VisibleColumnsOrdered => list.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
        public IEnumerator<TreeListColumn> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
}
namespace DevExpress.XtraTreeList.ViewInfo
{
    public class TreeListCellToolTipInfo : DevExpress.Utils.ToolTipControlInfo
    {
        public TreeListCellToolTipInfo(DevExpress.XtraTreeList.Nodes.TreeListNode node, DevExpress.XtraTreeList.Columns.TreeListColumn column, object obj) : base(obj, "") { Node = node; Column = column; }
        public DevExpress.XtraTreeList.Nodes.TreeListNode Node { get; }
        public DevExpress.XtraTreeList.Columns.TreeListColumn Column { get; }
        public object CellObject => Object;
    }
}
namespace DevExpress.XtraTreeList.Data { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraTreeList.Handler { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraTreeList.Localization { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraTreeList.StyleFormatConditions { internal static class NamespaceAnchor { } }
