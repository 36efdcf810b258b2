// Stand-in for DevExpress WinForms (XtraVerticalGrid: VGridControl, PropertyGridControl, rows, events), written from the
// suite's callers. The vertical grid shows one record as caption/value lines over a DataGridView and edits a value with
// the row's editor; the property grid is the WinForms PropertyGrid over SelectedObject(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    public enum LayoutViewStyle { BandsView, SingleRecordView, MultiRecordView }
    /// <summary>
    /// These option and appearance classes are stored only. Of all of them, only
    /// VGridOptionsBehavior.Editable is read by the grids here, while in the library they shape the
    /// grid's look and behavior.
    /// </summary>
    public class VGridOptionsView { public int FixedLineWidth { get; set; } = 2; public int MinRowAutoHeight { get; set; } public bool ShowRows { get; set; } = true; public bool ShowButtons { get; set; } = true; public bool ShowHorzLines { get; set; } = true; public bool ShowVertLines { get; set; } = true; public bool AutoScaleBands { get; set; } public bool ShowRootCategories { get; set; } = true; public bool ShowEmptyRowImage { get; set; } public bool ShowFocusedFrame { get; set; } = true; public DefaultBoolean AllowReadOnlyRowAppearance { get; set; } }
    public class VGridOptionsBehavior { public bool Editable { get; set; } = true; public bool ResizeRowHeaders { get; set; } = true; public bool ResizeRowValues { get; set; } = true; public bool ResizeHeaderPanel { get; set; } = true; public bool UseEnterAsTab { get; set; } public bool UseTabKey { get; set; } = true; public bool DragRowHeaders { get; set; } public bool AllowAnimatedScrolling { get; set; } public bool AutoSelectAllInEditor { get; set; } = true; public bool AllowRecordComparison { get; set; } public bool AllowRecordSorting { get; set; } }
    public class VGridOptionsFilter { public bool AllowFilter { get; set; } = true; public bool AllowFilterEditor { get; set; } = true; }
    public class VGridOptionsMenu { public bool EnableContextMenu { get; set; } = true; }
    public class VGridAppearances { public AppearanceObject RowHeaderPanel { get; } = new AppearanceObject(); public AppearanceObject RecordValue { get; } = new AppearanceObject(); public AppearanceObject FocusedRow { get; } = new AppearanceObject(); public AppearanceObject FocusedRecord { get; } = new AppearanceObject(); public AppearanceObject Category { get; } = new AppearanceObject(); public AppearanceObject ReadOnlyRecordValue { get; } = new AppearanceObject(); public AppearanceObject DisabledRecordValue { get; } = new AppearanceObject(); public AppearanceObject Empty { get; } = new AppearanceObject(); }

    public class VGridRows : IEnumerable<BaseRow>
    {
        readonly List<BaseRow> list = new List<BaseRow>();
        readonly VGridControl owner;
        internal VGridRows(VGridControl owner) { this.owner = owner; }
        public int Count => list.Count;
        public BaseRow this[int index] => list[index];
        public BaseRow this[string name] => list.Find(r => r.Name == name);
        public int Add(BaseRow row) { row.grid = owner; list.Add(row); owner?.OnRowsChanged(); return list.Count - 1; }
        public void AddRange(BaseRow[] rows) { foreach (var r in rows) { r.grid = owner; list.Add(r); } owner?.OnRowsChanged(); }
        public void Remove(BaseRow row) { if (list.Remove(row)) owner?.OnRowsChanged(); }
        public void Clear() { list.Clear(); owner?.OnRowsChanged(); }
        internal void AddNoSync(BaseRow r) { r.grid = owner; list.Add(r); }
        public int IndexOf(BaseRow row) => list.IndexOf(row);
        public BaseRow GetRowByFieldName(string fieldName) => All().FirstOrDefault(r => r.Properties.FieldName == fieldName);
        internal IEnumerable<BaseRow> All() { foreach (var r in list) { yield return r; foreach (var c in r.ChildRows.All()) yield return c; } }
        public IEnumerator<BaseRow> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    /// <summary>Shows the focused record of its data source as caption/value lines.</summary>
    public class VGridControl : UserControl, ISupportInitialize
    {
        readonly DataGridView dgv;
        object dataSource;
        IList list;
        PropertyDescriptorCollection props = PropertyDescriptorCollection.Empty;
        int update;
        BaseRow focusedRow;
        List<BaseRow> shown = new List<BaseRow>();
        BaseEdit activeEditor;
        BaseRow editRow;
        object editOriginal;
        public VGridControl()
        {
            Rows = new VGridRows(this);
            dgv = new DataGridView { Dock = DockStyle.Fill, VirtualMode = true, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AllowUserToResizeRows = false, RowHeadersVisible = false, ColumnHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, BackgroundColor = SystemColors.Window, BorderStyle = BorderStyle.None, EditMode = DataGridViewEditMode.EditProgrammatically };
            dgv.Columns.Add(new DataGridViewTextBoxColumn { Width = 120, SortMode = DataGridViewColumnSortMode.NotSortable, DefaultCellStyle = { BackColor = SystemColors.Control } });
            dgv.Columns.Add(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, SortMode = DataGridViewColumnSortMode.NotSortable });
            dgv.CellValueNeeded += Dgv_CellValueNeeded;
            dgv.CurrentCellChanged += (s, e) => { if (dgv.CurrentCell != null && dgv.CurrentCell.RowIndex < shown.Count) SetFocusedRow(shown[dgv.CurrentCell.RowIndex], false); };
            dgv.CellMouseClick += (s, e) => { if (e.RowIndex >= 0 && e.ColumnIndex == 1 && e.Button == MouseButtons.Left) ShowEditor(); };
            dgv.KeyDown += (s, e) => { if (e.KeyCode == Keys.F2 || e.KeyCode == Keys.Enter) { ShowEditor(); e.Handled = true; } };
            dgv.MouseUp += Dgv_MouseUp;
            dgv.DataError += (s, e) => e.ThrowException = false;
            Controls.Add(dgv);
        }
        public VGridRows Rows { get; }
        public VGridOptionsView OptionsView { get; } = new VGridOptionsView();
        public VGridOptionsBehavior OptionsBehavior { get; } = new VGridOptionsBehavior();
        public VGridOptionsFilter OptionsFilter { get; } = new VGridOptionsFilter();
        public VGridOptionsMenu OptionsMenu { get; } = new VGridOptionsMenu();
        public VGridAppearances Appearance { get; } = new VGridAppearances();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public object MenuManager { get; set; }
        /// <summary>
        /// This is stored but never read, so one record is always shown as caption/value lines
        /// whatever the style. The library also lays out bands and several records side by side.
        /// </summary>
        public LayoutViewStyle LayoutStyle { get; set; }
        public int RowHeaderWidth { get => dgv.Columns[0].Width; set => dgv.Columns[0].Width = Math.Max(value, 10); }
        /// <summary>
        /// This is stored only, and the value column fills the remaining width instead. The library
        /// uses it as the width of each record's column.
        /// </summary>
        public int RecordWidth { get; set; } = 100;
        /// <summary>
        /// This is a plain property in this stub, so setting it neither redraws the grid nor raises
        /// an event. The library moves focus to that record and repaints.
        /// </summary>
        public int FocusedRecord { get; set; }
        public string DataMember { get; set; }
        public BaseEdit ActiveEditor => activeEditor;
        public object EditingValue { get => activeEditor?.EditValue; set { if (activeEditor != null) activeEditor.EditValue = value; } }
        public event CellValueChangedEventHandler CellValueChanged, CellValueChanging;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor, HiddenEditor;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event InvalidValueExceptionEventHandler InvalidValueException;
        public event GetCustomRowCellEditEventHandler CustomRecordCellEdit, CustomRecordCellEditForEditing;
        public event CustomRecordDisplayTextEventHandler CustomColumnDisplayText;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public void BeginInit() { update++; }
        public void EndInit() { if (update > 0 && --update == 0) Sync(); }
        public void BeginUpdate() { update++; }
        public void EndUpdate() { if (update > 0 && --update == 0) Sync(); }
        public object DataSource { get => dataSource; set { dataSource = value; RefreshDataSource(); } }
        public void RefreshDataSource()
        {
            list = DevExpress.XtraGrid.DataListHelper.List(dataSource, DataMember);
            props = DevExpress.XtraGrid.DataListHelper.Properties(list);
            if (Rows.Count == 0 && list != null) RetrieveFields();
            Sync();
        }
        public void RetrieveFields()
        {
            foreach (PropertyDescriptor pd in props) if (pd.IsBrowsable) { var r = new EditorRow(pd.Name); r.Properties.Caption = pd.DisplayName; r.grid = this; Rows.AddNoSync(r); }
            Sync();
        }
        /// <summary>
        /// forceUpdate is ignored in this stub. The library uses it to decide whether rows are
        /// recreated.
        /// </summary>
        public void RetrieveFields(bool forceUpdate) => RetrieveFields();
        internal void OnRowsChanged() { if (update == 0) Sync(); }
        internal object GetValue(BaseRow row)
        {
            if (list == null || FocusedRecord < 0 || FocusedRecord >= list.Count || string.IsNullOrEmpty(row.Properties.FieldName)) return row.Properties.unboundValue;
            var pd = props.Find(row.Properties.FieldName, true);
            return pd != null ? pd.GetValue(list[FocusedRecord]) : row.Properties.unboundValue;
        }
        internal void SetValue(BaseRow row, object value)
        {
            var pd = list == null || FocusedRecord < 0 || FocusedRecord >= list.Count ? null : props.Find(row.Properties.FieldName ?? "", true);
            if (pd == null) { row.Properties.unboundValue = value; }
            else
            {
                var t = Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType;
                object v = value;
                if (v != null && !(v is DBNull) && !t.IsInstanceOfType(v)) v = t.IsEnum ? Enum.Parse(t, v.ToString()) : Convert.ChangeType(v, t);
                pd.SetValue(list[FocusedRecord], v);
            }
            dgv.Invalidate();
        }
        /// <summary>
        /// recordIndex is ignored here and the focused record is always read. The library reads the
        /// record at the given index.
        /// </summary>
        public object GetCellValue(BaseRow row, int recordIndex) => GetValue(row);
        /// <summary>
        /// recordIndex is ignored here as well and the value is written to the focused record. The
        /// library writes to the given record.
        /// </summary>
        public void SetCellValue(BaseRow row, int recordIndex, object value) { SetValue(row, value); CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(row, recordIndex, 0, value)); }
        public string GetCellDisplayText(BaseRow row, int recordIndex) => DisplayText(row, GetValue(row));
        string DisplayText(BaseRow row, object v)
        {
            var ri = row.Properties.RowEdit;
            var text = ri != null ? ri.GetDisplayText(row.Properties.Format.FormatType != FormatType.None ? row.Properties.Format : ri.DisplayFormat, v) : v == null || v is DBNull ? "" : row.Properties.Format.FormatType != FormatType.None ? row.Properties.Format.GetDisplayText(v) : Convert.ToString(v);
            var a = new CustomRecordDisplayTextEventArgs(row.Properties, FocusedRecord, v, text);
            CustomColumnDisplayText?.Invoke(this, a);
            return a.DisplayText;
        }
        void Sync()
        {
            if (update > 0) return;
            HideEditor();
            shown = Rows.All().Where(r => r.Visible).ToList();
            dgv.RowCount = 0;
            dgv.RowCount = shown.Count;
            dgv.Invalidate();
        }
        void Dgv_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= shown.Count) return;
            var r = shown[e.RowIndex];
            e.Value = e.ColumnIndex == 0 ? new string(' ', r.Level * 2) + r.Properties.Caption : r is CategoryRow ? "" : DisplayText(r, GetValue(r));
        }
        void Dgv_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || PopupMenuShowing == null) return;
            var hi = dgv.HitTest(e.X, e.Y);
            var row = hi.RowIndex >= 0 && hi.RowIndex < shown.Count ? shown[hi.RowIndex] : null;
            var menu = new DevExpress.Utils.Menu.DXPopupMenu();
            // The menu holds only a Customize item whose click does nothing, and it is built only
            // while a PopupMenuShowing handler exists. The library shows its own items and opens
            // its customization form.
            menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Customize", (s, a) => { }) { Tag = DevExpress.XtraVerticalGrid.Localization.VGridStringId.MenuCustomization });
            var args = new PopupMenuShowingEventArgs(menu, row, e.Location);
            PopupMenuShowing(this, args);
            if (args.Allow && menu.Items.Any(i => i.Visible)) menu.ShowPopup(dgv, e.Location);
        }
        public BaseRow FocusedRow { get => focusedRow; set => SetFocusedRow(value, true); }
        void SetFocusedRow(BaseRow row, bool sync)
        {
            if (row == focusedRow) return;
            CloseEditor();
            var old = focusedRow; focusedRow = row;
            if (sync) { int i = shown.IndexOf(row); if (i >= 0) try { dgv.CurrentCell = dgv[1, i]; } catch (InvalidOperationException) { } }
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(row, old));
        }
        public BaseRow GetRowByFieldName(string fieldName) => Rows.GetRowByFieldName(fieldName);
        public RowProperties GetRowPropertiesByFieldName(string fieldName) => GetRowByFieldName(fieldName)?.Properties;
        public BaseRow GetFirst() => shown.FirstOrDefault();
        public BaseRow GetNext(BaseRow row) { int i = shown.IndexOf(row); return i >= 0 && i + 1 < shown.Count ? shown[i + 1] : null; }
        public void SelectRow(BaseRow row) { int i = shown.IndexOf(row); if (i >= 0) dgv.Rows[i].Selected = true; }
        public void ClearSelection() => dgv.ClearSelection();
        public void MakeRowVisible(BaseRow row) { int i = shown.IndexOf(row); if (i >= 0) try { dgv.FirstDisplayedScrollingRowIndex = i; } catch (InvalidOperationException) { } }
        /// <summary>
        /// Only the caption column is fitted here. The library's BestFit also sizes the value
        /// column.
        /// </summary>
        public void BestFit() { dgv.AutoResizeColumn(0); }
        public void ShowEditor()
        {
            var row = focusedRow;
            if (row == null || activeEditor != null || row is CategoryRow || !OptionsBehavior.Editable || row.Properties.ReadOnly || !row.Enabled) return;
            var ce = new CancelEventArgs();
            ShowingEditor?.Invoke(this, ce);
            if (ce.Cancel) return;
            var ri = row.Properties.RowEdit;
            if (CustomRecordCellEdit != null) { var a = new GetCustomRowCellEditEventArgs(row, FocusedRecord, 0, ri); CustomRecordCellEdit(this, a); ri = a.RepositoryItem; }
            if (CustomRecordCellEditForEditing != null) { var a = new GetCustomRowCellEditEventArgs(row, FocusedRecord, 0, ri); CustomRecordCellEditForEditing(this, a); ri = a.RepositoryItem; }
            var v = GetValue(row);
            // A check row, or a bool value with no editor set, is toggled at once and no in-place
            // editor is shown. As a result, ShownEditor and HiddenEditor are never raised for it.
            // The library opens its check editor in the cell.
            if (ri is RepositoryItemCheckEdit || ri == null && v is bool) { Commit(row, !(v is bool b && b)); dgv.Invalidate(); return; }
            ri = ri ?? new RepositoryItemTextEdit();
            int i = shown.IndexOf(row);
            if (i < 0) return;
            var rect = dgv.GetCellDisplayRectangle(1, i, false);
            if (rect.IsEmpty) return;
            var ed = ri.CreateEditor();
            editRow = row; editOriginal = v;
            ed.EditValue = v;
            ed.Bounds = rect;
            dgv.Controls.Add(ed);
            activeEditor = ed;
            ed.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) { e.Handled = true; HideEditor(); dgv.Focus(); } else if (e.KeyCode == Keys.Enter) { e.Handled = true; CloseEditor(); dgv.Focus(); } };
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
            bool ok = Commit(editRow, value);
            activeEditor = ed;
            if (ok) editOriginal = value;
            return ok;
        }
        bool Commit(BaseRow row, object value)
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
            try
            {
                // CellValueChanging is raised only once here, just before the value is stored. The
                // library raises it while the user changes the value in the editor.
                CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(row, FocusedRecord, 0, a.Value));
                SetValue(row, a.Value);
                CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(row, FocusedRecord, 0, a.Value));
            }
            catch (Exception ex)
            {
                var ie = new InvalidValueExceptionEventArgs(ex.Message, ex, value);
                InvalidValueException?.Invoke(this, ie);
                if (ie.ExceptionMode == ExceptionMode.DisplayError) MessageBox.Show(this, ie.ErrorText, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        public void HideEditor()
        {
            var ed = activeEditor;
            if (ed == null) return;
            activeEditor = null;
            ed.Parent?.Controls.Remove(ed);
            ed.Dispose();
            HiddenEditor?.Invoke(this, EventArgs.Empty);
        }
        public void CloseEditor() { if (activeEditor != null && PostEditor()) HideEditor(); }
    }

    /// <summary>The WinForms property grid, with the vertical-grid members its callers use.</summary>
    public class PropertyGridControl : PropertyGrid, ISupportInitialize
    {
        BaseRow focusedRowCache;
        public PropertyGridControl() { Rows = new VGridRows(null); ToolbarVisible = false; HelpVisible = false; }
        // Mono's PropertyGrid keeps no BrowsableAttributes (it lists the Browsable properties): the grid's tab applies them
        public new AttributeCollection BrowsableAttributes { get; set; } = new AttributeCollection(BrowsableAttribute.Yes);
        protected override Type DefaultTabType => typeof(BrowsableTab);
        protected override System.Windows.Forms.Design.PropertyTab CreatePropertyTab(Type tabType) => tabType == typeof(BrowsableTab) ? new BrowsableTab { grid = this } : base.CreatePropertyTab(tabType);
        class BrowsableTab : System.Windows.Forms.PropertyGridInternal.PropertiesTab
        {
            internal PropertyGridControl grid;
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object component, Attribute[] attributes) => base.GetProperties(context, component, grid.BrowsableAttributes.Cast<Attribute>().ToArray());
        }
        public VGridRows Rows { get; }
        public VGridOptionsView OptionsView { get; } = new VGridOptionsView();
        public VGridOptionsBehavior OptionsBehavior { get; } = new VGridOptionsBehavior();
        public VGridOptionsFilter OptionsFilter { get; } = new VGridOptionsFilter();
        public VGridOptionsMenu OptionsMenu { get; } = new VGridOptionsMenu();
        public VGridAppearances Appearance { get; } = new VGridAppearances();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public object MenuManager { get; set; }
        /// <summary>
        /// RowHeaderWidth and RecordWidth are stored only. In the library they set the widths of
        /// the header and value columns.
        /// </summary>
        public int RowHeaderWidth { get; set; }
        public int RecordWidth { get; set; }
        /// <summary>
        /// This is always null in this stub, as the property grid exposes no in-place editor. The
        /// library returns the active editor.
        /// </summary>
        public BaseEdit ActiveEditor => null;
        /// <summary>
        /// This gives the selected item's stored value, not text still being typed. The library
        /// gives the editor's current value.
        /// </summary>
        public object EditingValue => SelectedGridItem?.Value;
        public event CellValueChangedEventHandler CellValueChanged, CellValueChanging;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public void BeginInit() { }
        public void EndInit() { }
        public void BeginUpdate() { }
        public void EndUpdate() { Refresh(); }
        public void RetrieveFields() { Refresh(); }
        /// <summary>
        /// HideEditor, CloseEditor and PostEditor have empty bodies in this stub, so they do
        /// nothing. The library's versions act on the active in-place editor.
        /// </summary>
        public void HideEditor() { }
        public void CloseEditor() { }
        public void PostEditor() { }
        public BaseRow FocusedRow
        {
            get { var gi = SelectedGridItem; return gi == null ? null : RowFor(gi); }
            set { if (value?.item != null) try { SelectedGridItem = value.item; } catch (ArgumentException) { } }
        }
        static string PathOf(GridItem gi)
        {
            var names = new List<string>();
            for (var g = gi; g != null && g.GridItemType == GridItemType.Property; g = g.Parent) names.Insert(0, g.PropertyDescriptor?.Name ?? g.Label);
            return string.Join(".", names);
        }
        BaseRow RowFor(GridItem gi)
        {
            if (focusedRowCache?.item == gi) return focusedRowCache;
            var r = gi.GridItemType == GridItemType.Category ? (BaseRow)new CategoryRow(gi.Label) : new EditorRow(PathOf(gi));
            r.Properties.Caption = gi.Label;
            r.item = gi;
            return focusedRowCache = r;
        }
        IEnumerable<GridItem> Items()
        {
            var root = SelectedGridItem;
            if (root == null) yield break;
            while (root.Parent != null) root = root.Parent;
            foreach (var g in Walk(root)) yield return g;
        }
        static IEnumerable<GridItem> Walk(GridItem g) { foreach (GridItem c in g.GridItems) { if (c.GridItemType == GridItemType.Property || c.GridItemType == GridItemType.Category) yield return c; foreach (var d in Walk(c)) yield return d; } }
        /// <summary>
        /// GetFirst, GetNext and GetRowByFieldName build a new row object on every call, so rows
        /// from separate calls are never the same object. The library returns its existing row
        /// objects.
        /// </summary>
        public BaseRow GetFirst() { var g = Items().FirstOrDefault(i => i.GridItemType == GridItemType.Property); return g == null ? null : new EditorRow(PathOf(g)) { item = g, Properties = { Caption = g.Label } }; }
        public BaseRow GetNext(BaseRow row)
        {
            bool found = false;
            foreach (var g in Items())
            {
                if (found && g.GridItemType == GridItemType.Property) return new EditorRow(PathOf(g)) { item = g, Properties = { Caption = g.Label } };
                if (g == row?.item) found = true;
            }
            return null;
        }
        public BaseRow GetRowByFieldName(string fieldName) { var g = Items().FirstOrDefault(i => i.GridItemType == GridItemType.Property && PathOf(i) == fieldName); return g == null ? null : new EditorRow(fieldName) { item = g, Properties = { Caption = g.Label } }; }
        public PropertyDescriptor GetPropertyDescriptor(BaseRow row) => row?.item?.PropertyDescriptor;
        /// <summary>
        /// This has an empty body in this stub. The library scrolls the row into view.
        /// </summary>
        public void MakeRowVisible(BaseRow row) { }
        protected override void OnSelectedGridItemChanged(SelectedGridItemChangedEventArgs e)
        {
            base.OnSelectedGridItemChanged(e);
            if (e.NewSelection == null || e.NewSelection.GridItemType != GridItemType.Property) return;
            var row = RowFor(e.NewSelection);
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(row, null));
            // the values before an edit of this row are taken now, as the grid gives no event before a change
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(row, 0, 0, e.NewSelection.Value));
        }
        protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
        {
            var gi = e.ChangedItem;
            // When Editable is false, the edit is not blocked here. Instead, the old value is
            // written back over each selected object after the change has happened. In the
            // library, a non-editable grid does not let the value be edited at all.
            if (!OptionsBehavior.Editable && gi?.PropertyDescriptor != null)
            {
                foreach (var o in SelectedObjects ?? new object[0]) try { gi.PropertyDescriptor.SetValue(o, e.OldValue); } catch (Exception) { }
                Refresh();
                return;
            }
            base.OnPropertyValueChanged(e);
            if (gi == null) return;
            var row = RowFor(gi);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(row, 0, 0, gi.Value));
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(row, 0, 0, gi.Value));
        }
    }

    /// <summary>Shows the description of the property focused in its property grid.</summary>
    public class PropertyDescriptionControl : Panel
    {
        readonly Label title = new Label { Dock = DockStyle.Top, Font = new Font(Control.DefaultFont, FontStyle.Bold), Height = 18 };
        readonly Label text = new Label { Dock = DockStyle.Fill };
        PropertyGridControl grid;
        public PropertyDescriptionControl() { Controls.Add(text); Controls.Add(title); }
        public PropertyGridControl PropertyGrid
        {
            get => grid;
            set { if (grid != null) grid.SelectedGridItemChanged -= Grid_Changed; grid = value; if (grid != null) grid.SelectedGridItemChanged += Grid_Changed; }
        }
        void Grid_Changed(object sender, SelectedGridItemChangedEventArgs e) { title.Text = e.NewSelection?.Label ?? ""; text.Text = e.NewSelection?.PropertyDescriptor?.Description ?? ""; }
    }
}

namespace DevExpress.XtraVerticalGrid.Rows
{
    public class RowProperties
    {
        internal object unboundValue;
        public RowProperties() { }
        public RowProperties(string fieldName) { FieldName = fieldName; }
        public BaseRow Row { get; internal set; }
        public string FieldName { get; set; }
        public string Caption { get => caption ?? FieldName; set => caption = value; }
        string caption;
        public RepositoryItem RowEdit { get; set; }
        public bool ReadOnly { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public string ToolTip { get; set; }
        public object Value { get => Row?.grid?.GetValue(Row) ?? unboundValue; set { if (Row?.grid != null) Row.grid.SetValue(Row, value); else unboundValue = value; } }
        public DevExpress.Data.UnboundColumnType UnboundType { get; set; }
        public bool AllowEdit { get; set; } = true;
        public int ImageIndex { get; set; } = -1;
    }
    public class BaseRow : Component
    {
        internal VGridControl grid;
        internal GridItem item;
        public BaseRow() { Properties = new RowProperties(); ChildRows = new VGridRows(null); Properties.Row = this; }
        public string Name { get; set; } = "";
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool Expanded { get; set; } = true;
        public int Height { get; set; } = -1;
        public object Tag { get; set; }
        public int Index => grid?.Rows.IndexOf(this) ?? -1;
        /// <summary>
        /// Level is never assigned in this stub, so it stays 0 and child rows get no indent in the
        /// caption column. In the library, a row's level is its nesting depth.
        /// </summary>
        public int Level { get; internal set; }
        public bool HasChildren => ChildRows.Count > 0;
        public VGridRows ChildRows { get; }
        public RowProperties Properties { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public RowProperties GetRowProperties(int index) => Properties;
    }
    public class EditorRow : BaseRow
    {
        public EditorRow() { }
        public EditorRow(string fieldName) { Properties.FieldName = fieldName; }
    }
    public class CategoryRow : BaseRow
    {
        public CategoryRow() { }
        public CategoryRow(string caption) { Properties.Caption = caption; }
    }
}

namespace DevExpress.XtraVerticalGrid.Events
{
    using DevExpress.XtraVerticalGrid.Rows;
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(BaseRow row, int recordIndex, int cellIndex, object value) { Row = row; RecordIndex = recordIndex; CellIndex = cellIndex; Value = value; }
        public BaseRow Row { get; }
        public int RecordIndex { get; }
        public int CellIndex { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public class GetCustomRowCellEditEventArgs : EventArgs
    {
        public GetCustomRowCellEditEventArgs(BaseRow row, int recordIndex, int cellIndex, RepositoryItem item) { Row = row; RecordIndex = recordIndex; CellIndex = cellIndex; RepositoryItem = item; }
        public BaseRow Row { get; }
        public int RecordIndex { get; }
        public int CellIndex { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }
    public delegate void GetCustomRowCellEditEventHandler(object sender, GetCustomRowCellEditEventArgs e);
    public class CustomRecordDisplayTextEventArgs : EventArgs
    {
        public CustomRecordDisplayTextEventArgs(RowProperties properties, int record, object value, string displayText) { Properties = properties; Record = record; Value = value; DisplayText = displayText; }
        public RowProperties Properties { get; }
        public BaseRow Row => Properties?.Row;
        public int Record { get; }
        public int RecordIndex => Record;
        public object Value { get; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomRecordDisplayTextEventHandler(object sender, CustomRecordDisplayTextEventArgs e);
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(DevExpress.Utils.Menu.DXPopupMenu menu, BaseRow row, Point point) { Menu = menu; Row = row; Point = point; }
        public DevExpress.Utils.Menu.DXPopupMenu Menu { get; }
        public BaseRow Row { get; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
    public class FocusedRowChangedEventArgs : EventArgs { public FocusedRowChangedEventArgs(BaseRow row, BaseRow oldRow) { Row = row; OldRow = oldRow; } public BaseRow Row { get; } public BaseRow OldRow { get; } }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
}
namespace DevExpress.XtraVerticalGrid.Localization
{
    public enum VGridStringId { MenuCustomization, MenuExpandAll, MenuCollapseAll, MenuReset }
}
namespace DevExpress.XtraVerticalGrid.Utils { internal static class NamespaceAnchor { } }
