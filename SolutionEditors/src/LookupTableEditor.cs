/*
 * Shows a LookupTable, handed in through Item, in an unbound grid with one string column per table
 * column, plus edits for its channel properties. Cell reads go through GetCell. Every change is
 * applied by running an undo item forward and then adding it to the table's own UndoManager. This
 * covers cell edits, Ctrl+V pastes, resizes through DlgTableSize and property edits. When that
 * manager reports an undo or redo, the whole view is rebuilt from the table. The grid's popup menu
 * offers resize, undo and redo.
 */
using System;
using System.Windows.Forms;
using Console.Shared;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SolutionData;

namespace SolutionEditors
{
    /// <summary>
    /// A 2-D map table: the cells (row 0 holds the X axis, column 0 the Y axis), its size and the
    /// channels it maps. Cell edits, pastes and resizes are the table's own undo steps.
    /// </summary>
    public class LookupTableEditor : XtraUserControl, ISolutionEditor
    {
        protected GridControl gridRows;
        protected GridView gridView1;
        protected BarManager barManager1;
        protected PopupMenu popupMenu1;
        private CheckEdit checkEnableProperties;
        private TextEdit editXChannel, editYChannel, editResultChannel, editRate;
        private LookupTable _Table;
        /// <summary>
        /// This is the current table's UndoManager; the UndoCalled subscription follows the table
        /// as Item changes.
        /// </summary>
        private UndoManager _UndoManager;

        public LookupTableEditor()
        {
            gridRows = new GridControl { Dock = DockStyle.Fill };
            gridView1 = new GridView();
            gridRows.MainView = gridView1;
            gridView1.OptionsView.ShowGroupPanel = false;
            gridView1.OptionsView.ShowColumnHeaders = false;
            gridView1.CustomUnboundColumnData += GridView1_CustomUnboundColumnData;
            gridRows.KeyDown += GridRows_KeyDown;

            var panel = new Panel { Dock = DockStyle.Top, Height = 60 };
            checkEnableProperties = new CheckEdit { Text = "Channels", Left = 8, Top = 6, Width = 90 };
            editXChannel = AddEdit(panel, "X", 100, 4);
            editYChannel = AddEdit(panel, "Y", 300, 4);
            editResultChannel = AddEdit(panel, "Result", 100, 32);
            editRate = AddEdit(panel, "Rate", 300, 32);
            panel.Controls.Add(checkEnableProperties);
            // Validated fires when focus leaves an edit, so each text change becomes one undo step
            // rather than one per keystroke. The name strings must match LookupTable property
            // names, because SetProperty looks them up by reflection.
            checkEnableProperties.CheckedChanged += (s, e) => SetProperty("EnableProperties", checkEnableProperties.Checked);
            editXChannel.Validated += (s, e) => SetProperty("XChannel", editXChannel.Text);
            editYChannel.Validated += (s, e) => SetProperty("YChannel", editYChannel.Text);
            editResultChannel.Validated += (s, e) => SetProperty("ResultChannel", editResultChannel.Text);
            editRate.Validated += (s, e) => SetProperty("Rate", editRate.Text);
            Controls.Add(gridRows);
            Controls.Add(panel);

            barManager1 = new BarManager { Form = this };
            popupMenu1 = new PopupMenu { Manager = barManager1 };
            AddButton("Table Size...", (s, e) => ResizeTable());
            // With no table loaded, ?. makes Undo and Redo do nothing. Redo runs an item forward,
            // the same call the edit handlers use to apply changes.
            AddButton("Undo", (s, e) => _UndoManager?.UndoRedo(true));
            AddButton("Redo", (s, e) => _UndoManager?.UndoRedo(false));
            barManager1.SetPopupContextMenu(gridRows, popupMenu1);
        }

        private TextEdit AddEdit(Panel panel, string Label, int x, int y)
        {
            panel.Controls.Add(new LabelControl { Text = Label, Left = x, Top = y + 3 });
            var edit = new TextEdit { Left = x + 45, Top = y, Width = 140 };
            panel.Controls.Add(edit);
            return edit;
        }

        private void AddButton(string Caption, ItemClickEventHandler Click)
        {
            var b = new BarButtonItem(barManager1, Caption);
            b.ItemClick += Click;
            popupMenu1.ItemLinks.Add(b);
        }

        public object Item
        {
            get { return _Table; }
            set
            {
                // Unsubscribing from the previous table's manager first stops that table's undos
                // from redrawing this editor.
                if (_UndoManager != null)
                    _UndoManager.UndoCalled -= UndoManager_UndoCalled;
                // A value that is not a LookupTable leaves a null table, an empty grid and blank
                // edits.
                _Table = value as LookupTable;
                _UndoManager = _Table?.UndoManager;
                if (_UndoManager != null)
                    _UndoManager.UndoCalled += UndoManager_UndoCalled;
                ShowTable();
            }
        }

        public FindItem FindItem
        {
            set
            {
                var fi = value as LookupTableFindItem;
                // A find item pointing past the current columns is ignored; the row index is
                // turned into a grid row handle.
                if (fi == null || fi.iCol >= gridView1.Columns.Count)
                    return;
                gridView1.FocusedRowHandle = gridView1.GetRowHandle(fi.iRow);
                gridView1.FocusedColumn = gridView1.Columns[fi.iCol];
            }
        }

        private void ShowTable()
        {
            gridView1.Columns.Clear();
            if (_Table != null)
            {
                var rows = _Table.Rows;
                for (int c = 0; c < _Table.NumCols; c++)
                    gridView1.Columns.Add(new GridColumn { FieldName = "C" + c, UnboundType = DevExpress.Data.UnboundColumnType.String, Visible = true });
                // Setting DataSource to null first makes the grid rebind even when Rows is the
                // same object, so a row count changed by a resize or an undo shows.
                gridRows.DataSource = null;
                gridRows.DataSource = rows;
                gridView1.OptionsBehavior.ReadOnly = _Table.ReadOnly;
            }
            else
                gridRows.DataSource = null;
            // Setting Checked raises CheckedChanged and calls SetProperty, but the value equals
            // the table's, so no undo step is added. Setting Text does not raise Validated.
            checkEnableProperties.Checked = _Table != null && _Table.EnableProperties;
            editXChannel.Text = _Table?.XChannel;
            editYChannel.Text = _Table?.YChannel;
            editResultChannel.Text = _Table?.ResultChannel;
            editRate.Text = _Table?.Rate;
        }

        private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            ShowTable();
        }

        private void GridView1_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            int col = gridView1.Columns.IndexOf(e.Column);
            if (e.IsGetData)
            {
                string value = "";
                // ListSourceRowIndex is the data source row, which is also the table row.
                _Table.GetCell(col, e.ListSourceRowIndex, ref value);
                e.Value = value;
                return;
            }
            string old = "";
            _Table.GetCell(col, e.ListSourceRowIndex, ref old);
            string text = e.Value == null ? "" : e.Value.ToString();
            // Leaving a cell's text unchanged records no undo step.
            if (text == old)
                return;
            var undo = new LookupTable.UndoSetCell { LookupTable = _Table, Col = col, Row = e.ListSourceRowIndex, OldValue = old, NewValue = text };
            // Running the item forward (false, the same as Redo) applies the edit, so an edit and
            // its later redo take the same path.
            undo.UndoRedo(false);
            _UndoManager.Add(undo);
        }

        private void GridRows_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+V pastes tab separated text from the focused cell on
            if (e.Control && e.KeyCode == Keys.V && _Table != null && !_Table.ReadOnly && Clipboard.ContainsText() && gridView1.FocusedColumn != null)
            {
                // The focused row handle becomes a data source row; a negative result skips the
                // paste.
                int row = gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle);
                int col = gridView1.Columns.IndexOf(gridView1.FocusedColumn);
                // Paste gets the table size and the undo manager to record its own step; the grid
                // is refreshed only when Paste returns true.
                if (row >= 0 && _Table.Paste(col, row, _Table.NumCols, _Table.NumRows, Clipboard.GetText(), _UndoManager))
                    gridView1.RefreshData();
                // The key is marked handled even if Paste returns false, so the grid does not
                // process Ctrl+V itself.
                e.Handled = true;
            }
        }

        private void ResizeTable()
        {
            if (_Table == null || _Table.ReadOnly)
                return;
            var d = new DlgTableSize();
            // The dialog shows the size without the axis row and column: a table with NumCols 5
            // shows 4. A 1-column table still shows 1, because the spin box minimum is 1.
            d.Columns = Math.Max(1, _Table.NumCols - 1);
            d.Rows = Math.Max(1, _Table.NumRows - 1);
            if (DialogResult.OK != d.ShowDialog(this))
                return;
            // The undo item holds the whole table as bytes before and after, so undoing a shrink
            // brings back the cut cells. For example, entering 4 columns and 3 rows sets NumCols 5
            // and NumRows 4.
            var undo = new LookupTable.UndoResize { LookupTable = _Table, Old = _Table.GetBytes() };
            _Table.NumCols = 1 + d.Columns;
            _Table.NumRows = 1 + d.Rows;
            undo.New = _Table.GetBytes();
            _UndoManager.Add(undo);
            // The resize is applied directly rather than through the undo item, so the view is
            // rebuilt here.
            ShowTable();
        }

        private void SetProperty(string Name, object Value)
        {
            if (_Table == null || _Table.ReadOnly)
                return;
            // The property is read by name through reflection, so Name must be a public property
            // of LookupTable.
            object old = typeof(LookupTable).GetProperty(Name).GetValue(_Table);
            // Null counts as "", so committing an empty edit over a null property records nothing;
            // a bool compares by value after boxing.
            if (Equals(old ?? "", Value ?? ""))
                return;
            var undo = new UndoPropertyChange(_Table, Name, old, Value);
            // Running the item forward applies the new value to the table before it is recorded.
            undo.UndoRedo(false);
            _UndoManager.Add(undo);
        }
    }
}
