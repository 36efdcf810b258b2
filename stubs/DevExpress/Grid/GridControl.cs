// Stand-in for DevExpress WinForms (XtraGrid.GridControl), written from the suite's callers.
// The control shows its main view through a virtual-mode DataGridView: the view keeps the rows (sorted/filtered
// handles over the bound list) and this control draws them and routes mouse, keyboard and editing to the view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class GridControl : DevExpress.XtraEditors.Container.EditorContainer, ISupportInitialize
    {
        public const int InvalidRowHandle = -2147483648;
        public const int NewItemRowHandle = -2147483647;
        public const int AutoFilterRowHandle = -2147483646;
        object dataSource;
        string dataMember = "";
        BaseView mainView;
        int initCount;
        internal bool sourceChanged; // the data source or the columns changed in an update: its end rebinds
        internal readonly GridDataGridView Grid;

        public GridControl()
        {
            Grid = new GridDataGridView(this) { Dock = DockStyle.Fill };
            Controls.Add(Grid);
            ViewCollection = new ViewRepositoryCollection(this);
            LevelTree = new GridLevelNode { IsRoot = true };
            RepositoryItems = new RepositoryItemCollection();
        }
        public object DataSource { get => dataSource; set { dataSource = value; OnDataSourceChanged(); } }
        public string DataMember { get => dataMember; set { dataMember = value ?? ""; OnDataSourceChanged(); } }
        public BaseView MainView
        {
            get => mainView;
            set
            {
                if (mainView == value) return;
                mainView?.EndEditing(false);
                mainView = value;
                if (value != null) { value.GridControl = this; if (!ViewCollection.Contains(value)) ViewCollection.Add(value); }
                if (initCount == 0) value?.OnDataSourceChanged();
            }
        }
        public BaseView DefaultView => mainView;
        public BaseView FocusedView { get => mainView; set { } }
        public ViewRepositoryCollection ViewCollection { get; }
        public GridLevelNode LevelTree { get; }
        public GridEmbeddedNavigator EmbeddedNavigator { get; } = new GridEmbeddedNavigator();
        public ViewRepositoryCollection Views => ViewCollection;
        public DevExpress.Utils.DefaultBoolean AllowRestoreSelectionAndFocusedRow { get; set; }
        public event KeyEventHandler ProcessGridKey;
        public event ViewOperationEventHandler ViewRegistered, ViewRemoved;
        internal void RaiseProcessGridKey(KeyEventArgs e) => ProcessGridKey?.Invoke(this, e);
        public override bool AllowDrop { get => base.AllowDrop; set { base.AllowDrop = value; Grid.AllowDrop = value; } }
        // the cell grid covers the control: its input is the control's input
        internal void Forward(int kind, EventArgs e)
        {
            switch (kind)
            {
                case 0: OnMouseDown((MouseEventArgs)e); break;
                case 1: OnMouseUp((MouseEventArgs)e); break;
                case 2: OnMouseMove((MouseEventArgs)e); break;
                case 3: OnClick(e); break;
                case 4: OnDoubleClick(e); break;
                case 5: OnKeyDown((KeyEventArgs)e); break;
                case 6: OnKeyUp((KeyEventArgs)e); break;
                case 7: OnKeyPress((KeyPressEventArgs)e); break;
                case 8: OnDragEnter((DragEventArgs)e); break;
                case 9: OnDragOver((DragEventArgs)e); break;
                case 10: OnDragDrop((DragEventArgs)e); break;
                case 11: OnDragLeave(e); break;
                case 12: OnMouseClick((MouseEventArgs)e); break;
                case 13: OnMouseDoubleClick((MouseEventArgs)e); break;
                case 14: OnMouseWheel((MouseEventArgs)e); break;
                case 15: OnGiveFeedback((GiveFeedbackEventArgs)e); break;
                case 16: OnQueryContinueDrag((QueryContinueDragEventArgs)e); break;
            }
        }
        public bool UseDisabledStatePainter { get; set; } = true;
        public object MenuManager { get; set; }
        public DevExpress.Utils.ToolTipController ToolTipController { get; set; }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel(null);
        public bool IsLoading => initCount > 0;
        public void BeginInit() { initCount++; }
        public void EndInit()
        {
            if (initCount > 0 && --initCount == 0) { sourceChanged = false; mainView?.OnDataSourceChanged(); }
        }
        public void BeginUpdate() { initCount++; }
        // an update rebinds only when the data source or the columns changed in it; otherwise the rows refresh and the focused row stays
        public void EndUpdate() { if (sourceChanged) EndInit(); else if (initCount > 0 && --initCount == 0) mainView?.RefreshData(); }
        public void ForceInitialize() { if (initCount == 0) mainView?.OnDataSourceChanged(); }
        public void RefreshDataSource() { mainView?.RefreshData(); }
        public BaseView GetViewAt(Point pt) => mainView;
        public void Print() { }
        protected virtual void OnDataSourceChanged()
        {
            if (initCount == 0) mainView?.OnDataSourceChanged(); else sourceChanged = true;
        }
        internal IList ResolveList()
        {
            if (dataSource == null) return null;
            return DataListHelper.List(dataSource, dataMember);
        }
        internal PropertyDescriptorCollection ResolveProperties(IList list) => DataListHelper.Properties(list);
        protected override void Dispose(bool disposing)
        {
            if (disposing) mainView?.DetachList();
            base.Dispose(disposing);
        }
    }

    /// <summary>The record navigator under a grid (not shown).</summary>
    public class GridEmbeddedNavigator
    {
        public DevExpress.Utils.DefaultBoolean AllowHtmlTextInToolTip { get; set; }
        public AnchorStyles Anchor { get; set; }
        public ImageLayout BackgroundImageLayout { get; set; }
        public ImeMode ImeMode { get; set; }
        public Padding Margin { get; set; }
        public DevExpress.XtraEditors.NavigatorButtonsTextLocation TextLocation { get; set; }
        public DevExpress.Utils.ToolTipIconType ToolTipIconType { get; set; }
    }

    /// <summary>The item properties of a bound list (Mono lacks some ListBindingHelper overloads).</summary>
    internal static class DataListHelper
    {
        public static PropertyDescriptorCollection Properties(IList list)
        {
            if (list == null) return PropertyDescriptorCollection.Empty;
            if (list is ITypedList tl) return tl.GetItemProperties(null);
            var t = ItemType(list);
            if (t != null && t != typeof(object)) return TypeDescriptor.GetProperties(t);
            return list.Count > 0 && list[0] != null ? TypeDescriptor.GetProperties(list[0]) : PropertyDescriptorCollection.Empty;
        }
        public static Type ItemType(IList list)
        {
            foreach (var i in list.GetType().GetInterfaces())
                if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>)) return i.GetGenericArguments()[0];
            if (list.GetType().IsArray) return list.GetType().GetElementType();
            var idx = list.GetType().GetProperty("Item", new[] { typeof(int) });
            return idx?.PropertyType;
        }
        public static IList List(object dataSource, string member)
        {
            if (dataSource == null) return null;
            object ds = dataSource is IListSource ls ? ls.GetList() : dataSource;
            if (!string.IsNullOrEmpty(member))
            {
                if (dataSource is DataSet set && set.Tables.Contains(member)) return ((IListSource)set.Tables[member]).GetList();
                if (ds is ITypedList typed) { var pd = typed.GetItemProperties(null).Find(member, true); var l = ds as IList; if (pd != null && l != null && l.Count > 0) return pd.GetValue(l[0]) as IList; }
            }
            return ds as IList;
        }
    }

    public class ViewRepositoryCollection : CollectionBase
    {
        readonly GridControl owner;
        internal ViewRepositoryCollection(GridControl owner) { this.owner = owner; }
        public BaseView this[int index] => (BaseView)List[index];
        public int Add(BaseView view) { if (view.GridControl == null) view.GridControl = owner; return List.Add(view); }
        public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
        public bool Contains(BaseView view) => List.Contains(view);
        public void Remove(BaseView view) { if (List.Contains(view)) List.Remove(view); }
    }

    public class GridLevelNode
    {
        public GridLevelNode() { Nodes = new GridLevelNodeCollection(this); }
        internal bool IsRoot;
        public string RelationName { get; set; }
        public BaseView LevelTemplate { get; set; }
        public GridLevelNodeCollection Nodes { get; }
        public GridLevelNode Parent { get; internal set; }
        public bool HasChildren => Nodes.Count > 0;
    }
    public class GridLevelNodeCollection : CollectionBase
    {
        readonly GridLevelNode owner;
        internal GridLevelNodeCollection(GridLevelNode owner) { this.owner = owner; }
        public GridLevelNode this[int index] => (GridLevelNode)List[index];
        public GridLevelNode this[string relationName] { get { foreach (GridLevelNode n in List) if (n.RelationName == relationName) return n; return null; } }
        public int Add(GridLevelNode node) { node.Parent = owner; return List.Add(node); }
        public GridLevelNode Add(string relationName, BaseView template) { var n = new GridLevelNode { RelationName = relationName, LevelTemplate = template }; Add(n); return n; }
        public void AddRange(GridLevelNode[] nodes) { foreach (var n in nodes) Add(n); }
    }

    /// <summary>The drawing surface of a GridControl: a virtual DataGridView that asks the main view for everything.</summary>
    internal class GridDataGridView : DataGridView
    {
        internal readonly GridControl Owner;
        public GridDataGridView(GridControl owner)
        {
            Owner = owner;
            VirtualMode = true;
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            AllowUserToOrderColumns = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            RowHeadersWidth = 24;
            RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            BackgroundColor = SystemColors.Window;
            BorderStyle = BorderStyle.None;
            StandardTab = true;
            DoubleBuffered = true;
            EditMode = DataGridViewEditMode.EditProgrammatically;
        }
        ColumnView View => Owner.MainView as ColumnView;
        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e) { View?.Dgv_CellValueNeeded(e); base.OnCellValueNeeded(e); }
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e) { base.OnCellFormatting(e); View?.Dgv_CellFormatting(e); }
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            if (!e.Handled) View?.Dgv_CellPainting(e);
            // a struck-out cell's text is drawn smoothed (PaintHelper.DrawSmoothed), the rest of it as before
            if (e.Handled || !e.CellStyle.Font.Strikeout) return;
            e.Paint(e.ClipBounds, e.PaintParts & ~DataGridViewPaintParts.ContentForeground);
            DevExpress.Utils.Drawing.PaintHelper.DrawSmoothed(e.Graphics, () => e.Paint(e.ClipBounds, e.PaintParts & DataGridViewPaintParts.ContentForeground));
            e.Handled = true;
        }
        protected override void OnCurrentCellChanged(EventArgs e) { if (!ranging) rangeStart = null; base.OnCurrentCellChanged(e); View?.Dgv_CurrentCellChanged(); }
        protected override void OnSelectionChanged(EventArgs e) { base.OnSelectionChanged(e); if (!Owner.Disposing && !Owner.IsDisposed) View?.Dgv_SelectionChanged(); }
        protected override void OnBindingContextChanged(EventArgs e) { if (View != null) View.Dgv_Rebind(() => base.OnBindingContextChanged(e)); else base.OnBindingContextChanged(e); }
        // a header click sorts where the press was on the same header (Mono reports the header under the release)
        int pressedHeader = -1;
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e) { base.OnColumnHeaderMouseClick(e); if (e.Button == MouseButtons.Left && e.ColumnIndex == pressedHeader) View?.Dgv_HeaderClick(e.ColumnIndex); }
        // the view reports a width the user's drag of a header edge sets (Mono sets it on the release of a press where it shows VSplit), not those its automatic sizing sets
        bool sizing;
        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e) { base.OnColumnWidthChanged(e); View?.Dgv_ColumnWidthChanged(e.Column, sizing); }
        protected override void OnScroll(ScrollEventArgs e) { View?.EndEditing(true); base.OnScroll(e); View?.Dgv_Scrolled(); }
        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e) { base.OnCellMouseClick(e); View?.Dgv_CellMouseClick(e); }
        protected override void OnCellMouseDoubleClick(DataGridViewCellMouseEventArgs e) { base.OnCellMouseDoubleClick(e); View?.Dgv_CellDoubleClick(e); }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            var v = View;
            sizing = e.Button == MouseButtons.Left && Cursor == Cursors.VSplit;
            if (v != null && e.Button == MouseButtons.Right) v.Dgv_RightDown(e);
            int row = v?.FocusedRowHandle ?? 0;
            v?.RaiseMouse(0, e); // before the grid moves the focused row, as the view raises it
            if (e.Button == MouseButtons.Left && ModifierKeys == Keys.Shift && HitTest(e.X, e.Y).Type == DataGridViewHitTestType.Cell) Range(() => { base.OnMouseDown(e); return true; });
            else if (e.Button != MouseButtons.Right) { rangeStart = null; base.OnMouseDown(e); }   // a right press is the view's (Dgv_RightDown): Mono's grid, unlike .NET's, would select the row alone
            // a row-indicator click focuses that row, as .NET's grid makes it current (Mono's selects it only); in a cell-select grid,
            // where neither grid selects it, it chooses that row's cells
            var hit = HitTest(e.X, e.Y);
            pressedHeader = hit.Type == DataGridViewHitTestType.ColumnHeader ? hit.ColumnIndex : -1;
            if (v != null && e.Button == MouseButtons.Left && hit.Type == DataGridViewHitTestType.RowHeader && CurrentCell != null) { SetCurrentCellAddressCore(CurrentCell.ColumnIndex, hit.RowIndex, true, false, true); if (MultiSelect && SelectionMode == DataGridViewSelectionMode.CellSelect) v.Dgv_SelectRange(new Point(0, hit.RowIndex), new Point(ColumnCount - 1, hit.RowIndex)); }
            // a click on the focused row makes it the selection again, which the view reports too
            if (v != null && e.Button == MouseButtons.Left && v.FocusedRowHandle == row && HitTest(e.X, e.Y).RowIndex >= 0) v.Dgv_SelectionChanged();
            Owner.Forward(0, e);
        }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); sizing = false; View?.RaiseMouse(1, e); Owner.Forward(1, e); }
        // the grid's own menu opens on the release's WM_CONTEXTMENU (sent before MouseUp) and takes it: it goes no further up (to a panel frame's menu),
        // and the release opens no bar manager's menu (MenuTaken) over it
        internal bool MenuTaken;
        protected override void WndProc(ref Message m)
        {
            // a press elsewhere in the grid first closes the open editor against its own cell (before Mono's press moves the
            // current cell): a refused value keeps the editor open there and the press is dropped; a posted one is taken out,
            // which leaves the keyboard with the grid
            var v = View;
            if ((m.Msg == 0x0201 || m.Msg == 0x0204) && v?.ActiveEditor != null)
            {
                if (!v.PostEditor()) { v.ActiveEditor.Focus(); return; }
                v.HideEditor();
            }
            if (m.Msg == 0x007B)
            {
                var p = PointToClient(new Point((short)(int)m.LParam, (short)((int)m.LParam >> 16)));
                if (MenuTaken = View?.Dgv_ShowPopupMenu(new MouseEventArgs(MouseButtons.Right, 1, p.X, p.Y, 0)) == true) return;
            }
            base.WndProc(ref m);
        }
        protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); View?.RaiseMouse(2, e); Owner.Forward(2, e); }
        protected override void OnMouseClick(MouseEventArgs e) { base.OnMouseClick(e); Owner.Forward(12, e); }
        protected override void OnMouseDoubleClick(MouseEventArgs e) { base.OnMouseDoubleClick(e); Owner.Forward(13, e); }
        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); Owner.Forward(14, e); }
        protected override void OnDragEnter(DragEventArgs e) { base.OnDragEnter(e); Owner.Forward(8, e); }
        protected override void OnDragDrop(DragEventArgs e) { base.OnDragDrop(e); Owner.Forward(10, e); }
        protected override void OnDragLeave(EventArgs e) { base.OnDragLeave(e); Owner.Forward(11, e); }
        protected override void OnGiveFeedback(GiveFeedbackEventArgs e) { base.OnGiveFeedback(e); Owner.Forward(15, e); }
        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e) { base.OnQueryContinueDrag(e); Owner.Forward(16, e); }
        protected override void OnClick(EventArgs e) { base.OnClick(e); if ((View as DevExpress.XtraGrid.Views.Grid.GridView)?.IsCellButtonClick(PointToClient(MousePosition)) != true) View?.RaiseClick(false, e); Owner.Forward(3, e); }
        protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); View?.RaiseClick(true, e); Owner.Forward(4, e); }
        protected override void OnKeyDown(KeyEventArgs e) { Owner.RaiseProcessGridKey(e); if (!e.Handled) View?.RaiseKey(e); if (!e.Handled) Owner.Forward(5, e); if (!e.Handled) base.OnKeyDown(e); }
        protected override void OnKeyUp(KeyEventArgs e) { View?.RaiseKeyUp(e); if (!e.Handled) Owner.Forward(6, e); if (!e.Handled) base.OnKeyUp(e); }
        protected override void OnKeyPress(KeyPressEventArgs e) { View?.RaiseKeyPress(e); if (!e.Handled) Owner.Forward(7, e); if (!e.Handled) base.OnKeyPress(e); }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); View?.RaiseFocus(true); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); View?.RaiseFocus(false); }
        // F2 and Enter come to ProcessDialogKey, on Mono too, whose grid takes them as input keys for its own OnKeyDown
        protected override bool IsInputKey(Keys keyData) => keyData != Keys.F2 && keyData != Keys.Enter && base.IsInputKey(keyData);
        protected override bool ProcessDialogKey(Keys keyData)
        {
            var v = View;
            if (v != null && v.ActiveEditor == null && keyData == Keys.F2) { v.ShowEditor(); return true; }
            if (v != null && (v.ActiveEditor != null ? (keyData & ~Keys.Shift) == Keys.Enter : keyData == Keys.Enter && v.FocusedRowHandle >= 0)) { v.EnterKey(keyData); return true; }
            return base.ProcessDialogKey(keyData);
        }
        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; }
        protected override void OnRowHeaderMouseClick(DataGridViewCellMouseEventArgs e) { base.OnRowHeaderMouseClick(e); (View as DevExpress.XtraGrid.Views.Grid.GridView)?.Dgv_RowHeaderClick(e.RowIndex); }
        protected override void OnPaint(PaintEventArgs e) { base.OnPaint(e); (View as DevExpress.XtraGrid.Views.Grid.GridView)?.PlaceDetails(); }
        protected override void OnDragOver(DragEventArgs e) { base.OnDragOver(e); Owner.Forward(9, e); }
        internal void SafeSetCurrent(int col, int row)
        {
            try
            {
                if (row < 0 || row >= RowCount || Columns.Count == 0) { if (row < 0) CurrentCell = null; return; }
                if (col < 0 || col >= Columns.Count || !Columns[col].Visible) col = FirstVisibleColumnIndex();
                if (col < 0 || MultiSelect && CurrentCellAddress == new Point(col, row)) return;   // Mono's setter selects the cell alone, even the current one
                CurrentCell = this[col, row];
            }
            catch (InvalidOperationException) { }
        }
        // Mono's grid keeps its scroll offset when rows go, so the first rows stay out of view, with no scroll bar, once all rows
        // fit: .NET's scrolls back to the top (the current cell that the view sets again follows)
        internal void FitRows()
        {
            int room = ClientSize.Height - (ColumnHeadersVisible ? ColumnHeadersHeight : 0) - (HorizontalScrollBar.Visible ? HorizontalScrollBar.Height : 0);
            if (VerticalScrollingOffset > 0 && RowCount > 0 && Rows.GetRowsHeight(DataGridViewElementStates.Visible) <= room) { CurrentCell = null; SafeSetCurrent(FirstVisibleColumnIndex(), 0); }
        }
        internal void Key(Keys keyData) => ProcessDataGridViewKey(new KeyEventArgs(keyData));
        protected override bool ProcessDataGridViewKey(KeyEventArgs e) => e.Modifiers == Keys.Shift && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) ? Range(() => base.ProcessDataGridViewKey(e)) : base.ProcessDataGridViewKey(e);
        // Shift+Up/Down and a Shift+click select the range from the cell current when the Shift range began to the new one, as the
        // real grid does from its focused row (Mono's grid adds the new cell to its selection, or ranges from its last plain click)
        Point? rangeStart;
        bool ranging;
        bool Range(Func<bool> move)
        {
            var start = rangeStart ?? CurrentCellAddress;
            bool r;
            ranging = true;
            try { r = move(); } finally { ranging = false; }
            rangeStart = start;
            if (MultiSelect && start.Y >= 0 && CurrentCellAddress.Y >= 0) View?.Dgv_SelectRange(start, CurrentCellAddress);
            return r;
        }
        // Mono's fill (ColumnAutoWidth) rounds each column's share of the room by itself (AutoFillColumnsInternal, at each layout, resize
        // and rows added), so that the columns can pass the room by a pixel or more: the next paint (RefreshScrollBars) shows a horizontal
        // bar, and a current cell in the last column, not wholly shown, scrolls the grid sideways (MoveCurrentCell). After each of them
        // the fill columns share the room exactly by their fill weights, none narrower than its MinimumWidth
        internal List<DataGridViewColumn> FillColumns => Columns.Cast<DataGridViewColumn>().Where(c => c.Visible && c.InheritedAutoSizeMode == DataGridViewAutoSizeColumnMode.Fill).OrderBy(c => c.DisplayIndex).ToList();
        internal int FillRoom => ClientSize.Width - (VerticalScrollBar.Visible ? VerticalScrollBar.Width : 0) - (RowHeadersVisible ? RowHeadersWidth : 0)
            - Columns.Cast<DataGridViewColumn>().Where(c => c.Visible && c.InheritedAutoSizeMode != DataGridViewAutoSizeColumnMode.Fill).Sum(c => c.Width);
        protected override void OnLayout(LayoutEventArgs e) { base.OnLayout(e); Fill(); }
        protected override void OnResize(EventArgs e) { base.OnResize(e); Fill(); }
        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e) { base.OnRowsAdded(e); Fill(); }
        void Fill() => Fill(FillColumns, FillRoom);
        internal void Fill(List<DataGridViewColumn> fill, int room)
        {
            if (!Visible || fill.Count == 0) return;
            int edge = 0;
            double total = 0, rest = 0, at = 0;
            // a column whose share would be narrower than its MinimumWidth has that width, the others share the rest
            var low = new List<DataGridViewColumn>();
            for (List<DataGridViewColumn> under = null; under == null || under.Count > 0; low.AddRange(under))
            {
                total = fill.Except(low).Sum(c => (double)c.FillWeight); rest = room - low.Sum(c => c.MinimumWidth);
                under = fill.Except(low).Where(c => rest * c.FillWeight < c.MinimumWidth * total).ToList();
            }
            foreach (var c in fill)
            {
                int w = c.MinimumWidth;
                if (!low.Contains(c)) { at += c.FillWeight; int next = (int)Math.Round(rest * at / total); w = Math.Max(next - edge, w); edge = next; }
                c.Width = w;
            }
        }
        internal int FirstVisibleColumnIndex() { DataGridViewColumn first = null; foreach (DataGridViewColumn c in Columns) if (c.Visible && (first == null || c.DisplayIndex < first.DisplayIndex)) first = c; return first?.Index ?? -1; }
    }
}
