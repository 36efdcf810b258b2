// Stand-in for DevExpress WinForms (XtraGrid.Views.Base: BaseView, ColumnView), written from the suite's callers.
// A view holds the row handles over its grid's bound list (sorted and filtered here, the list itself is left as it
// is), reads and writes cell values through the list's property descriptors and raises the view events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        GridControl gridControl;
        protected int lockUpdate;
        public virtual GridControl GridControl
        {
            get => gridControl;
            set { gridControl = value; if (value != null && value.MainView == null) value.MainView = this; }
        }
        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public int DetailHeight { get; set; } = 350;
        public bool IsDetailView => ParentView != null;
        public BaseView ParentView { get; internal set; }
        public int SourceRowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        public virtual object DataSource => GridControl?.DataSource;
        public bool IsLoading { get; private set; }
        public bool IsDisposing { get; private set; }
        public bool IsVisible => GridControl != null && GridControl.Visible && GridControl.MainView == this;
        public object GetRowCellValue(int rowHandle, GridColumn column) => ((ColumnView)this).GetRowCellValue(rowHandle, column);
        public object GetRowCellValue(int rowHandle, string fieldName) => ((ColumnView)this).GetRowCellValue(rowHandle, fieldName);
        public object GetRow(int rowHandle) => ((ColumnView)this).GetRow(rowHandle);
        public int RowCount => ((ColumnView)this).RowCount;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        internal void RaiseValidatingEditor(BaseContainerValidateEditorEventArgs e) => ValidatingEditor?.Invoke(this, e);
        public DevExpress.XtraEditors.Repository.RepositoryItemCollection RepositoryItems => GridControl?.RepositoryItems;
        public event EventHandler Click, DoubleClick, GotFocus, LostFocus, DataSourceChanged, Layout;
        public event MouseEventHandler MouseDown, MouseUp, MouseMove, MouseWheel;
        public event KeyEventHandler KeyDown, KeyUp;
        public event KeyPressEventHandler KeyPress;
        public event EventHandler MouseEnter, MouseLeave;
        public virtual void BeginInit() { IsLoading = true; lockUpdate++; }
        public virtual void EndInit() { IsLoading = false; if (lockUpdate > 0) lockUpdate--; if (lockUpdate == 0) OnDataSourceChanged(); }
        public virtual void BeginUpdate() { lockUpdate++; }
        public virtual void EndUpdate() { if (lockUpdate > 0 && --lockUpdate == 0) { LayoutChanged(); } }
        public virtual void CancelUpdate() { if (lockUpdate > 0) lockUpdate--; }
        public void BeginDataUpdate() { BeginUpdate(); }
        public void EndDataUpdate() { if (lockUpdate > 0) lockUpdate--; if (lockUpdate == 0) { RefreshData(); LayoutChanged(); } }
        public virtual void LayoutChanged() { }
        public virtual void RefreshData() { }
        public void Invalidate() { GridControl?.Grid.Invalidate(); }
        // a grid whose open cell editor has the focus keeps it there
        public void Focus() { if (GridControl != null && !GridControl.ContainsFocus) GridControl.Grid.Focus(); }
        public virtual void PopulateColumns() { }
        /// <summary>
        /// Saving and restoring the layout do nothing in this stub: no file or stream is written or
        /// read. DevExpress stores and reapplies the view's columns, sorting, grouping and filter.
        /// </summary>
        public void SaveLayoutToXml(string file) { }
        public void RestoreLayoutFromXml(string file) { }
        public void SaveLayoutToStream(System.IO.Stream s) { }
        public void RestoreLayoutFromStream(System.IO.Stream s) { }
        internal virtual void OnDataSourceChanged() { DataSourceChanged?.Invoke(this, EventArgs.Empty); }
        internal virtual void EndEditing(bool post) { }
        internal virtual void DetachList() { }
        internal void RaiseMouse(int kind, MouseEventArgs e)
        {
            var h = kind == 0 ? MouseDown : kind == 1 ? MouseUp : MouseMove;
            h?.Invoke(this, e is DXMouseEventArgs ? e : new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
        }
        internal void RaiseClick(bool dbl, EventArgs e)
        {
            var p = GridControl?.Grid.PointToClient(Control.MousePosition) ?? Point.Empty;
            var me = new DXMouseEventArgs(Control.MouseButtons == MouseButtons.None ? MouseButtons.Left : Control.MouseButtons, dbl ? 2 : 1, p.X, p.Y, 0);
            (dbl ? DoubleClick : Click)?.Invoke(this, me);
        }
        internal virtual void RaiseKey(KeyEventArgs e) { KeyDown?.Invoke(this, e); }
        internal void RaiseKeyUp(KeyEventArgs e) { KeyUp?.Invoke(this, e); }
        internal virtual void RaiseKeyPress(KeyPressEventArgs e) { KeyPress?.Invoke(this, e); }
        internal void RaiseFocus(bool got) { (got ? GotFocus : LostFocus)?.Invoke(this, EventArgs.Empty); }
        protected override void Dispose(bool disposing) { IsDisposing = true; DetachList(); base.Dispose(disposing); }
    }

    public abstract class ColumnView : BaseView
    {
        IList list;
        PropertyDescriptorCollection props = PropertyDescriptorCollection.Empty;
        List<int> rows = new List<int>();
        int focusedRow = GridControl.InvalidRowHandle;
        GridColumn focusedColumn;
        readonly SortedSet<int> selected = new SortedSet<int>();
        bool syncing;
        int selLock;
        string activeFilterString = "";
        readonly Dictionary<object, Dictionary<GridColumn, object>> unbound = new Dictionary<object, Dictionary<GridColumn, object>>();
        BaseEdit activeEditor;
        int editRow = GridControl.InvalidRowHandle;
        GridColumn editColumn;
        object editOriginal;

        protected ColumnView() { Columns = new GridColumnCollection(this); SortInfo = new GridColumnSortInfoCollection(this); OptionsSelection.Changed = LayoutChanged; OptionsView.Changed = AutoWidthChanged; }
        protected ColumnView(GridControl grid) : this() { GridControl = grid; }
        public GridColumnCollection Columns { get; }
        public GridColumnSortInfoCollection SortInfo { get; }
        public StyleFormatConditionCollection FormatConditions { get; } = new StyleFormatConditionCollection();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridViewAppearances AppearancePrint { get; } = new GridViewAppearances();
        public GridViewAppearances PaintAppearance => Appearance;
        public ViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();
        public ViewOptionsSelection OptionsSelection { get; } = new ViewOptionsSelection();
        public ViewOptionsView OptionsView { get; } = new ViewOptionsView();
        public ViewOptionsCustomization OptionsCustomization { get; } = new ViewOptionsCustomization();
        public ViewOptionsMenu OptionsMenu { get; } = new ViewOptionsMenu();
        public ViewOptionsFind OptionsFind { get; } = new ViewOptionsFind();
        public ViewOptionsFilter OptionsFilter { get; } = new ViewOptionsFilter();
        public ViewOptionsClipboard OptionsClipboard { get; } = new ViewOptionsClipboard();
        public ViewOptionsDetail OptionsDetail { get; } = new ViewOptionsDetail();
        public ViewOptionsHint OptionsHint { get; } = new ViewOptionsHint();
        public ViewOptionsNavigation OptionsNavigation { get; } = new ViewOptionsNavigation();
        public object Images { get; set; }
        public bool Editable => OptionsBehavior.Editable && !OptionsBehavior.ReadOnly;
        public string FindFilterText { get; set; } = "";
        /// <summary>
        /// The find panel never shows in this stub, since IsFindPanelVisible is always false and
        /// ShowFindPanel does nothing. DevExpress opens it above the rows. FindFilterText still
        /// filters rows through RowVisible.
        /// </summary>
        public bool IsFindPanelVisible => false;
        public void ShowFindPanel() { }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedRowObjectChangedEventHandler FocusedRowObjectChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event CellValueChangedEventHandler CellValueChanged, CellValueChanging;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor, HiddenEditor, ColumnFilterChanged, RowCountChanged, EndGrouping;
        public event InvalidValueExceptionEventHandler InvalidValueException;
        public event ValidateRowEventHandler ValidateRow;
        public event InvalidRowExceptionEventHandler InvalidRowException;
        public event RowEventHandler BeforeLeaveRow;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event RowFilterEventHandler CustomRowFilter;
        public event DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler CustomUnboundColumnData;
        public event DevExpress.Data.SelectionChangedEventHandler SelectionChanged;
        public event ColumnEventHandler ColumnChanged;
        public event EventHandler ColumnPositionChanged;
        public event EventHandler TopRowChanged;
        public event DevExpress.XtraGrid.Views.Base.ColumnEventHandler ColumnWidthChanged;

        internal virtual GridColumn CreateColumn() => new GridColumn();
        internal virtual void OnRowsRebuilding() { }
        // detail relations: the list-valued properties of the rows (DataSet relations, list columns, list properties)
        internal List<string> RelationNames() => props.Cast<PropertyDescriptor>().Where(p => p.PropertyType != typeof(string) && p.PropertyType != typeof(byte[]) && (typeof(IList).IsAssignableFrom(p.PropertyType) || typeof(IListSource).IsAssignableFrom(p.PropertyType))).Select(p => p.Name).ToList();
        internal IList ChildList(int rowHandle, string relation)
        {
            var item = GetRow(rowHandle);
            var pd = item == null || relation == null ? null : props.Find(relation, true);
            var v = pd?.GetValue(item);
            return v is IListSource ls ? ls.GetList() : v as IList;
        }
        internal int NextVisibleIndex() => Columns.Count(c => c.Visible && c.VisibleIndex >= 0);

        // ---------------- data ----------------
        internal override void OnDataSourceChanged()
        {
            DetachList();
            if (GridControl == null || GridControl.MainView != this && ParentView == null) { base.OnDataSourceChanged(); return; }
            if (GridControl.IsLoading || lockUpdate > 0) return;
            var old = list;
            list = GridControl.ResolveList();
            // a new data source starts a new selection and focuses its first row; the same one (rebound after its columns changed in an
            // update) keeps them
            if (list != old) selected.Clear();
            props = GridControl.ResolveProperties(list);
            if (list is IBindingList bl) bl.ListChanged += List_ListChanged;
            if (Columns.Count == 0 && list != null && OptionsBehavior.AutoPopulateColumns) PopulateColumns();
            unbound.Clear();
            BuildRows(list != old);
            LayoutColumns();
            base.OnDataSourceChanged();
        }
        internal override void DetachList() { if (list is IBindingList bl) bl.ListChanged -= List_ListChanged; }
        void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (lockUpdate > 0) return;
            if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0)
            {
                int h = rows.IndexOf(e.NewIndex);
                if (h >= 0) RefreshRow(h);
                return;
            }
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                props = GridControl.ResolveProperties(list);
            BuildRows(false);
        }
        public override void PopulateColumns()
        {
            if (list == null && GridControl != null) { list = GridControl.ResolveList(); props = GridControl.ResolveProperties(list); }
            BeginUpdate();
            Columns.Clear();
            foreach (PropertyDescriptor pd in props)
            {
                if (!pd.IsBrowsable || typeof(IList).IsAssignableFrom(pd.PropertyType) && pd.PropertyType != typeof(byte[])) continue;
                var c = CreateColumn(); c.FieldName = pd.Name; c.Caption = pd.DisplayName; Columns.Add(c); c.Visible = true;
            }
            lockUpdate--;
            LayoutColumns();
        }
        /// <summary>
        /// The data source argument is ignored, and the columns come from the grid's own bound
        /// list. DevExpress builds them from the object passed.
        /// </summary>
        public void PopulateColumns(object dataSource) { PopulateColumns(); }
        public override void RefreshData()
        {
            if (GridControl == null) return;
            if (list == null) { OnDataSourceChanged(); return; }
            BuildRows(false);
        }
        internal void BuildRows(bool resetFocus, object focusTo = null)
        {
            if (lockUpdate > 0) return;
            OnRowsRebuilding();
            object focusedObj = resetFocus ? null : focusTo ?? GetRow(focusedRow);
            // the rows chosen (in a cell-select grid with the cells chosen in them) are found again after the rows move
            var chosen = new Dictionary<object, GridColumn[]>();
            foreach (int h in selected) { var o = GetRow(h); if (o != null) chosen[o] = ChosenCells(h); }
            int oldCount = rows.Count;
            var nr = new List<int>();
            int n = list?.Count ?? 0;
            for (int i = 0; i < n; i++) if (RowVisible(i)) nr.Add(i);
            var sorted = SortedColumns;
            var grp = GroupColumn;
            if (grp != null) { sorted.Remove(grp); sorted.Insert(0, grp); }
            if (sorted.Count > 0) nr = SortRows(nr, sorted, grp);
            // the same rows (a refresh of their values): an open cell editor stays
            bool same = grp == null && disp == null && nr.SequenceEqual(rows);
            rows = nr;
            BuildDisplay(grp);
            SortInfo.Sync(sorted);
            int newFocus = rows.Count == 0 ? GridControl.InvalidRowHandle : 0;
            if (focusedObj != null) { int h = GetRowHandleOfObject(focusedObj); if (h >= 0) newFocus = h; else if (focusedRow >= 0) newFocus = Math.Min(focusedRow, rows.Count - 1); }
            else if (!resetFocus && focusedRow >= 0 && rows.Count > 0) newFocus = Math.Min(focusedRow, rows.Count - 1);
            selected.RemoveWhere(h => h >= 0 || DgvRow(h) < 0);
            var cells = new Dictionary<int, GridColumn[]>();
            for (int h = 0; h < rows.Count; h++) { var o = list[rows[h]]; if (o != null && chosen.TryGetValue(o, out var cs)) { selected.Add(h); cells[h] = cs; } }
            // hidden or removed rows leave the selection; where none is left, the focused row is selected
            if (selected.Count == 0 && newFocus >= 0) { selected.Add(newFocus); cells[newFocus] = null; }
            SyncGridRows(same);
            SetFocusedRowCore(newFocus, true);
            SyncGridSelection(cells);   // the grid selects the row its focus moves to alone: a refresh draws the view's selection again
            if (oldCount != rows.Count) RowCountChanged?.Invoke(this, EventArgs.Empty);
        }
        bool RowVisible(int listIndex)
        {
            if (CustomRowFilter != null)
            {
                var a = new RowFilterEventArgs(listIndex);
                CustomRowFilter(this, a);
                if (a.Handled) return a.Visible;
            }
            if (OptionsFilter.Enabled && ActiveFilterEnabled && !string.IsNullOrEmpty(activeFilterString) && !FilterMatches(listIndex, activeFilterString)) return false;
            foreach (var c in Columns)
                if (!string.IsNullOrEmpty(c.FilterInfo?.FilterString) && (c.FilterInfo.Value != null ? StyleFormatCondition.Cmp(GetListValue(listIndex, c), c.FilterInfo.Value) != 0 : !FilterMatches(listIndex, c.FilterInfo.FilterString))) return false;
            if (!string.IsNullOrEmpty(FindFilterText))
            {
                bool any = false;
                foreach (var c in Columns) if (c.Visible && (GetListDisplayText(listIndex, c) ?? "").IndexOf(FindFilterText, StringComparison.OrdinalIgnoreCase) >= 0) { any = true; break; }
                if (!any) return false;
            }
            return true;
        }
        bool FilterMatches(int listIndex, string filter)
        {
            // "[Field] = 'value'" style filters (the form the suite builds), ANDed
            foreach (var part in filter.Split(new[] { " And ", " AND ", " and " }, StringSplitOptions.RemoveEmptyEntries))
            {
                var p = part.Trim().Trim('(', ')');
                int lb = p.IndexOf('['), rb = p.IndexOf(']');
                if (lb < 0 || rb < lb) continue;
                var field = p.Substring(lb + 1, rb - lb - 1);
                // a name no column has is the data source's field of that name
                var col = Columns.ColumnByFieldName(field);
                var pd = col == null ? props.Find(field, true) : null;
                var rest = p.Substring(rb + 1).Trim();
                string op = rest.StartsWith("<>") ? "<>" : rest.StartsWith("!=") ? "<>" : rest.StartsWith("=") ? "=" : rest.StartsWith("Like", StringComparison.OrdinalIgnoreCase) ? "like" : null;
                // A part it cannot read is passed over and leaves the row shown. That covers a
                // part with no brackets, a field that neither a column nor the data source has, or
                // an operator other than =, <>, != and Like. DevExpress criteria parsing handles
                // the full operator set.
                if (col == null && pd == null || op == null) continue;
                var lit = rest.Substring(op == "like" ? 4 : op.Length).Trim().Trim('\'', '#');
                var v = col != null ? GetListValue(listIndex, col) : pd.GetValue(list[listIndex]);
                var s = v == null || v is DBNull ? "" : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
                // Like only tests whether the text contains the literal with every % removed, so
                // 'ab%' also matches "xab". In DevExpress criteria % is a wildcard in its place,
                // so that pattern needs the text to begin with ab.
                if (op == "like") { var pat = lit.Replace("%", ""); if (s.IndexOf(pat, StringComparison.OrdinalIgnoreCase) < 0) return false; }
                else { bool eq = string.Equals(s, lit, StringComparison.OrdinalIgnoreCase); if (op == "=" ? !eq : eq) return false; }
            }
            return true;
        }
        List<int> SortRows(List<int> nr, List<GridColumn> sorted, GridColumn grp = null)
        {
            var arr = nr.ToArray();
            var keys = sorted.Select(c => arr.ToDictionary(i => i, i => GetListValue(i, c))).ToList();
            Comparison<int> cmp = (a, b) =>
            {
                for (int k = 0; k < sorted.Count; k++)
                {
                    var c = sorted[k];
                    int r;
                    object va = keys[k][a], vb = keys[k][b];
                    if (c.SortMode == ColumnSortMode.Custom && CustomColumnSort != null)
                    {
                        var e = new CustomColumnSortEventArgs(c, va, vb, a, b, c.SortOrder) { RowObject1 = list[a], RowObject2 = list[b] };
                        CustomColumnSort(this, e);
                        r = e.Handled ? e.Result : StyleFormatCondition.Cmp(va, vb);
                    }
                    else if (c.SortMode == ColumnSortMode.DisplayText) r = string.Compare(GetListDisplayText(a, c), GetListDisplayText(b, c), StringComparison.CurrentCulture);
                    else r = StyleFormatCondition.Cmp(va, vb);
                    if (r != 0) return c.SortOrder == ColumnSortOrder.Descending ? -r : r;
                    if (c == grp) continue;
                }
                return a.CompareTo(b);
            };
            var res = new List<int>(arr);
            res.Sort(cmp);
            return res;
        }
        public List<GridColumn> SortedColumns => Columns.Where(c => c.SortOrder != ColumnSortOrder.None).OrderBy(c => c.sortStamp).ToList();
        internal void OnFilterChanged() { if (list != null && lockUpdate == 0) BuildRows(false); }
        internal void OnSortChanged() { if (list != null && lockUpdate == 0) { BuildRows(false); InvalidateHeaders(); } }
        public void ClearSorting() { BeginUpdate(); foreach (var c in Columns) c.SortOrder = ColumnSortOrder.None; lockUpdate--; OnSortChanged(); }
        public void BeginSort() { BeginUpdate(); }
        public void EndSort() { if (lockUpdate > 0) lockUpdate--; OnSortChanged(); }
        public string ActiveFilterString
        {
            get => activeFilterString;
            set { activeFilterString = value ?? ""; if (list != null) BuildRows(false); ColumnFilterChanged?.Invoke(this, EventArgs.Empty); }
        }
        public bool ActiveFilterEnabled { get; set; } = true;
        public DevExpress.XtraGrid.Views.Base.ViewFilter ActiveFilter => new ViewFilter(this);

        internal Type GetColumnType(GridColumn c)
        {
            var pd = Prop(c);
            if (pd != null) return pd.PropertyType;
            switch (c.UnboundType)
            {
                case UnboundColumnType.Boolean: return typeof(bool);
                case UnboundColumnType.Integer: return typeof(int);
                case UnboundColumnType.Decimal: return typeof(decimal);
                case UnboundColumnType.DateTime: return typeof(DateTime);
                case UnboundColumnType.String: return typeof(string);
            }
            return typeof(object);
        }
        // a column whose field name the data source has is bound to it, whatever UnboundType gives its value type
        PropertyDescriptor Prop(GridColumn c) => string.IsNullOrEmpty(c.FieldName) ? null : props.Find(c.FieldName, true);
        internal object GetListValue(int listIndex, GridColumn c)
        {
            if (list == null || listIndex < 0 || listIndex >= list.Count || c == null) return null;
            var item = list[listIndex];
            var pd = Prop(c);
            if (pd != null) { try { return pd.GetValue(item); } catch (Exception) { return null; } }
            object v = null;
            if (unbound.TryGetValue(item ?? listIndex, out var d)) d.TryGetValue(c, out v);
            if (CustomUnboundColumnData != null)
            {
                var e = new CustomColumnDataEventArgs(c, listIndex, item, v, true);
                CustomUnboundColumnData(this, e);
                v = e.Value;
            }
            return v;
        }
        internal string GetListDisplayText(int listIndex, GridColumn c)
        {
            var v = GetListValue(listIndex, c);
            return FormatValue(c, v);
        }
        string FormatValue(GridColumn c, object v)
        {
            string text;
            if (c.ColumnEdit != null) text = c.ColumnEdit.GetDisplayText(c.DisplayFormat.FormatType != FormatType.None ? c.DisplayFormat : c.ColumnEdit.DisplayFormat, v);
            else text = v == null || v is DBNull ? "" : c.DisplayFormat.FormatType != FormatType.None || !string.IsNullOrEmpty(c.DisplayFormat.FormatString) ? c.DisplayFormat.GetDisplayText(v) : Convert.ToString(v);
            return text;
        }
        internal int ListIndex(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count && list != null && rows[rowHandle] < list.Count ? rows[rowHandle] : -1;
        int GetRowHandleOfObject(object o)
        {
            if (list == null) return GridControl.InvalidRowHandle;
            for (int h = 0; h < rows.Count; h++) if (Equals(list[rows[h]], o)) return h;
            return GridControl.InvalidRowHandle;
        }

        public new int RowCount => rows.Count;
        // ---------------- grouping: one level, by the first column with a GroupIndex ----------------
        internal class GroupInfo { public object Value; public int First, Count; }
        readonly List<GroupInfo> groups = new List<GroupInfo>();
        readonly Dictionary<object, bool> groupExpanded = new Dictionary<object, bool>();
        List<int> disp;                       // display rows: data handles (>= 0) and group handles (< 0)
        Dictionary<int, int> dispIndex;
        internal GridColumn GroupColumn => Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).FirstOrDefault();
        public int GroupCount
        {
            get => GroupColumn == null ? 0 : 1;
            set { if (value == 0) { BeginUpdate(); foreach (var c in Columns) c.GroupIndex = -1; lockUpdate--; OnGroupingChanged(); } }
        }
        internal void OnGroupingChanged() { if (list != null && lockUpdate == 0) { BuildRows(false); EndGrouping?.Invoke(this, EventArgs.Empty); } }
        void BuildDisplay(GridColumn grp)
        {
            groups.Clear();
            if (grp == null) { disp = null; dispIndex = null; return; }
            disp = new List<int>(); dispIndex = new Dictionary<int, int>();
            for (int h = 0; h < rows.Count; h++)
            {
                var v = GetListValue(rows[h], grp);
                if (groups.Count == 0 || StyleFormatCondition.Cmp(groups[groups.Count - 1].Value, v) != 0) groups.Add(new GroupInfo { Value = v, First = h });
                groups[groups.Count - 1].Count++;
            }
            for (int g = 0; g < groups.Count; g++)
            {
                int gh = -(g + 1);
                dispIndex[gh] = disp.Count; disp.Add(gh);
                if (!GroupExpanded(g)) continue;
                for (int h = groups[g].First; h < groups[g].First + groups[g].Count; h++) { dispIndex[h] = disp.Count; disp.Add(h); }
            }
        }
        bool GroupExpanded(int g) { var k = groups[g].Value ?? DBNull.Value; return groupExpanded.TryGetValue(k, out var e) ? e : OptionsBehavior.AutoExpandAllGroups; }
        internal int GroupOf(int rowHandle) => rowHandle < 0 ? -rowHandle - 1 : groups.FindIndex(g => rowHandle >= g.First && rowHandle < g.First + g.Count);
        internal bool IsGroupHandle(int h) => h < 0 && h != GridControl.InvalidRowHandle && -h - 1 < groups.Count;
        /// <summary>The cell grid's row of a handle (-1: not shown).</summary>
        internal int DgvRow(int h) => disp == null ? (h >= 0 && h < rows.Count ? h : -1) : dispIndex.TryGetValue(h, out var i) ? i : -1;
        internal int HandleAt(int dgvRow) => dgvRow < 0 ? GridControl.InvalidRowHandle : disp == null ? (dgvRow < rows.Count ? dgvRow : GridControl.InvalidRowHandle) : dgvRow < disp.Count ? disp[dgvRow] : GridControl.InvalidRowHandle;
        internal int DisplayCount => disp?.Count ?? rows.Count;
        public object GetGroupRowValue(int rowHandle) { int g = GroupOf(rowHandle); return g >= 0 && g < groups.Count ? groups[g].Value : null; }
        public object GetGroupRowValue(int rowHandle, GridColumn column) => IsGroupHandle(rowHandle) ? GetGroupRowValue(rowHandle) : GetRowCellValue(rowHandle, column);
        public string GetGroupRowDisplayText(int rowHandle) { var c = GroupColumn; return c == null ? "" : c.Caption + ": " + FormatValue(c, GetGroupRowValue(rowHandle)); }
        public bool GetRowExpanded(int rowHandle) { int g = GroupOf(rowHandle); return g >= 0 && g < groups.Count && GroupExpanded(g); }
        public void SetRowExpanded(int rowHandle, bool expanded) => SetRowExpanded(rowHandle, expanded, false);
        public void SetRowExpanded(int rowHandle, bool expanded, bool recursive)
        {
            int g = GroupOf(rowHandle);
            if (g < 0 || g >= groups.Count || GroupExpanded(g) == expanded) return;
            groupExpanded[groups[g].Value ?? DBNull.Value] = expanded;
            BuildDisplay(GroupColumn); SyncGridRows(); SyncGridFocus();
        }
        public int GetChildRowCount(int rowHandle) { int g = IsGroupHandle(rowHandle) ? -rowHandle - 1 : -1; return g >= 0 ? groups[g].Count : 0; }
        public int GetRowHandleByDataRow(DataRow row) => FindDataRow(row);
        public void InvalidateRowByIndex(int index) => RefreshRow(index);
        public DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo CalcHitInfo(Point pt) => this is DevExpress.XtraGrid.Views.Grid.GridView g ? g.CalcHitInfo(pt) : new DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo { HitPoint = pt, View = this };
        public int DataRowCount => rows.Count;
        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count || IsGroupHandle(rowHandle);
        public bool IsDataRow(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count;
        public bool IsGroupRow(int rowHandle) => IsGroupHandle(rowHandle);
        public bool IsEmpty => rows.Count == 0;
        public new object GetRow(int rowHandle) { int i = ListIndex(rowHandle); return i < 0 ? null : list[i]; }
        public DataRow GetDataRow(int rowHandle) => (GetRow(rowHandle) as DataRowView)?.Row ?? GetRow(rowHandle) as DataRow;
        public object GetFocusedRow() => GetRow(focusedRow);
        public object GetFocusedValue() => focusedColumn == null ? null : GetRowCellValue(focusedRow, focusedColumn);
        public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(focusedRow, column);
        public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(focusedRow, fieldName);
        public new object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (rowHandle == editRow && column == editColumn && activeEditor != null) return activeEditor.EditValue;
            return GetListValue(ListIndex(rowHandle), column);
        }
        public new object GetRowCellValue(int rowHandle, string fieldName)
        {
            var c = Columns.ColumnByFieldName(fieldName);
            if (c != null) return GetRowCellValue(rowHandle, c);
            var item = GetRow(rowHandle);
            var pd = item == null ? null : props.Find(fieldName, true);
            return pd?.GetValue(item);
        }
        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            if (column == null || !IsValidRowHandle(rowHandle)) return "";
            var v = GetRowCellValue(rowHandle, column);
            return DisplayText(rowHandle, column, v);
        }
        public string GetRowCellDisplayText(int rowHandle, string fieldName) => GetRowCellDisplayText(rowHandle, Columns.ColumnByFieldName(fieldName));
        string DisplayText(int rowHandle, GridColumn column, object v)
        {
            var text = FormatValue(column, v);
            if (CustomColumnDisplayText != null)
            {
                var e = new CustomColumnDisplayTextEventArgs(rowHandle, column, v, text, ListIndex(rowHandle));
                CustomColumnDisplayText(this, e);
                text = e.DisplayText;
            }
            return text ?? "";
        }
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (column == null) return;
            // the new item row: the row AddNewRow added (committed at once here, and focused)
            int li = rowHandle == GridControl.NewItemRowHandle ? (newItemIndex >= 0 ? newItemIndex : ListIndex(focusedRow)) : ListIndex(rowHandle);
            if (li < 0 || list == null) return;
            var item = list[li];
            var pd = Prop(column);
            if (pd != null)
            {
                var v = ConvertTo(value, pd.PropertyType);
                if (v == null && item is DataRowView) v = DBNull.Value;
                if (pd.IsReadOnly) return;
                pd.SetValue(item, v);
                if (item is DataRowView drv && drv.IsEdit && rowHandle != GridControl.NewItemRowHandle) { lockUpdate++; try { drv.EndEdit(); } finally { lockUpdate--; } }
            }
            else
            {
                var key = item ?? li;
                if (!unbound.TryGetValue(key, out var d)) unbound[key] = d = new Dictionary<GridColumn, object>();
                d[column] = value;
                if (CustomUnboundColumnData != null) CustomUnboundColumnData(this, new CustomColumnDataEventArgs(column, li, item, value, false));
            }
            // the cell being edited: its editor shows the new value
            if (activeEditor != null && rowHandle == editRow && column == editColumn) activeEditor.EditValue = editOriginal = value;
            RefreshRow(rowHandle);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
        }
        public void SetRowCellValue(int rowHandle, string fieldName, object value) => SetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName) ?? FieldColumn(fieldName), value);
        public void SetFocusedRowCellValue(GridColumn column, object value) => SetRowCellValue(focusedRow, column, value);
        public void SetFocusedRowCellValue(string fieldName, object value) => SetRowCellValue(focusedRow, fieldName, value);
        GridColumn FieldColumn(string fieldName) { var c = CreateColumn(); c.FieldName = fieldName; c.view = this; return props.Find(fieldName, true) != null ? c : null; }
        static object ConvertTo(object value, Type t)
        {
            if (value == null || value is DBNull) return value;
            var u = Nullable.GetUnderlyingType(t) ?? t;
            if (u.IsInstanceOfType(value) || u == typeof(object)) return value;
            try
            {
                if (u.IsEnum) return value is string s ? Enum.Parse(u, s) : Enum.ToObject(u, value);
                if (value is string str && str.Length == 0 && u != typeof(string)) return null;
                return Convert.ChangeType(value, u, System.Globalization.CultureInfo.CurrentCulture);
            }
            catch (Exception) { var tc = TypeDescriptor.GetConverter(u); if (tc.CanConvertFrom(value.GetType())) return tc.ConvertFrom(value); throw; }
        }
        public int GetDataSourceRowIndex(int rowHandle) => rowHandle == GridControl.NewItemRowHandle ? newItemIndex : ListIndex(rowHandle) < 0 ? GridControl.InvalidRowHandle : ListIndex(rowHandle);
        public int ViewRowHandleToDataSourceIndex(int rowHandle) => GetDataSourceRowIndex(rowHandle);
        public int GetRowHandle(int dataSourceIndex) { int h = rows.IndexOf(dataSourceIndex); return h < 0 ? GridControl.InvalidRowHandle : h; }
        public int FindRow(object row) => row is DataRow dr ? FindDataRow(dr) : GetRowHandleOfObject(row);
        int FindDataRow(DataRow dr) { for (int h = 0; h < rows.Count; h++) if (GetDataRow(h) == dr) return h; return GridControl.InvalidRowHandle; }
        public int LocateByValue(string fieldName, object value, params object[] args) => LocateByValue(0, Columns.ColumnByFieldName(fieldName) ?? FieldColumn(fieldName), value);
        public int LocateByValue(int startRowHandle, GridColumn column, object value, params object[] args)
        {
            if (column == null) return GridControl.InvalidRowHandle;
            for (int h = Math.Max(0, startRowHandle); h < rows.Count; h++) if (StyleFormatCondition.Cmp(GetRowCellValue(h, column), value) == 0) return h;
            return GridControl.InvalidRowHandle;
        }
        public int LocateByDisplayText(int startRowHandle, GridColumn column, string text)
        {
            for (int h = Math.Max(0, startRowHandle); h < rows.Count; h++) if (GetRowCellDisplayText(h, column) == text) return h;
            return GridControl.InvalidRowHandle;
        }
        public int GetVisibleIndex(int rowHandle) => DgvRow(rowHandle);
        public int GetVisibleRowHandle(int visibleIndex) => HandleAt(visibleIndex);
        public int GetNextVisibleRow(int visibleIndex) => visibleIndex + 1 < DisplayCount ? visibleIndex + 1 : GridControl.InvalidRowHandle;
        public int GetPrevVisibleRow(int visibleIndex) => visibleIndex - 1 >= 0 && visibleIndex - 1 < DisplayCount ? visibleIndex - 1 : GridControl.InvalidRowHandle;
        public bool IsLastVisibleRow => focusedRow == rows.Count - 1;
        public void MoveFirst() => FocusedRowHandle = rows.Count > 0 ? 0 : GridControl.InvalidRowHandle;
        public void MoveLast() => FocusedRowHandle = rows.Count - 1;
        public void MoveNext() { if (focusedRow + 1 < rows.Count) FocusedRowHandle = focusedRow + 1; }
        public void MovePrev() { if (focusedRow > 0) FocusedRowHandle = focusedRow - 1; }
        public void MoveBy(int delta) => FocusedRowHandle = Math.Max(0, Math.Min(rows.Count - 1, focusedRow + delta));

        // ---------------- new rows / delete ----------------
        int newItemIndex = -1;
        /// <summary>
        /// The added row is committed, rebuilt into the rows and focused by its own data handle
        /// before this returns. DevExpress keeps it open as the new item row, with FocusedRowHandle
        /// equal to NewItemRowHandle, until it is validated or left.
        /// </summary>
        public void AddNewRow()
        {
            if (list == null) return;
            EndEditing(true);
            object item;
            lockUpdate++;
            try
            {
                if (list is IBindingList bl && bl.AllowNew) item = bl.AddNew();
                else
                {
                    var t = DataListHelper.ItemType(list) ?? typeof(object);
                    item = Activator.CreateInstance(t);
                    list.Add(item);
                }
            }
            finally { lockUpdate--; }
            newItemIndex = list.IndexOf(item);
            if (item is DataRowView) { }
            CommitNewRow();
        }
        void CommitNewRow()
        {
            if (newItemIndex < 0) return;
            var item = list[newItemIndex];
            lockUpdate++;
            try { (item as IEditableObject)?.EndEdit(); if (list is ICancelAddNew can) can.EndNew(newItemIndex); } catch (Exception) { } finally { lockUpdate--; }
            newItemIndex = list.IndexOf(item);
            newItemIndex = -1;
            BuildRows(false);
            int h = GetRowHandleOfObject(item);
            if (h < 0 && item is DataRowView drv) h = FindDataRow(drv.Row);
            if (h >= 0) FocusedRowHandle = h;
        }
        public void DeleteRow(int rowHandle)
        {
            int li = ListIndex(rowHandle);
            if (li < 0) return;
            EndEditing(false);
            var item = list[li];
            if (item is DataRowView drv) drv.Delete(); else list.RemoveAt(li);
            if (!(list is IBindingList)) BuildRows(false);
        }
        public void DeleteSelectedRows()
        {
            var items = GetSelectedRows().Select(GetRow).Where(o => o != null).ToList();
            // the focus goes to the row shown next after the focused row that stays (or the last one before it)
            object next = null;
            for (int h = focusedRow; h >= 0 && h < rows.Count && next == null; h++) if (!items.Contains(GetRow(h))) next = GetRow(h);
            for (int h = Math.Min(focusedRow, rows.Count) - 1; h >= 0 && h < rows.Count && next == null; h--) if (!items.Contains(GetRow(h))) next = GetRow(h);
            lockUpdate++;
            try { foreach (var o in items) { if (o is DataRowView drv) drv.Delete(); else list.Remove(o); } }
            finally { lockUpdate--; }
            selected.Clear();   // the rows removed (the handles would name the rows that slid into their places)
            BuildRows(false, next);
        }
        public bool UpdateCurrentRow() { return PostEditor() && ValidateCurrentRow(); }
        bool ValidateCurrentRow()
        {
            if (ValidateRow == null || focusedRow < 0) return true;
            var e = new ValidateRowEventArgs(focusedRow, GetRow(focusedRow));
            ValidateRow(this, e);
            if (e.Valid) return true;
            var ie = new InvalidRowExceptionEventArgs(focusedRow, e.Row, e.ErrorText);
            InvalidRowException?.Invoke(this, ie);
            if (ie.ExceptionMode == ExceptionMode.DisplayError) MessageBox.Show(GridControl, ie.ErrorText ?? "Invalid row", ie.WindowCaption ?? "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // ThrowException ends here as false with no exception, the same as NoAction.
            // DevExpress throws for ThrowException.
            return ie.ExceptionMode == ExceptionMode.Ignore;
        }

        // ---------------- focus & selection ----------------
        public int FocusedRowHandle
        {
            get => focusedRow;
            set
            {
                if (value != focusedRow && value != GridControl.InvalidRowHandle && !IsValidRowHandle(value) && value != GridControl.NewItemRowHandle) value = rows.Count > 0 ? Math.Max(0, Math.Min(rows.Count - 1, value)) : GridControl.InvalidRowHandle;
                if (value == GridControl.NewItemRowHandle) { AddNewRow(); return; }
                int prev = focusedRow;
                SetFocusedRowCore(value, false);
                if (OptionsSelection.MultiSelect && focusedRow != prev) RaiseSelectionChanged(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle);
            }
        }
        void SetFocusedRowCore(int value, bool force)
        {
            if (value == focusedRow && !force) return;
            if (value != focusedRow && focusedRow >= 0) { EndEditing(true); if (BeforeLeaveRow != null) BeforeLeaveRow(this, new RowEventArgs(focusedRow)); }
            int prev = focusedRow;
            focusedRow = value;
            // a row change (not a refresh) selects the new row alone, as the grid's own arrow keys do
            if (!OptionsSelection.MultiSelect || !force) { selected.Clear(); if (value >= 0) selected.Add(value); }
            if (value >= 0 && disp != null && DgvRow(value) < 0) { int gi = GroupOf(value); if (gi >= 0) { groupExpanded[groups[gi].Value ?? DBNull.Value] = true; BuildDisplay(GroupColumn); SyncGridRows(); } }
            SyncGridFocus();
            if (prev != value)
            {
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, value));
                FocusedRowObjectChanged?.Invoke(this, new FocusedRowObjectChangedEventArgs(value, GetRow(value)));
            }
        }
        public GridColumn FocusedColumn
        {
            get => focusedColumn ?? VisibleColumns.FirstOrDefault();
            set
            {
                if (value == focusedColumn) return;
                EndEditing(true);
                var prev = focusedColumn; focusedColumn = value; SyncGridFocus();
                FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(prev, value));
            }
        }
        public List<GridColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
        public int[] GetSelectedRows()
        {
            if (!OptionsSelection.MultiSelect) return focusedRow >= 0 ? new[] { focusedRow } : new int[0];
            return selected.Where(IsValidRowHandle).ToArray();
        }
        public int SelectedRowsCount => GetSelectedRows().Length;
        public bool IsRowSelected(int rowHandle) => OptionsSelection.MultiSelect ? selected.Contains(rowHandle) : rowHandle == focusedRow;
        public void SelectRow(int rowHandle) { if (!IsValidRowHandle(rowHandle)) return; if (!OptionsSelection.MultiSelect) { FocusedRowHandle = rowHandle; return; } selected.Add(rowHandle); SyncGridSelection(); RaiseSelectionChanged(CollectionChangeAction.Add, rowHandle); }
        public void UnselectRow(int rowHandle) { if (selected.Remove(rowHandle)) { SyncGridSelection(); RaiseSelectionChanged(CollectionChangeAction.Remove, rowHandle); } }
        public void ClearSelection() { selected.Clear(); SyncGridSelection(); RaiseSelectionChanged(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle); }
        public void SelectAll() { for (int h = 0; h < rows.Count; h++) selected.Add(h); SyncGridSelection(); RaiseSelectionChanged(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle); }
        public void BeginSelection() { selLock++; }
        public void EndSelection() { if (selLock > 0 && --selLock == 0) RaiseSelectionChanged(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle); }
        void RaiseSelectionChanged(CollectionChangeAction a, int h) { if (selLock == 0) SelectionChanged?.Invoke(this, new DevExpress.Data.SelectionChangedEventArgs(a, h)); }

        // ---------------- editing ----------------
        public BaseEdit ActiveEditor => activeEditor;
        public object EditingValue { get => activeEditor?.EditValue; set { if (activeEditor != null) activeEditor.EditValue = value; } }
        public bool IsEditing => activeEditor != null;
        /// <summary>
        /// A column without ColumnEdit gives null here, even though ShowEditor then opens a default
        /// text or check editor for it. DevExpress returns the repository item actually used for
        /// the cell, including that default one.
        /// </summary>
        public virtual RepositoryItem GetRowCellRepositoryItem(int rowHandle, GridColumn column) => column?.ColumnEdit;
        internal bool CanEditCell(int rowHandle, GridColumn column) =>
            column != null && IsDataRow(rowHandle) && Editable && OptionsBehavior.Editable && column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly && !(GetRowCellRepositoryItem(rowHandle, column)?.ReadOnly ?? false)
            && (Prop(column) == null ? column.UnboundType != UnboundColumnType.Bound : !Prop(column).IsReadOnly);
        public void ShowEditor()
        {
            var column = FocusedColumn;
            int h = focusedRow;
            if (activeEditor != null || GridControl == null || !CanEditCell(h, column)) return;
            var ce = new CancelEventArgs();
            ShowingEditor?.Invoke(this, ce);
            if (ce.Cancel) return;
            var ri = GetEditingRepositoryItem(h, column) ?? DefaultItem(column);
            if (ri is RepositoryItemCheckEdit) { ToggleCheck(h, column); return; }
            var dgv = GridControl.Grid;
            int ci = GridColumnIndex(column);
            if (ci < 0) return;
            int di = DgvRow(h);
            if (di < 0) return;
            dgv.SafeSetCurrent(ci, di);
            Rectangle r;
            try { r = dgv.GetCellDisplayRectangle(ci, di, false); } catch (ArgumentOutOfRangeException) { return; }
            if (r.IsEmpty) return;
            var ed = ri.CreateEditor();
            editRow = h; editColumn = column; editOriginal = GetListValue(ListIndex(h), column);
            ed.EditValue = editOriginal;
            ed.Bounds = r;
            dgv.Controls.Add(ed);
            activeEditor = ed;
            ed.KeyDown += Editor_KeyDown;
            ed.Leave += Editor_Leave;
            ed.Focus();
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }
        RepositoryItem GetEditingRepositoryItem(int h, GridColumn c) => GetEditingItemCore(h, c);
        internal virtual RepositoryItem GetEditingItemCore(int h, GridColumn c) => c.ColumnEdit;
        RepositoryItem DefaultItem(GridColumn c)
        {
            var t = GetColumnType(c);
            if (t == typeof(bool) || t == typeof(bool?)) return new RepositoryItemCheckEdit();
            return new RepositoryItemTextEdit();
        }
        void ToggleCheck(int h, GridColumn c)
        {
            var v = GetRowCellValue(h, c);
            bool b = v is bool x && x;
            var e = new BaseContainerValidateEditorEventArgs(!b);
            RaiseValidatingEditor(e);
            if (!e.Valid) return;
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(h, c, e.Value));
            SetRowCellValue(h, c, e.Value);
        }
        void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) { e.Handled = true; HideEditor(); GridControl?.Grid.Focus(); }
            else if (e.KeyCode == Keys.Enter) { e.Handled = true; EnterKey(e.KeyData); }
            else if (e.KeyCode == Keys.Tab) { e.Handled = true; if (PostEditor()) { HideEditor(); var v = VisibleColumns; int i = v.IndexOf(editColumn ?? FocusedColumn); FocusedColumn = v[(i + 1) % v.Count]; GridControl?.Grid.Focus(); } }
            // Up/Down (Shift+Up/Down) close a one-line editor and move to (select up to) the next/previous row as the grid's own keys do, as in the real grid
            else if ((e.KeyCode == Keys.Down || e.KeyCode == Keys.Up) && !(sender is MemoEdit || sender is PopupBaseEdit)) { e.Handled = true; if (PostEditor()) { HideEditor(); var g = Dgv; g.Focus(); g.Key(e.KeyData & (Keys.KeyCode | Keys.Shift)); } }
        }
        // Enter or Shift+Enter: an open editor's value is posted first (a refused one keeps the editor open), then the view's KeyDown
        // gets the key; if it leaves it, Enter on a cell with no editor open opens the cell's editor
        internal void EnterKey(Keys keyData)
        {
            bool open = activeEditor != null;
            if (open) { if (!PostEditor()) return; HideEditor(); GridControl?.Grid.Focus(); }
            var e = new KeyEventArgs(keyData);
            RaiseKey(e);
            if (!e.Handled && !open) ShowEditor();
        }
        void Editor_Leave(object sender, EventArgs e) { if (activeEditor != null && PostEditor()) HideEditor(); }
        public bool PostEditor()
        {
            if (activeEditor == null) return true;
            // a changed value is validated by the editor first (its item's Validating, the editor as sender), then by ValidatingEditor
            bool valid = Equals(activeEditor.EditValue, editOriginal) || activeEditor.DoValidate();
            var value = activeEditor.EditValue;
            if (valid && (Equals(value, editOriginal) || value is string s && s.Length == 0 && (editOriginal == null || editOriginal is DBNull))) return true;
            var e = new BaseContainerValidateEditorEventArgs(value) { Valid = valid };
            if (valid) RaiseValidatingEditor(e);
            if (!e.Valid)
            {
                var ie = new InvalidValueExceptionEventArgs(e.ErrorText, null, value);
                InvalidValueException?.Invoke(this, ie);
                if (ie.ExceptionMode == ExceptionMode.DisplayError) MessageBox.Show(GridControl, ie.ErrorText ?? "Invalid value", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (ie.ExceptionMode == ExceptionMode.NoAction || ie.ExceptionMode == ExceptionMode.DisplayError) return false;
                // Ignore and ThrowException both return true here without writing the value, so
                // CloseEditor then hides the editor. DevExpress throws an exception for
                // ThrowException.
                return true;
            }
            int h = editRow; var c = editColumn; var ed = activeEditor;
            activeEditor = null;
            try
            {
                CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(h, c, e.Value));
                SetRowCellValue(h, c, e.Value);
                editOriginal = e.Value;
            }
            catch (Exception ex)
            {
                activeEditor = ed;
                var ie = new InvalidValueExceptionEventArgs(ex.Message, ex, value);
                InvalidValueException?.Invoke(this, ie);
                // Every mode but Ignore shows a message box here, NoAction and ThrowException
                // included. In DevExpress NoAction shows nothing and ThrowException throws.
                if (ie.ExceptionMode != ExceptionMode.Ignore) MessageBox.Show(GridControl, ie.ErrorText, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            activeEditor = ed;
            return true;
        }
        public void HideEditor()
        {
            var ed = activeEditor;
            if (ed == null) return;
            activeEditor = null; editRow = GridControl.InvalidRowHandle; editColumn = null;
            ed.KeyDown -= Editor_KeyDown; ed.Leave -= Editor_Leave;
            // an editor that has the keyboard leaves it with the grid (taking it out gives the focus to no control)
            bool focused = ed.ContainsFocus;
            ed.Parent?.Controls.Remove(ed);
            ed.Dispose();
            if (focused) GridControl?.Grid.Focus();
            HiddenEditor?.Invoke(this, EventArgs.Empty);
        }
        public void CloseEditor() { if (PostEditor()) HideEditor(); }
        internal override void EndEditing(bool post) { if (activeEditor == null) return; if (post) CloseEditor(); else HideEditor(); }
        public bool ValidateEditor() => PostEditor();

        // ---------------- painting / layout over the DataGridView ----------------
        bool IsShown => GridControl != null && GridControl.MainView == this;
        internal GridDataGridView Dgv => IsShown ? GridControl.Grid : null;
        internal int GridColumnIndex(GridColumn c) { var g = Dgv; if (g == null) return -1; foreach (DataGridViewColumn dc in g.Columns) if (dc.Tag == c) return dc.Index; return -1; }
        internal GridColumn ColumnAt(int index) { var g = Dgv; return g == null || index < 0 || index >= g.Columns.Count ? null : g.Columns[index].Tag as GridColumn; }
        internal void OnColumnAdded(GridColumn c) { if (c.Visible && c.VisibleIndex < 0) c.VisibleIndex = NextVisibleIndex(); LayoutColumns(); }
        internal void OnColumnsReset() { if (focusedColumn != null && !Columns.Contains(focusedColumn)) focusedColumn = null; LayoutColumns(); }
        internal void OnColumnChanged(GridColumn c, bool data) { if (lockUpdate == 0) { LayoutColumns(); ColumnChanged?.Invoke(this, new ColumnEventArgs(c)); } }
        // a width set on a column of a fill grid (ColumnAutoWidth) keeps the columns on its left, as a drag of its right edge does (KeepWidth):
        // the widths of those on its right, their shares, are scaled to the rest of the grid's width; widths set in an update or at
        // load are the columns' shares as they are
        internal void ShareRest(GridColumn c)
        {
            var g = Dgv; int i = GridColumnIndex(c);
            if (i < 0 || lockUpdate > 0 || GridControl.IsLoading || g.Columns[i].InheritedAutoSizeMode != DataGridViewAutoSizeColumnMode.Fill) return;
            var fill = g.FillColumns.Select(o => (GridColumn)o.Tag).ToList();
            var right = fill.Skip(fill.IndexOf(c) + 1).ToList();
            int rest = g.FillRoom - fill.TakeWhile(o => o != c).Sum(o => o.Width) - c.Width, all = right.Sum(o => o.Width), at = 0, edge = 0;
            foreach (var o in right) { at += o.Width; int next = (int)Math.Round((double)rest * at / Math.Max(1, all)); SetWidthSilently(o, Math.Max(o.MinWidth, next - edge)); edge = next; }
        }
        internal void OnVisibleIndexChanged(GridColumn c)
        {
            if (c.VisibleIndex < 0) return;
            // keep visible indexes unique: shift the others after the moved column
            int i = c.VisibleIndex;
            foreach (var o in Columns.Where(x => x != c && x.Visible && x.VisibleIndex >= i).OrderBy(x => x.VisibleIndex).ToList())
                if (o.VisibleIndex == i) { i++; SetVisibleIndexSilently(o, i); } else break;
        }
        static void SetVisibleIndexSilently(GridColumn c, int i) { var f = typeof(GridColumn).GetField("visibleIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance); f.SetValue(c, i); }
        public override void LayoutChanged() { LayoutColumns(); Invalidate(); }
        internal virtual void LayoutColumns()
        {
            var g = Dgv;
            if (g == null || lockUpdate > 0 || GridControl.IsLoading) { if (g != null && lockUpdate == 0) GridControl.sourceChanged = true; return; }
            // the cells chosen in each row chosen are drawn again in the new columns, as after a refresh (BuildRows)
            var cells = selected.ToDictionary(h => h, ChosenCells);
            syncing = true;
            try
            {
                HideEditor();
                g.RowCount = 0;
                g.Columns.Clear();
                foreach (var c in VisibleColumns)
                {
                    var t = GetColumnType(c);
                    DataGridViewColumn dc = (c.ColumnEdit is RepositoryItemCheckEdit || c.ColumnEdit == null && (t == typeof(bool) || t == typeof(bool?)))
                        ? new DataGridViewCheckBoxColumn { ThreeState = t == typeof(bool?) }
                        : typeof(Image).IsAssignableFrom(t) ? new DataGridViewImageColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                    dc.Tag = c;
                    dc.HeaderText = c.OptionsColumn.ShowCaption ? c.Caption : "";
                    dc.Name = string.IsNullOrEmpty(c.Name) ? c.FieldName : c.Name;
                    dc.Width = Math.Max(c.Width, 5);
                    dc.FillWeight = dc.Width;
                    dc.MinimumWidth = Math.Max(2, Math.Min(c.MinWidth, dc.Width));
                    dc.Resizable = c.OptionsColumn.AllowSize ? DataGridViewTriState.True : DataGridViewTriState.False;   // a FixedWidth column too: the user may size it
                    if (c.OptionsColumn.FixedWidth) dc.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;   // a fill grid (ColumnAutoWidth) leaves its width as it is
                    dc.SortMode = DataGridViewColumnSortMode.Programmatic;
                    dc.Frozen = c.Fixed == FixedStyle.Left;
                    dc.ToolTipText = c.ToolTip;
                    if (c.SortOrder != ColumnSortOrder.None) dc.HeaderCell.SortGlyphDirection = c.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : SortOrder.Descending;
                    if (c.AppearanceHeader.Options.UseFont) dc.HeaderCell.Style.Font = c.AppearanceHeader.Font;
                    g.Columns.Add(dc);
                }
                ApplyViewOptions(g);
                g.RowCount = g.Columns.Count == 0 ? 0 : DisplayCount;
            }
            finally { syncing = false; }
            g.PerformLayout();
            SyncGridFocus();
            SyncGridSelection(cells);
        }
        internal virtual void ApplyViewOptions(DataGridView g)
        {
            g.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            g.RowHeadersVisible = OptionsView.ShowIndicator;
            g.MultiSelect = OptionsSelection.MultiSelect;
            g.SelectionMode = OptionsSelection.MultiSelectMode == DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
            g.CellBorderStyle = OptionsView.ShowHorizontalLines != DefaultBoolean.False
                ? (OptionsView.ShowVerticalLines != DefaultBoolean.False ? DataGridViewCellBorderStyle.Single : DataGridViewCellBorderStyle.SingleHorizontal)
                : (OptionsView.ShowVerticalLines != DefaultBoolean.False ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None);
            g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            if (OptionsView.RowAutoHeight) g.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            if (Appearance.Empty.Options.UseBackColor) g.BackgroundColor = Appearance.Empty.BackColor;
            if (Appearance.Row.Options.UseFont) g.DefaultCellStyle.Font = Appearance.Row.Font;
            if (Appearance.HeaderPanel.Options.UseFont) g.ColumnHeadersDefaultCellStyle.Font = Appearance.HeaderPanel.Font;
            if (Appearance.HeaderPanel.Options.UseTextOptions && Appearance.HeaderPanel.TextOptions.HAlignment == HorzAlignment.Center) g.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }
        void SyncGridRows(bool keepEditor = false)
        {
            var g = Dgv;
            if (g == null) return;
            if (!keepEditor) HideEditor();
            syncing = true;
            try { g.RowCount = g.Columns.Count == 0 ? 0 : DisplayCount; g.FitRows(); g.Invalidate(); }
            finally { syncing = false; }
            SyncGridSelection();
        }
        void SyncGridFocus()
        {
            var g = Dgv;
            if (g == null || g.Columns.Count == 0) return;
            bool old = syncing; syncing = true;
            try { g.SafeSetCurrent(GridColumnIndex(FocusedColumn), DgvRow(focusedRow)); }
            finally { syncing = old; }
        }
        /// <summary>Draws the view's selection; in a cell-select grid the cells of each row selected are those cells gives for it
        /// (null: all of them), else those drawn, or all of them where none is (a row SelectRow selected).</summary>
        void SyncGridSelection(Dictionary<int, GridColumn[]> cells = null)
        {
            var g = Dgv;
            if (g == null || !g.MultiSelect || g.Columns.Count == 0) return;
            bool old = syncing; syncing = true;
            try
            {
                if (g.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
                    for (int i = 0; i < g.RowCount; i++) { bool s = selected.Contains(HandleAt(i)); if (g.Rows[i].Selected != s) g.Rows[i].Selected = s; }
                else
                    for (int i = 0; i < g.RowCount; i++)
                    {
                        int h = HandleAt(i);
                        var row = g.Rows[i].Cells.Cast<DataGridViewCell>().ToList();
                        GridColumn[] cs = null;
                        bool given = cells != null && cells.TryGetValue(h, out cs), none = !row.Any(c => c.Selected);
                        foreach (var c in row) { bool s = selected.Contains(h) && (given ? cs == null || cs.Contains(ColumnAt(c.ColumnIndex)) : c.Selected || none); if (c.Selected != s) c.Selected = s; }
                    }
            }
            catch (InvalidOperationException) { }
            finally { syncing = old; }
        }
        // the columns of a row's cells drawn selected in a cell-select grid (null: all, as in a row-select grid)
        GridColumn[] ChosenCells(int h)
        {
            var g = Dgv; int i = DgvRow(h);
            var cs = g == null || g.SelectionMode == DataGridViewSelectionMode.FullRowSelect || i < 0 || i >= g.RowCount ? null : g.Rows[i].Cells.Cast<DataGridViewCell>().Where(c => c.Selected).Select(c => ColumnAt(c.ColumnIndex)).ToArray();
            return cs?.Length > 0 ? cs : null;
        }
        public void RefreshRow(int rowHandle) { var g = Dgv; int i = DgvRow(rowHandle); if (g != null && i >= 0 && i < g.RowCount) g.InvalidateRow(i); }
        public void InvalidateRow(int rowHandle) => RefreshRow(rowHandle);
        public void InvalidateHeaders() { var g = Dgv; if (g == null) return; foreach (DataGridViewColumn dc in g.Columns) if (dc.Tag is GridColumn c) dc.HeaderCell.SortGlyphDirection = c.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : c.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None; }
        public void MakeRowVisible(int rowHandle) => MakeRowVisible(rowHandle, false);
        public void MakeRowVisible(int rowHandle, bool invalidate)
        {
            var g = Dgv;
            int i = DgvRow(rowHandle);
            if (g == null || i < 0 || i >= g.RowCount) return;
            try { if (!g.Rows[i].Displayed) g.FirstDisplayedScrollingRowIndex = i; } catch (InvalidOperationException) { }
        }
        public int TopRowIndex
        {
            get { var g = Dgv; return g == null || g.RowCount == 0 ? 0 : Math.Max(0, g.FirstDisplayedScrollingRowIndex); }
            set { var g = Dgv; if (g != null && value >= 0 && value < g.RowCount) try { g.FirstDisplayedScrollingRowIndex = value; } catch (InvalidOperationException) { } }
        }
        public int TopRowHandle
        {
            get => HandleAt(TopRowIndex);
            set { int i = DgvRow(value); if (i >= 0) TopRowIndex = i; }
        }
        internal Rectangle GetCellBounds(int rowHandle, GridColumn c)
        {
            var g = Dgv; int ci = GridColumnIndex(c); int i = DgvRow(rowHandle);
            if (g == null || i < 0 || i >= g.RowCount) return Rectangle.Empty;
            try { return ci < 0 ? g.GetRowDisplayRectangle(i, false) : g.GetCellDisplayRectangle(ci, i, false); } catch (ArgumentOutOfRangeException) { return Rectangle.Empty; }
        }
        internal void BestFitColumn(GridColumn c) => BestFit(c);
        void BestFit(params GridColumn[] cs)
        {
            var g = Dgv; if (g == null) return;
            var fit = cs.Select(GridColumnIndex).Where(i => i >= 0).Select(i => g.Columns[i]).ToList();
            bool old = syncing; syncing = true;
            try { foreach (var dc in fit) g.AutoResizeColumn(dc.Index, DataGridViewAutoSizeColumnMode.AllCells); }
            finally { syncing = old; }
            KeepWidth(g, fit.Count == 1 ? fit[0] : null, true);
        }
        // the columns of a fill grid (ColumnAutoWidth) share its width by their fill weights, their widths (LayoutColumns), at each layout
        // (GridDataGridView.OnLayout); a width set on a column (a drag of its header's edge, Best Fit) leaves the weights as they were in
        // Mono's grid, where .NET's takes it from the columns on its right: the column kept (a FixedWidth one, outside the fill, too) keeps
        // its width as far as the others can keep their MinimumWidth, the fill columns on its right (right of the last one, or for Best
        // Fit, all the others) share the rest of the grid's width by their widths as the grid's fill shares it, the others keep theirs,
        // and the weights are taken from the widths again
        void KeepWidth(DataGridView g, DataGridViewColumn kept, bool fit = false)
        {
            var grid = (GridDataGridView)g;
            bool old = syncing; syncing = true;
            try
            {
                var fill = grid.FillColumns;
                foreach (var o in fill) o.FillWeight = o.Width;
                var others = fill.Where(o => o != kept).ToList();
                if (kept != null && others.Count > 0)
                {
                    var share = others.Where(o => !fit && o.DisplayIndex > kept.DisplayIndex).ToList();
                    if (share.Count == 0) share = others;
                    int rest = grid.FillRoom + (fill.Contains(kept) ? 0 : kept.Width) - others.Except(share).Sum(o => o.Width);
                    kept.Width = Math.Max(kept.MinimumWidth, Math.Min(kept.Width, rest - share.Sum(o => o.MinimumWidth)));
                    grid.Fill(share, rest - kept.Width);
                    foreach (var o in fill) o.FillWeight = o.Width;
                }
                g.PerformLayout();
            }
            finally { syncing = old; }
            foreach (DataGridViewColumn o in g.Columns) if (o.Tag is GridColumn c) SetWidthSilently(c, o.Width);
        }
        // a switch of ColumnAutoWidth reaches the grid at once, in an update too (the columns sharing its width by the widths they show),
        // so a Best Fit that follows a switch off (the Messages panel's refresh) sizes that column alone, not the others of a grid still filling
        void AutoWidthChanged()
        {
            var g = Dgv; if (g == null) return;
            foreach (DataGridViewColumn o in g.Columns) o.FillWeight = o.Width;
            g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            g.PerformLayout();
        }
        static void SetWidthSilently(GridColumn c, int w) { typeof(GridColumn).GetField("width", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(c, w); }
        public void BestFitColumns() => BestFit(VisibleColumns.Where(c => !c.OptionsColumn.FixedWidth).ToArray());
        public void BestFitColumns(bool b) => BestFitColumns();
        public int CalcColumnBestWidth(GridColumn c)
        {
            using (var bmp = new Bitmap(1, 1)) using (var gr = Graphics.FromImage(bmp))
            {
                var f = GridControl?.Font ?? Control.DefaultFont;
                int w = (int)gr.MeasureString(c.Caption ?? "", f).Width + 20;
                for (int h = 0; h < rows.Count; h++) w = Math.Max(w, (int)gr.MeasureString(GetRowCellDisplayText(h, c), f).Width + 10);
                return w;
            }
        }
        public void CopyToClipboard()
        {
            var sb = new System.Text.StringBuilder();
            // Only the display texts of the visible columns in the selected rows are copied,
            // tab-separated, with no header line, and OptionsClipboard is never read. DevExpress
            // copies the column captions first by default.
            foreach (var h in GetSelectedRows()) sb.AppendLine(string.Join("\t", VisibleColumns.Select(c => GetRowCellDisplayText(h, c))));
            if (sb.Length > 0) Clipboard.SetText(sb.ToString());
        }

        internal void Dgv_CellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            var c = ColumnAt(e.ColumnIndex);
            if (c == null) return;
            int h = HandleAt(e.RowIndex);
            if (h < 0) { e.Value = IsGroupHandle(h) && e.ColumnIndex == Dgv.FirstVisibleColumnIndex() ? GetGroupRowDisplayText(h) : null; return; }
            var v = GetListValue(ListIndex(h), c);
            e.Value = v is DBNull ? null : v;
        }
        internal virtual void Dgv_CellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            var c = ColumnAt(e.ColumnIndex);
            if (c == null || e.RowIndex < 0) return;
            int h = HandleAt(e.RowIndex);
            var g = Dgv;
            // a group row, or a row the grid still has as it removes rows (Mono's grid paints then): an image cell takes no text
            if (h < 0) { if (!(g.Columns[e.ColumnIndex] is DataGridViewImageColumn)) e.Value = e.Value ?? ""; e.FormattingApplied = true; return; }
            if (!(g.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn || g.Columns[e.ColumnIndex] is DataGridViewImageColumn))
            {
                e.Value = DisplayText(h, c, GetRowCellValue(h, c));
                e.FormattingApplied = true;
            }
            var app = CellAppearance(h, c);
            if (app.Options.UseBackColor && !app.BackColor.IsEmpty) e.CellStyle.BackColor = app.BackColor;
            if (app.Options.UseForeColor && !app.ForeColor.IsEmpty) e.CellStyle.ForeColor = app.ForeColor;
            if (app.Options.UseFont) e.CellStyle.Font = app.Font;
            if (app.TextOptions.HAlignment == HorzAlignment.Center) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            else if (app.TextOptions.HAlignment == HorzAlignment.Far) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            if (app.TextOptions.WordWrap == WordWrap.Wrap) e.CellStyle.WrapMode = DataGridViewTriState.True;
            bool focusedRowStyle = h == focusedRow && OptionsSelection.EnableAppearanceFocusedRow;
            var sel = focusedRowStyle ? Appearance.FocusedRow : Appearance.SelectedRow;
            if (!OptionsSelection.EnableAppearanceFocusedRow && !OptionsSelection.MultiSelect) { e.CellStyle.SelectionBackColor = e.CellStyle.BackColor; e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor; }
            else
            {
                if (sel.Options.UseBackColor) e.CellStyle.SelectionBackColor = sel.BackColor;
                if (sel.Options.UseForeColor) e.CellStyle.SelectionForeColor = sel.ForeColor;
            }
        }
        internal AppearanceObject CellAppearance(int h, GridColumn c)
        {
            var app = new AppearanceObject();
            Merge(app, Appearance.Row);
            if (OptionsView.EnableAppearanceEvenRow && h % 2 == 1) Merge(app, Appearance.EvenRow);
            if (OptionsView.EnableAppearanceOddRow && h % 2 == 0) Merge(app, Appearance.OddRow);
            Merge(app, c.AppearanceCell);
            foreach (var fc in FormatConditions)
            {
                var fcol = fc.Column ?? c;
                if ((fc.ApplyToRow || fc.Column == null || fc.Column == c) && fc.Matches(GetRowCellValue(h, fcol))) Merge(app, fc.Appearance);
            }
            RaiseStyles(h, c, app);
            return app;
        }
        internal virtual void RaiseStyles(int h, GridColumn c, AppearanceObject app) { }
        internal static void Merge(AppearanceObject dst, AppearanceObject src)
        {
            if (src == null) return;
            if (src.Options.UseBackColor) dst.BackColor = src.BackColor;
            if (src.Options.UseForeColor) dst.ForeColor = src.ForeColor;
            if (src.Options.UseFont) dst.Font = src.Font;
            if (src.Options.UseTextOptions || src.TextOptions.HAlignment != HorzAlignment.Default) { dst.TextOptions.Assign(src.TextOptions); dst.Options.UseTextOptions = true; }
        }
        internal virtual void Dgv_CellPainting(DataGridViewCellPaintingEventArgs e) { }
        internal void Dgv_CurrentCellChanged()
        {
            if (syncing) return;
            var g = Dgv;
            var cell = g.CurrentCell;
            if (cell == null) return;
            var c = ColumnAt(cell.ColumnIndex);
            if (c != null && c != focusedColumn) { var prev = focusedColumn; focusedColumn = c; HideEditorIfMoved(); FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(prev, c)); }
            int ch = HandleAt(cell.RowIndex);
            // the grid moves its current cell before it changes its selection (which it reports then): take its selection as it is
            if (ch != focusedRow) { SetFocusedRowCore(ch, false); Dgv_SelectionChanged(); }
        }
        void HideEditorIfMoved() { if (activeEditor != null && (editColumn != focusedColumn || editRow != focusedRow)) CloseEditor(); }
        internal void Dgv_SelectionChanged()
        {
            if (syncing || !OptionsSelection.MultiSelect) return;
            var g = Dgv;
            selected.Clear();
            foreach (DataGridViewCell cell in g.SelectedCells) selected.Add(HandleAt(cell.RowIndex));
            RaiseSelectionChanged(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle);
        }
        internal void Dgv_SelectRange(Point from, Point to)
        {
            var g = Dgv;
            bool old = syncing; syncing = true;
            try
            {
                g.ClearSelection();
                for (int r = Math.Min(from.Y, to.Y); r <= Math.Max(from.Y, to.Y); r++)
                    if (g.SelectionMode == DataGridViewSelectionMode.FullRowSelect) g.Rows[r].Selected = true;
                    else for (int c = Math.Min(from.X, to.X); c <= Math.Max(from.X, to.X); c++) g[c, r].Selected = true;
            }
            finally { syncing = old; }
            Dgv_SelectionChanged();
        }
        // Mono's grid rebinds when it leaves or joins a form: it clears its selection and current cell and sets them again,
        // no change of the view's (which the real view doesn't report); they are set back from the view
        internal void Dgv_Rebind(Action rebind) { bool old = syncing; syncing = true; try { rebind(); } finally { syncing = old; } SyncGridFocus(); SyncGridSelection(); }
        internal void Dgv_HeaderClick(int columnIndex)
        {
            var c = ColumnAt(columnIndex);
            if (c == null || c.OptionsColumn.AllowSort == DefaultBoolean.False || !OptionsCustomization.AllowSort) return;
            // Ctrl+click clears the column's sort, Shift+click adds the column to the sort
            var next = (Control.ModifierKeys & Keys.Control) != 0 ? ColumnSortOrder.None : c.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            BeginUpdate();
            if ((Control.ModifierKeys & (Keys.Shift | Keys.Control)) == 0) foreach (var o in Columns) if (o != c) o.SortOrder = ColumnSortOrder.None;
            c.SortOrder = next;
            lockUpdate--;
            OnSortChanged();
        }
        // a fill grid's own sharing of its width (ColumnAutoWidth) leaves the columns' widths, their shares, as they were set
        internal void Dgv_ColumnWidthChanged(DataGridViewColumn dc, bool user) { if (!syncing && dc.Tag is GridColumn c && (user || dc.InheritedAutoSizeMode != DataGridViewAutoSizeColumnMode.Fill)) { SetWidthSilently(c, dc.Width); if (user) { KeepWidth(dc.DataGridView, dc); ColumnWidthChanged?.Invoke(this, new ColumnEventArgs(c)); } } }
        internal void Dgv_Scrolled() { TopRowChanged?.Invoke(this, EventArgs.Empty); }
        internal virtual void Dgv_CellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.Button != MouseButtons.Left) return;
            var c = ColumnAt(e.ColumnIndex);
            if (c == null) return;
            int hh = HandleAt(e.RowIndex);
            if (IsGroupHandle(hh)) { SetRowExpanded(hh, !GetRowExpanded(hh)); return; }
            if (Dgv.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn) { if (CanEditCell(hh, c)) ShowEditor(); return; }
            var mode = OptionsBehavior.EditorShowMode;
            // a Shift or Ctrl press selects and opens no editor
            if ((Control.ModifierKeys & (Keys.Shift | Keys.Control)) == 0 && (mode == EditorShowMode.MouseDown || mode == EditorShowMode.MouseUp || mode == EditorShowMode.Click || mode == EditorShowMode.Default && (e.Clicks > 1 || wasFocusedCell(e))))
                ShowEditor();
        }
        int lastRow = -1, lastCol = -1;
        bool wasFocusedCell(DataGridViewCellMouseEventArgs e) { bool r = e.RowIndex == lastRow && e.ColumnIndex == lastCol; lastRow = e.RowIndex; lastCol = e.ColumnIndex; return r || !OptionsSelection.MultiSelect; }
        internal virtual void Dgv_CellDoubleClick(DataGridViewCellMouseEventArgs e) { }
        internal virtual void Dgv_RightDown(MouseEventArgs e)
        {
            var hi = Dgv.HitTest(e.X, e.Y);
            int h = HandleAt(hi.RowIndex);
            // a row not selected becomes the focused and only selected one; a selected row keeps the selection
            if (hi.RowIndex >= 0 && !IsRowSelected(h)) { var c = ColumnAt(hi.ColumnIndex); if (c != null) focusedColumn = c; FocusedRowHandle = h; if (OptionsSelection.MultiSelect) { selected.Clear(); SelectRow(h); } }
        }
        internal virtual bool Dgv_ShowPopupMenu(MouseEventArgs e) => false;
        internal override void RaiseKeyPress(KeyPressEventArgs e)
        {
            base.RaiseKeyPress(e);
            // typing on a cell opens its editor with the typed character
            if (e.Handled || activeEditor != null || char.IsControl(e.KeyChar)) return;
            ShowEditor();
            if (activeEditor is TextEdit te && !(activeEditor is DevExpress.XtraEditors.PopupBaseEdit)) { te.SelectAll(); te.SelectedText = e.KeyChar.ToString(); e.Handled = true; }
        }
        internal override void RaiseKey(KeyEventArgs e)
        {
            base.RaiseKey(e);
            if (e.Handled) return;
            // Any Delete press, with or without Ctrl, removes the selected rows here when
            // AllowDeleteRows is True and the view is editable. DevExpress's grid deletes rows
            // with Ctrl+Delete.
            if (e.KeyCode == Keys.Delete && OptionsBehavior.AllowDeleteRows == DefaultBoolean.True && Editable) { DeleteSelectedRows(); e.Handled = true; }
            else if (e.KeyCode == Keys.C && e.Control) { CopyToClipboard(); e.Handled = true; }
        }
    }

    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row, object value, bool isGetData) { Column = column; ListSourceRowIndex = listSourceRowIndex; Row = row; Value = value; IsGetData = isGetData; }
        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Row { get; }
        public object Value { get; set; }
        public bool IsGetData { get; }
        public bool IsSetData => !IsGetData;
    }
    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);
    public class ViewFilter
    {
        readonly ColumnView view;
        internal ViewFilter(ColumnView view) { this.view = view; }
        public bool IsEmpty => string.IsNullOrEmpty(view.ActiveFilterString);
        public void Clear() { view.ActiveFilterString = ""; }
        public override string ToString() => view.ActiveFilterString;
    }
}
