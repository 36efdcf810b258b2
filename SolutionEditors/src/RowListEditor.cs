/*
 * Shows the rows of a list file in a DevExpress grid and routes each edit through the file's undo
 * manager. Setting Item loads the rows through the subclass's RowsOf, binds them to the grid, and
 * takes the file's undo manager and read-only state. A cell edit first passes ValidatingEditor,
 * which asks the subclass's ValidateCell. CellValueChanging then keeps the old value in _OldValue,
 * and CellValueChanged records it with the new value as one undo step. Add and Delete in the
 * context menu apply their change through an undo item before adding that item to the manager, and
 * every recorded change marks the file dirty.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Console.Shared;
using SolutionData;

namespace SolutionEditors
{
    /// <summary>
    /// The grid of a list file (picklist, plot buffer, data quality group): one row per line, one
    /// column per field. Cell edits, added and deleted rows go through the file's undo manager.
    /// </summary>
    public abstract class RowListEditor : XtraUserControl, ISolutionEditor
    {
        protected GridControl gridRows;
        protected GridView gridView1;
        protected BarManager barManager1;
        protected PopupMenu popupMenu1;
        protected BarButtonItem btnAdd, btnDelete, btnUndo, btnRedo;
        protected SolutionFile _File;
        protected IList _Rows;
        /// <summary>
        /// Taken from the file on each Item set; it is null while no file is shown, which the Undo
        /// and Redo buttons allow for with ?.
        /// </summary>
        private UndoManager _UndoManager;
        /// <summary>
        /// The cell value from before the edit in progress. CellValueChanging sets it, and
        /// CellValueChanged clears it once the change is recorded.
        /// </summary>
        private object _OldValue;

        protected RowListEditor(params string[] FieldNames)
        {
            gridRows = new GridControl { Dock = DockStyle.Fill };
            gridView1 = new GridView();
            gridRows.MainView = gridView1;
            // One visible column per field name, captioned with the name itself. The names must
            // match the row properties, since the grid binds each column by its FieldName.
            foreach (string f in FieldNames)
                gridView1.Columns.Add(new GridColumn { FieldName = f, Caption = f, Visible = true });
            gridView1.OptionsView.ShowGroupPanel = false;
            Controls.Add(gridRows);

            barManager1 = new BarManager { Form = this };
            popupMenu1 = new PopupMenu { Manager = barManager1 };
            btnAdd = AddButton("Add to End", (s, e) => AddRow());
            btnDelete = AddButton("Delete", (s, e) => DeleteRow());
            // an open cell editor is closed first: it would go on showing its value over the undone one
            btnUndo = AddButton("Undo", (s, e) => { gridView1.CloseEditor(); _UndoManager?.UndoRedo(true); });
            btnRedo = AddButton("Redo", (s, e) => { gridView1.CloseEditor(); _UndoManager?.UndoRedo(false); });
            // Right-clicking the grid opens popupMenu1 with the four buttons.
            barManager1.SetPopupContextMenu(gridRows, popupMenu1);

            // Runs before the grid writes the new value, so reading the cell here still gives the
            // old one.
            gridView1.CellValueChanging += (s, e) => _OldValue = gridView1.GetRowCellValue(e.RowHandle, e.Column);
            gridView1.CellValueChanged += GridView1_CellValueChanged;
            gridView1.ValidatingEditor += GridView1_ValidatingEditor;
        }

        private BarButtonItem AddButton(string Caption, ItemClickEventHandler Click)
        {
            var b = new BarButtonItem(barManager1, Caption);
            b.ItemClick += Click;
            popupMenu1.ItemLinks.Add(b);
            return b;
        }

        /// <summary>The rows of the file, loaded on demand.</summary>
        protected abstract IList RowsOf(SolutionFile File);

        /// <summary>A new row for the end of the list, or null when none is made.</summary>
        protected abstract object NewRow();

        /// <summary>The error of a cell value, or null when the value is valid.</summary>
        protected virtual string ValidateCell(object Row, string FieldName, string Value) { return null; }

        public object Item
        {
            get { return _File; }
            set
            {
                _File = value as SolutionFile;
                // A value that is not a SolutionFile gives null here, which leaves an empty,
                // read-only grid with no undo manager.
                _Rows = _File == null ? null : RowsOf(_File);
                gridRows.DataSource = _Rows;
                _UndoManager = _File?.UndoManager;
                gridView1.OptionsBehavior.ReadOnly = _File == null || _File.ReadOnly;
            }
        }

        public FindItem FindItem
        {
            set
            {
                var fi = value as DelimitedFieldRowFindItem;
                if (fi == null || _Rows == null)
                    return;
                // FindRow gives a negative handle when the row is not in the grid, and the focus
                // then stays where it is.
                int handle = gridView1.FindRow(fi.Row);
                if (handle < 0)
                    return;
                gridView1.FocusedRowHandle = handle;
                gridView1.FocusedColumn = gridView1.Columns.ColumnByFieldName(fi.FieldName);
            }
        }

        private void GridView1_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            object row = gridView1.GetRow(gridView1.FocusedRowHandle);
            // Uses the focused row and column, since the editor being validated is the focused
            // cell. A value that is not a string is checked as an empty string.
            string err = row == null ? null : ValidateCell(row, gridView1.FocusedColumn.FieldName, e.Value as string ?? "");
            if (err != null)
            {
                e.Valid = false;
                e.ErrorText = err;
            }
        }

        private void GridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            object row = gridView1.GetRow(e.RowHandle);
            // Nothing is recorded unless CellValueChanging has set _OldValue for this edit.
            if (row == null || _OldValue == null)
                return;
            _UndoManager.Add(new UndoPropertyChange(row, e.Column.FieldName, _OldValue, e.Value));
            _File.IsDirty = true;
            _OldValue = null;
        }

        private void AddRow()
        {
            if (_Rows == null || _File.ReadOnly)
                return;
            object row = NewRow();
            if (row == null)
                return;
            // The step is carried out through the item itself with UndoRedo(false), the same redo
            // call the Redo button makes, and only then added to the manager. This way the list
            // change and its later undo and redo share one code path.
            var undo = new UndoListAdd(_Rows, row);
            undo.UndoRedo(false);
            _UndoManager.Add(undo);
            _File.IsDirty = true;
            // Moves the focus to the row just added, found by the row object since its handle is
            // not known beforehand.
            gridView1.FocusedRowHandle = gridView1.FindRow(row);
        }

        private void DeleteRow()
        {
            // With no focused row, as in an empty grid, this gives null and nothing is deleted.
            object row = gridView1.GetRow(gridView1.FocusedRowHandle);
            if (row == null || _File.ReadOnly)
                return;
            var undo = new UndoListRemove(_Rows, row);
            undo.UndoRedo(false);
            _UndoManager.Add(undo);
            _File.IsDirty = true;
        }
    }

    /// <summary>A picklist: label, value and messages of each entry.</summary>
    public class PicklistEditor : RowListEditor
    {
        public PicklistEditor() : base("Label", "Value", "Messages") { }

        protected override IList RowsOf(SolutionFile File) { return ((Picklist)File).Rows; }

        /// <summary>
        /// The text ",," holds three empty comma-separated fields, one for each of the Label, Value
        /// and Messages columns.
        /// </summary>
        protected override object NewRow() { return new PicklistRow((Picklist)_File, ",,"); }
    }

    /// <summary>The plot buffer: the numeric channels buffered for plots.</summary>
    public class PlotBufferEditor : RowListEditor
    {
        public PlotBufferEditor() : base("ChannelName") { }

        protected override IList RowsOf(SolutionFile File) { return ((PlotBuffer)File).Rows; }

        /// <summary>Asks for a channel.</summary>
        protected override object NewRow() { return ((PlotBuffer)_File).CreateNewRow(); }
    }

    /// <summary>A data quality group: channel, status, low and high limits and sigma value of each channel.</summary>
    public class DataQualityGroupEditor : RowListEditor
    {
        public DataQualityGroupEditor() : base("Channel", "Status", "Low", "High", "SigmaValue") { }

        protected override IList RowsOf(SolutionFile File) { return ((DataQualityGroup)File).Rows; }

        /// <summary>
        /// The four tabs make five fields in column order: an empty Channel, Status set to ACTIVE,
        /// and empty Low, High and SigmaValue.
        /// </summary>
        protected override object NewRow() { return new DataQualityGroupRow((DataQualityGroup)_File, "\t" + DataQualityGroupRow.ACTIVE + "\t\t\t"); }

        protected override string ValidateCell(object Row, string FieldName, string Value)
        {
            var row = (DataQualityGroupRow)Row;
            // The row checks its own field, and its error text becomes the grid's error for the
            // cell.
            return row.ValidateField(FieldName, Value, row);
        }
    }
}
