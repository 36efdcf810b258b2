/*
 * Edits a one-dimensional lookup table as a DevExpress grid whose columns mirror the columns of
 * the table's gridData, with a fixed, read-only first column and numeric value cells. Setting Item
 * binds a Lookup1DTable, takes its UndoManager and rebuilds the grid through UpdateEditor, so Item
 * must be set before any menu action runs. Right-clicking records the row and column under the
 * pointer in _ContextRowHandle and _ContextColIdx, which the Insert and Delete handlers then read.
 * Every structural change is applied to _LookupTable.gridData and to gridView1.Columns at the same
 * index, and is recorded as an undo item, batched when several columns change at once. Cell edits
 * pass through ShownEditor, which saves _OldCellValue, and then CellValueChanged, which checks
 * that the value is numeric and records the change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using SolutionData;
using Console.Shared;
using static DevExpress.XtraEditors.Mask.MaskSettings;
using Resource = SolutionEditors.Resource1;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Controls;


namespace SolutionEditors
{
    public class Lookup1DTableEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
    {
        /// <summary>
        /// Visible index of the column under the pointer when the context menu opened, or -1 for
        /// none; Insert uses it as the insertion position and Delete uses it as an index into
        /// gridView1.Columns.
        /// </summary>
        int _ContextColIdx = -1;
        /// <summary>
        /// Row handle under the pointer; it starts at int.MinValue until the first popup, and
        /// Delete passes it to GetSelectedCells to find the selected columns in that row.
        /// </summary>
        private int _ContextRowHandle = int.MinValue;
        /// <summary>
        /// Bound table; its gridData is the grid's data source, and its column count and order must
        /// match gridView1.Columns after every add, insert or delete.
        /// </summary>
        SolutionData.Lookup1DTable _LookupTable;
        /// <summary>
        /// Taken from the table in the Item setter; the UndoCalled subscription follows it when the
        /// table changes and is removed when the handle is destroyed.
        /// </summary>
        UndoManager _UndoManager;
        /// <summary>
        /// Value the cell held before the current change; set by ShownEditor and by the paste loop,
        /// and read by CellValueChanged both to decide whether to record undo and to restore bad
        /// input.
        /// </summary>
        object _OldCellValue;

        public Lookup1DTableEditor()
        {
            // The settings that follow run after the designer code and override it, for example
            // IndicatorWidth 33 becomes 0.
            InitializeComponent();

            // Detaches from the table's undo manager so it stops calling UndoManager_UndoCalled on
            // an editor whose window is gone.
            HandleDestroyed += Lookup1DTableEditor_HandleDestroyed;

            // The channel box shows the channel but cannot be typed into; the channel changes only
            // through btnLookupChan_ButtonClick.
            btnLookupChan.Properties.ReadOnly = true;
            btnLookupChan.Properties.AllowFocused = false;
            btnLookupChan.Properties.TextEditStyle = TextEditStyles.HideTextEditor;

            gridView1.OptionsView.ColumnAutoWidth = false;
            gridView1.IndicatorWidth = 0;  // no need for Selected Rows to be marked on indicator panel

            gridView1.ShownEditor += GridView1_ShownEditor;
            gridView1.ShowingEditor += GridView1_ShowingEditor;
            gridView1.CellValueChanged += GridView1_CellValueChanged;

            gridView1.OptionsMenu.EnableColumnMenu = false;
            gridView1.OptionsView.ShowGroupPanel = false;
            gridView1.OptionsView.ShowAutoFilterRow = false;

            // The popup is attached to the whole control, and BeforePopup hit-tests the grid to
            // find what was clicked.
            barManager1.SetPopupContextMenu(this, popupMenu1);
            popupMenu1.BeforePopup += PopupMenu1_BeforePopup;
            popupMenu1.CloseUp += PopupMenu1_CloseUp;

            menuAdd.ItemClick += MenuAdd_ItemClick;
            menuAddMany.ItemClick += MenuAddMany_ItemClick;
            menuInsert.ItemClick += MenuInsert_ItemClick;
            menuDelete.ItemClick += MenuDelete_ItemClick;
            menuUndo.ItemClick += MenuUndo_ItemClick;
            menuRedo.ItemClick += MenuRedo_ItemClick;

            // The designer list runs Add, AddMany, Insert, Delete, Undo (which starts a group),
            // Redo; inserting at 4 and 5 places Copy, starting its own group, and then Paste after
            // Delete and ahead of Undo.
            popupMenu1.LinksPersistInfo.Insert(4, new LinkPersistInfo(menuCopy, true));
            popupMenu1.LinksPersistInfo.Insert(5, new LinkPersistInfo(menuPaste));
            menuCopy.ItemShortcut = new BarShortcut(Keys.C | Keys.Control);
            menuPaste.ItemShortcut = new BarShortcut(Keys.V | Keys.Control);


            menuCopy.ItemClick += MenuCopy_ItemClick;
            menuPaste.ItemClick += MenuPaste_ItemClick;
        }

        private void MenuPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Any non-empty clipboard text is accepted here; values that do not parse as numbers
            // are written as "0" further down.
            if (!HasCopied1DLookupTableData())
            {
                return;
            }

            string data = (string)Clipboard.GetDataObject().GetData(DataFormats.Text);
            // Splitting on '\n' alone leaves '\r' from CRLF text on each line; the Trim in the row
            // loop removes it.
            string[] lines = data.Split('\n');
            if (lines.Length == 0)
            {
                return;
            }


            // start from the selected cell, if not, then start from the first column; 

            int StartColIndex = -1;
            int StartRow = -1;

            // The paste origin is the smallest column index and the smallest row handle among the
            // selected cells; for example cells (row 1, col 3) and (row 0, col 5) give origin row
            // 0, col 3.
            GridCell[] cells = gridView1.GetSelectedCells();
            if (cells.Length == 0)
            {
                // With no cell selection, the focused cell is the origin.
                StartColIndex = gridView1.FocusedColumn.ColumnHandle;
                StartRow = gridView1.FocusedRowHandle;
            }
            else
            {
                // Assume that cells are ordered together (contiguous block).
                
                StartColIndex = cells[0].Column.AbsoluteIndex;
                StartRow = cells[0].RowHandle; 
                
                for (int i = 1; i < cells.Length; i++)
                {
                    if (StartColIndex > cells[i].Column.AbsoluteIndex)
                        StartColIndex = cells[i].Column.AbsoluteIndex;
                    if (StartRow > cells[i].RowHandle)
                        StartRow = cells[i].RowHandle;
                }

            }


            if (StartColIndex == -1)
            {
                StartColIndex = gridView1.FocusedColumn.ColumnHandle;
            }
            // Column 0 is read-only, so pasting starts no further left than column 1.
            if (StartColIndex < 1)  // ignore the first column
            {
                StartColIndex = 1;
            }

            if (StartRow == -1)
            {
                StartRow = gridView1.FocusedRowHandle;
            }



            // Only the first clipboard line sets the width; for example, with 5 grid columns,
            // origin column 3 and the line "1,2,3,4", 4 - (5 - 3) = 2 columns must be appended.
            int numColsNeededForPaste = lines[0].Split(',').Length - (gridView1.Columns.Count - StartColIndex);
            // CanAdd shows the limit message, and the whole paste is refused rather than cut to
            // fit.
            if (numColsNeededForPaste > 0 && !CanAdd(numColsNeededForPaste))
            {
                return;
            }

            Cursor oldCursor = this.Cursor;
            Cursor.Current = Cursors.WaitCursor;


            // Everything added between BatchBegin and BatchEnd, including the cell changes that
            // SetRowCellValue reports through GridView1_CellValueChanged, is undone in one step.
            _UndoManager.BatchBegin(false); // will use same tracking timestamp 
            for (int i = 0; i < numColsNeededForPaste; i++)
            {
 
                // The appended column takes the current count as its index, and that index is
                // stored in the undo item.
                int newColNum = gridView1.Columns.Count;

                // The data column is added before the grid column, so the grid column that
                // CreateColumn names "Column" plus the index binds to an existing field.
                _LookupTable.AddGridDataColumn(-1, 1, "0", "0");  // 0 bias and 0 slope // will add another empty column in gridData
                CreateColumn(-1, 1);

                _UndoManager.Add(new Lookup1DTableUndoColumnAdd(_LookupTable, newColNum));
            }

            // Only row handles 0 and 1 are written; with StartRow 1 only the first clipboard line
            // is used.
            for (int i = StartRow; i < 2; i++)
            {
                if (i - StartRow >= (lines.Length))  // avoid exception
                {
                    break;
                }

                data = lines[i - StartRow].Trim();
                // A blank line ends the paste; Copy ends its text with a newline, so its text
                // always ends in such a line.
                if (data.Length == 0)
                {
                    break;
                }

                string[] strLinItem = data.Split(',');
                for (int j = 0; j < strLinItem.Length; j++)
                {
                    // Values past the last column are dropped, which can only happen for lines
                    // wider than the first one.
                    if (StartColIndex + j >= gridView1.Columns.Count)
                    {
                        break;
                    }

                    GridColumn col = gridView1.Columns[StartColIndex + j];
                    // Setting the old value first lets the CellValueChanged handler raised by
                    // SetRowCellValue record an undo item holding the prior text.
                    _OldCellValue = gridView1.GetRowCellValue(i, col).ToString();

                    string newCellVal = strLinItem[j].ToString().Trim();
                    double num = 0.0;
                    // Empty or non-numeric pasted values become "0" without the message that a
                    // manual edit would show.
                    if (newCellVal.Length == 0 || !double.TryParse(newCellVal, out num))
                    {
                        newCellVal = "0";
                    } 

                    gridView1.SetRowCellValue(i, col, newCellVal);
                }
            }


            _UndoManager.BatchEnd();

            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// Builds one comma-separated line per selected row from the selected cells in that row,
        /// skipping column 0, in the order GetSelectedCells returns them.
        /// </summary>
        private void MenuCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            // can do Entire columns or selective cells 

            StringBuilder sb = new StringBuilder();
            GridCell[] cells = gridView1.GetSelectedCells();              // will select all cells in a row if an entire row is selected 
            int[] selectedRows = gridView1.GetSelectedRows();

            string lineText = "";
            for (int i = 0; i < selectedRows.Length; i++)
            {
                lineText = "";

                for (int j = 0; j < cells.Length; j++)
                {
                    if (cells[j].RowHandle == selectedRows[i])
                    {
                        if (cells[j].Column.AbsoluteIndex > 0)      // skip 0th columns (such as the filter channels)
                        {
                            string cellText = gridView1.GetRowCellValue(cells[j].RowHandle, cells[j].Column).ToString();
                            lineText += cellText + ",";
                        }
                    }
                }

                if (lineText.Length > 0)
                {
                    // Removes the trailing comma; a row where only column 0 was selected yields an
                    // empty line.
                    lineText = lineText.Substring(0, lineText.Length - 1);
                }
                sb.AppendLine(lineText);
            }

            // Because AppendLine ends every row with a newline, pasting this text back stops at
            // the final empty line.
            Clipboard.SetText(sb.ToString());
        }


        /// <summary>
        /// Returns true when the clipboard holds non-empty text in the Text format; the content
        /// itself is not checked.
        /// </summary>
        private bool HasCopied1DLookupTableData()
        {
            IDataObject dataObject = Clipboard.GetDataObject();

            if (dataObject == null)
            {
                return false;
            }

            if (!dataObject.GetDataPresent(DataFormats.Text) || ((string)dataObject.GetData(DataFormats.Text)).Length == 0)
            {
                return false;
            }

            return true;
        }


        private void GridView1_ShowingEditor(object sender, CancelEventArgs e)
        {
            // Cancelling here stops the editor from opening at all on column 0, on top of that
            // column's ReadOnly option.
            if (GridView.FocusedColumn.AbsoluteIndex == 0)     // disallow editing the first filter channel column 
            {
                e.Cancel = true;
            }
        }

        private void MenuRedo_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The argument false means redo and true means undo; the null check makes both items
            // do nothing before Item is set.
            _UndoManager?.UndoRedo(false, this);
        }

        private void MenuUndo_ItemClick(object sender, ItemClickEventArgs e)
        {
            _UndoManager?.UndoRedo(true, this);
        }

        /// <summary>
        /// Deletes the columns selected in the right-clicked row, or the right-clicked column alone
        /// when none are selected, as one undo batch.
        /// </summary>
        private void MenuDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            // This overload returns the columns that have selected cells in the given row; when it
            // returns none, the code falls back to the right-clicked column.
            GridColumn[] selectedColumns = gridView1.GetSelectedCells(_ContextRowHandle);
            if (selectedColumns.Length == 0 && _ContextColIdx != -1)
            {
                selectedColumns = new List<GridColumn>() { this.gridView1.Columns[_ContextColIdx] }.ToArray();    // cell not selected, so just select the one that was right clicked on
            }
            if (selectedColumns.Length == 0)
            {
                return;
            }



            Cursor oldCursor = this.Cursor;
            Cursor.Current = Cursors.WaitCursor;


            _UndoManager.BatchBegin(false);     // form called with multiple undo items (multiple columns) so that all columns are undone in one action

            List<int> selIdx = new List<int>();
            foreach (GridColumn selCol in selectedColumns)
            {
                selIdx.Add(selCol.AbsoluteIndex);
            }
            selIdx.Sort();
            // For example, with 6 data columns, deleting {4, 5} gives 4 < 6 - 2, which is false,
            // so no renumbering is needed; deleting {2} gives 2 < 5, which is true.
            int colStart = selIdx[0];
            // True when the deleted columns are not all at the right end; only then do the
            // remaining columns need renumbering afterwards.
            bool isDeleteLastColumn = colStart < _LookupTable.gridData.Columns.Count - selIdx.Count;

            // Deleting from the highest index down keeps the lower indices still to be deleted
            // valid; for {2, 4}, column 4 goes first, then column 2.
            for (int k = selIdx.Count - 1; k >= 0; k--)
            {
                int idx = selIdx[k];
                // Column 0 is never deleted, even when it is selected.
                if (idx == 0)
                {
                    continue;   // triggers error "Column Value1 Is Read Only", don's allow to delete column 0, testid and testlim specs 
                }

                // Row 0 and row 1 values are read before removal so the undo item can rebuild the
                // column.
                string LookupValChan = gridView1.GetRowCellValue(0, gridView1.Columns[idx]).ToString();
                string LookupValEng = gridView1.GetRowCellValue(1, gridView1.Columns[idx]).ToString();
                DeleteColumn(idx);

                _UndoManager.Add(new Lookup1DTableUndoColumnRemove(_LookupTable, idx, LookupValChan, LookupValEng));
            }


            _UndoManager.BatchEnd();

            // After a deletion in the middle, the later data columns and grid field names are
            // renamed by position so each grid column still binds to its data column.
            if (isDeleteLastColumn)
            {
                _LookupTable.AdjustGridDataColumnNames();
                AdjustColumnFieldName();
            }


            gridLookUp1D.RefreshDataSource();

            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// Removes the same index from the data table and the grid; renaming and refreshing are
        /// left to the caller.
        /// </summary>
        public void DeleteColumn(int idx)
        {
           _LookupTable.DeleteGridDataColumn(idx);

           this.gridView1.Columns.RemoveAt(idx);
        }

        /// <summary>
        /// Inserts one zero-valued column at the right-clicked position; the item is enabled only
        /// when _ContextColIdx &gt; 0.
        /// </summary>
        private void MenuInsert_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!CanAdd(1))
            {
                return;
            }

            Cursor oldCursor = this.Cursor;
            Cursor.Current = Cursors.WaitCursor;

            _LookupTable.AddGridDataColumn(_ContextColIdx, 1, "0", "0");  // 0 bias and 0 slope
            // Insert creates a grid column without a FieldName, so both sides are renamed right
            // afterwards to bind it and to shift the names of the columns after it.
            CreateColumn(_ContextColIdx, 1);
            _LookupTable.AdjustGridDataColumnNames();
            AdjustColumnFieldName();
            _UndoManager.Add(new Lookup1DTableUndoColumnAdd(_LookupTable, _ContextColIdx));

            gridLookUp1D.RefreshDataSource();

            Cursor.Current = oldCursor;
        }

        private void MenuAddMany_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The dialog caps the count at 1000, and CanAdd then checks it against the table
            // limit.
            DlgAddStep dlg = new DlgAddStep();
            dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
            dlg.bAdd = false;
            dlg.bAddManyColumns = true;
            dlg.iMaxAllowToAdd = 1000;
            if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }

            // make sure it will not go over max  
            int numToAdd = dlg.numSteps;

            if (!CanAdd(numToAdd))
            {
                return;
            }

            Cursor oldCursor = this.Cursor;
            Cursor.Current = Cursors.WaitCursor;

            _UndoManager.BatchBegin(false);     // form called with multiple undo items (multiple columns) so that all columns are undone in one action
            // The columns are appended one at a time, each with its own undo item, all inside one
            // batch.
            for (int i = 0; i < numToAdd; i++) 
            {
                int newColNum = gridView1.Columns.Count;
                _LookupTable.AddGridDataColumn(-1, 1, "0", "0");  // 0 bias and 0 slope
                CreateColumn(-1, 1);

                _UndoManager.Add(new Lookup1DTableUndoColumnAdd(_LookupTable, newColNum));
            }
            _UndoManager.BatchEnd();    // one undoable item 

            gridLookUp1D.RefreshDataSource();

            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// Counts value columns, leaving out column 0; for example, with 11 grid columns and 5 to
        /// add, 11 + 5 - 1 = 15 is compared with MAX_LOOKUP_TABLE_ROWS, and a message box is shown
        /// on failure.
        /// </summary>
        private bool CanAdd(int numToAdd)
        {
            int numCols = gridView1.Columns.Count + numToAdd - 1;   // #-1 col reserved for filter channel name
            if (numCols > calneNixLimits.MAX_LOOKUP_TABLE_ROWS)
            {
                SolutionData.Solution.MsgBox(string.Format(Resource.ERR_LOOKUP_TABLE_EXCEED_MAX_ROW, calneNixLimits.MAX_LOOKUP_TABLE_ROWS), MessageBoxButtons.OK);
                return false;
            }

            return true;
        }


        private void MenuAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!CanAdd(1))
            {
                return;
            }

            // The current count is the index the appended column will get.
            int newColNum = gridView1.Columns.Count;
            _LookupTable.AddGridDataColumn(-1, 1, "0", "0");  // 0 bias and 0 slope
            CreateColumn(-1, 1);

            _UndoManager.Add(new Lookup1DTableUndoColumnAdd(_LookupTable, newColNum));
            gridLookUp1D.RefreshDataSource();
        }

        /// <summary>
        /// Once the menu closes, the context position falls back to the focused cell rather than
        /// the last right-click.
        /// </summary>
        private void PopupMenu1_CloseUp(object sender, EventArgs e)
        {
            _ContextRowHandle = gridView1.FocusedRowHandle;

            if (gridView1.FocusedColumn == null)
            {
                _ContextColIdx = -1;
            }
            else
            {
                _ContextColIdx = gridView1.FocusedColumn.VisibleIndex;
            }
        }

        private void PopupMenu1_BeforePopup(object sender, CancelEventArgs e)
        {
            // gridView1 is already declared as GridViewSolutionEditor, so this cast always
            // succeeds.
            GridViewSolutionEditor gv = (GridViewSolutionEditor)gridView1;
            gv.Focus();

            // The screen cursor position is converted to grid-control coordinates before
            // hit-testing.
            GridHitInfo hit_info = gv.CalcHitInfo(gridLookUp1D.PointToClient(Cursor.Position));
            if (hit_info == null)
            {
                _ContextColIdx = -1;
                _ContextRowHandle = -1;
            }
            else
            {
                _ContextRowHandle = hit_info.RowHandle;

                if (hit_info.Column == null)
                {
                    _ContextColIdx = -1;
                }
                else
                {
                    _ContextColIdx = hit_info.Column.VisibleIndex;
                }
            }


            // Menu states are computed afresh on every popup from the position just recorded.
            EnableMenuItems();
        }

        /// <summary>
        /// Records an undo item only when a saved old value exists and differs from the new text;
        /// non-numeric input is rejected and the old value is put back.
        /// </summary>
        private void GridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            string val = e.Value.ToString();            // new value
            if (_OldCellValue != null && _OldCellValue.ToString() != val)
            {
                GridView gridView = sender as GridView;
                double num = 0.0;
                if (val.Length == 0 || !double.TryParse(val, out num))
                {
                    SolutionData.Solution.MsgBox(Resource.ERR_LOOKUP_TABLE_CELL_NUMERIC, MessageBoxButtons.OK);
                    // Restoring raises this handler again, but the value then equals
                    // _OldCellValue, so nothing is recorded and the call does not loop.
                    gridView.SetRowCellValue(e.RowHandle, e.Column, _OldCellValue);
                    return;
                }

                // find the row primarykey, and column name
                DataRow row = gridView.GetRow(e.RowHandle) as DataRow;
                string columnFieldName = e.Column.FieldName;                // column name
                // The undo item is keyed by absolute column index and row handle and stores both
                // values as strings.
                _UndoManager.Add(new Lookup1DTableUndoCellValueChange(_LookupTable, e.Column.AbsoluteIndex, e.RowHandle, _OldCellValue.ToString(), e.Value.ToString()));
            }
        }

        private void GridView1_ShownEditor(object sender, EventArgs e)
        {
            GridView view = sender as GridView;
            GridColumn col = view.FocusedColumn;
            if (view.FocusedRowHandle >= 0 && col != null)
            {
                // Saves the value before editing so CellValueChanged can compare it and restore
                // it; it is null when no data row is focused, and then no undo is recorded.
                _OldCellValue = view.GetRowCellValue(view.FocusedRowHandle, col);
            }
            else
            {
                _OldCellValue = null;
            }
        }

        private void EnableMenuItems()
        {
            // Both items need a real value column under the pointer; -1 and column 0 disable them.
            menuInsert.Enabled = _ContextColIdx > 0;    // cannot edit the 1st Filter Channel column 
            menuDelete.Enabled = _ContextColIdx > 0;    // cannot edit the 1st Filter Channel column 

            bool isUndoValid = _UndoManager != null;
            // The undo and redo items are enabled only when the manager exists and its matching
            // list holds items.
            menuUndo.Enabled = (isUndoValid && _UndoManager._UndoItems.Count > 0);
            menuRedo.Enabled = (isUndoValid && _UndoManager._RedoItems.Count > 0);


            menuPaste.Enabled = HasCopied1DLookupTableData();

            // Copy is enabled whenever any cell is selected, including only column 0, which yields
            // empty lines.
            GridCell[] cells = gridView1.GetSelectedCells();              // will select all  rows if an entire row is selected 
            menuCopy.Enabled = cells.Length > 0;
        }


        /// <summary>
        /// Keeps the displayed channel and the table's XParam equal; no undo item is added here.
        /// </summary>
        public void SetLookupChannel(string chan)
        {
            btnLookupChan.Text = chan;
            _LookupTable.XParam = chan;
        }




        private void btnLookupChan_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            StringBuilder chan = new StringBuilder(calneNixLimits.MAX_CHANNAME_CHARS);
            // The picker fills the StringBuilder, whose capacity is passed as the buffer size;
            // only a return value of 1 is acted on.
            int bRetCtl = Displays.SelectChannelNameEx("", chan, chan.Capacity, 0, INI.IsSolutionBcTS(), "");
            if (bRetCtl == 1)
            {
                string strChan = chan.ToString();

                // allow switching to any existing rail data channel
                if (!_LookupTable.IsValidLookupChannel(strChan, true)) 
                {
                    return;
                }

                // The undo item takes the old channel from the text box before SetLookupChannel
                // overwrites it.
                _UndoManager.Add(new Lookup1DTableUndoLookupchan(_LookupTable, this.btnLookupChan.Text, strChan));
                SetLookupChannel(strChan);
            }
        }

        public object Item
        {
            get
            {
                return _LookupTable;
            }
            // Moves the UndoCalled subscription from the previous manager to the new table's
            // manager, then rebuilds the grid.
            set
            {
                _LookupTable = value as SolutionData.Lookup1DTable;

                if (_UndoManager != null)
                {
                    _UndoManager.UndoCalled -= UndoManager_UndoCalled;
                }

                _UndoManager = _LookupTable.UndoManager;
                if (_UndoManager != null)
                {
                    _UndoManager.UndoCalled += UndoManager_UndoCalled;
                }

                UpdateEditor();
            }
        }

        public GridView GridView
        {
            get { return gridView1; }
        }


        /// <summary>
        /// Rebuilds every grid column from gridData, binds it as the data source and registers this
        /// editor on the table.
        /// </summary>
        private void UpdateEditor()
        {
            this.btnLookupChan.Text = _LookupTable.XParam;

            gridView1.Columns.Clear();
            CreateColumn(-1, _LookupTable.gridData.Columns.Count);      // create columns for all columns in gridData
            this.gridLookUp1D.DataSource = _LookupTable.gridData;
            gridLookUp1D.RefreshDataSource();

            _LookupTable.LookupTableEditor = this;
        }

        /// <summary>
        /// With idx -1, or idx + i equal to the current count, columns are appended and named
        /// "Column" plus the position, for example 3 columns plus CreateColumn(-1, 2) gives Column3
        /// and Column4; otherwise each column is inserted at idx without a FieldName; afterwards
        /// column 0 is pinned left, widened and made read-only, and cell multi-select is turned on.
        /// </summary>
        public void CreateColumn(int idx, int numCreate = 1)
        {
            for (int i = 0; i < numCreate; i++)
            {
                GridColumn column = null;
                int numCols = gridView1.Columns.Count;


                // add or insert to grid
                if (idx + i == numCols || idx == -1)         // base on index, we should be adding or inserting ... sometimes we need to insert at an index that is beyond the end ... such as create a range ... 100 to a 200 step 10 range ... but the original number of columns was only 5 ... we insert "random" column numbers. ... 
                {
                    column = gridView1.Columns.Add();
                    column.FieldName = "Column" + numCols.ToString(); // FieldsName identifies the column in the dataset ... this assist in the inserting of the column at the right index
                    column.VisibleIndex = numCols;
                    column.AbsoluteIndex = numCols;
                }
                else
                {
                    // Every pass of a multi-column insert uses the same idx, so each new column
                    // lands in front of the one inserted before it.
                    column = gridView1.Columns.Insert(idx);
                }


                // same as Single Parameter Table
                column.Caption = "";
                column.OptionsColumn.ReadOnly = false;
                column.OptionsColumn.AllowSort = DefaultBoolean.False;
                column.OptionsFilter.AllowFilter = false;
                column.OptionsColumn.AllowGroup = DefaultBoolean.False;
                column.OptionsColumn.AllowShowHide = false;
                column.OptionsColumn.AllowMerge = DefaultBoolean.False;
                column.OptionsColumn.AllowMove = false;
                column.Visible = true;
                column.Width = 100;
                column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;


            }

            // first column read only
            gridView1.Columns[0].Fixed = FixedStyle.Left;
            gridView1.Columns[0].Width = 200;
            gridView1.Columns[0].OptionsColumn.ReadOnly = true;


            gridView1.OptionsSelection.MultiSelect = true;
            gridView1.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;

        }


        /// <summary>
        /// Renames every grid column to "Column" plus its position and resets its visible and
        /// absolute index; every caller in this file pairs it with
        /// _LookupTable.AdjustGridDataColumnNames.
        /// </summary>
        public void AdjustColumnFieldName()
        {
            // rename column FieldName to align "index" of the XML dataset on the backend

            for (int idx = 0; idx < gridView1.Columns.Count; idx++)
            {
                gridView1.Columns[idx].FieldName = "Column" + idx.ToString();   // align for later BDC paste operation
                gridView1.Columns[idx].VisibleIndex = idx;
                gridView1.Columns[idx].AbsoluteIndex = idx;         // this is needed for sorting columns 
            }
        }



        private void Lookup1DTableEditor_HandleDestroyed(object sender, EventArgs e)
        {
            if (_UndoManager != null)
            {
                _UndoManager.UndoCalled -= UndoManager_UndoCalled;
            }
        }

        /// <summary>
        /// Applies the item's undo or redo unless the manager reports that it is already undoing.
        /// </summary>
        private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            if (_UndoManager.IsUndoing)     // only Undo or Redo is allowed at a time
                return;

            Item.UndoRedo(Undo);
        }

        /// <summary>
        /// Required by ISolutionEditor; the value is accepted and ignored.
        /// </summary>
        public SolutionData.FindItem FindItem
        {
            set
            {
            }
        }

        /// <summary>
        /// Required by ISolutionEditor; it has no body.
        /// </summary>
        public void UpdateDirtyMarks()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and a popup with six links; the constructor adds Copy and Paste and
        /// wires the handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.gridLookUp1D = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new GridViewSolutionEditor();
            this.chkOutput = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.menuAdd = new DevExpress.XtraBars.BarButtonItem();
            this.menuAddMany = new DevExpress.XtraBars.BarButtonItem();
            this.menuInsert = new DevExpress.XtraBars.BarButtonItem();
            this.menuDelete = new DevExpress.XtraBars.BarButtonItem();
            this.menuUndo = new DevExpress.XtraBars.BarButtonItem();
            this.menuRedo = new DevExpress.XtraBars.BarButtonItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.menuMoveDown = new DevExpress.XtraBars.BarButtonItem();
            this.menuCopy = new DevExpress.XtraBars.BarButtonItem();
            this.menuPaste = new DevExpress.XtraBars.BarButtonItem();
            this.menuInsertChannel = new DevExpress.XtraBars.BarButtonItem();
            this.menuSelectFunc = new DevExpress.XtraBars.BarButtonItem();
            this.menuCheckSyntax = new DevExpress.XtraBars.BarButtonItem();
            this.btnLookupChan = new DevExpress.XtraEditors.ButtonEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLookUp1D)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOutput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLookupChan.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(39, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(217, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "Lookup Channel Name:";
            // 
            // gridLookUp1D
            // 
            this.gridLookUp1D.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridLookUp1D.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(5);
            this.gridLookUp1D.Location = new System.Drawing.Point(34, 114);
            this.gridLookUp1D.MainView = this.gridView1;
            this.gridLookUp1D.Margin = new System.Windows.Forms.Padding(5);
            this.gridLookUp1D.Name = "gridLookUp1D";
            this.gridLookUp1D.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.chkOutput});
            this.gridLookUp1D.Size = new System.Drawing.Size(1354, 195);
            this.gridLookUp1D.TabIndex = 12;
            this.gridLookUp1D.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.ColumnOrder = "";
            this.gridView1.DetailHeight = 619;
            this.gridView1.FixedLineWidth = 4;
            this.gridView1.GridControl = this.gridLookUp1D;
            this.gridView1.IndicatorWidth = 33;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // chkOutput
            // 
            this.chkOutput.AutoHeight = false;
            this.chkOutput.Name = "chkOutput";
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAddMany),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuInsert),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRedo)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // menuAdd
            // 
            this.menuAdd.Caption = "Add Value";
            this.menuAdd.Id = 0;
            this.menuAdd.Name = "menuAdd";
            // 
            // menuAddMany
            // 
            this.menuAddMany.Caption = "Add Many Values...";
            this.menuAddMany.Id = 1;
            this.menuAddMany.Name = "menuAddMany";
            // 
            // menuInsert
            // 
            this.menuInsert.Caption = "Insert Value";
            this.menuInsert.Id = 2;
            this.menuInsert.Name = "menuInsert";
            // 
            // menuDelete
            // 
            this.menuDelete.Caption = "Delete";
            this.menuDelete.Id = 3;
            this.menuDelete.Name = "menuDelete";
            // 
            // menuUndo
            // 
            this.menuUndo.Caption = "Undo";
            this.menuUndo.Id = 5;
            this.menuUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z));
            this.menuUndo.Name = "menuUndo";
            // 
            // menuRedo
            // 
            this.menuRedo.Caption = "Redo";
            this.menuRedo.Id = 6;
            this.menuRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y));
            this.menuRedo.Name = "menuRedo";
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuAdd,
            this.menuAddMany,
            this.menuInsert,
            this.menuDelete,
            this.menuMoveDown,
            this.menuUndo,
            this.menuRedo,
            this.menuCopy,
            this.menuPaste,
            this.menuInsertChannel,
            this.menuSelectFunc,
            this.menuCheckSyntax});
            this.barManager1.MaxItemId = 12;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Margin = new System.Windows.Forms.Padding(5);
            this.barDockControlTop.Size = new System.Drawing.Size(1411, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 457);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Margin = new System.Windows.Forms.Padding(5);
            this.barDockControlBottom.Size = new System.Drawing.Size(1411, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Margin = new System.Windows.Forms.Padding(5);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 457);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1411, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Margin = new System.Windows.Forms.Padding(5);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 457);
            // 
            // menuMoveDown
            // 
            this.menuMoveDown.Caption = "Move Down";
            this.menuMoveDown.Id = 4;
            this.menuMoveDown.Name = "menuMoveDown";
            // 
            // menuCopy
            // 
            this.menuCopy.Caption = "Copy";
            this.menuCopy.Id = 7;
            this.menuCopy.Name = "menuCopy";
            // 
            // menuPaste
            // 
            this.menuPaste.Caption = "Paste";
            this.menuPaste.Id = 8;
            this.menuPaste.Name = "menuPaste";
            // 
            // menuInsertChannel
            // 
            this.menuInsertChannel.Caption = "Insert Channel";
            this.menuInsertChannel.Id = 9;
            this.menuInsertChannel.Name = "menuInsertChannel";
            // 
            // menuSelectFunc
            // 
            this.menuSelectFunc.Caption = "Insert Function";
            this.menuSelectFunc.Id = 10;
            this.menuSelectFunc.Name = "menuSelectFunc";
            // 
            // menuCheckSyntax
            // 
            this.menuCheckSyntax.Caption = "Check Syntax";
            this.menuCheckSyntax.Id = 11;
            this.menuCheckSyntax.Name = "menuCheckSyntax";
            // 
            // btnLookupChan
            // 
            this.btnLookupChan.Location = new System.Drawing.Point(272, 34);
            this.btnLookupChan.MenuManager = this.barManager1;
            this.btnLookupChan.Name = "btnLookupChan";
            this.btnLookupChan.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btnLookupChan.Size = new System.Drawing.Size(352, 36);
            this.btnLookupChan.TabIndex = 17;
            this.btnLookupChan.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btnLookupChan_ButtonClick);
            // 
            // Lookup1DTableEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 23F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnLookupChan);
            this.Controls.Add(this.gridLookUp1D);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "Lookup1DTableEditor";
            this.Size = new System.Drawing.Size(1411, 457);
            ((System.ComponentModel.ISupportInitialize)(this.gridLookUp1D)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOutput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLookupChan.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraGrid.GridControl gridLookUp1D;
        private GridViewSolutionEditor gridView1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkOutput;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem menuAdd;
        private DevExpress.XtraBars.BarButtonItem menuAddMany;
        private DevExpress.XtraBars.BarButtonItem menuInsert;
        private DevExpress.XtraBars.BarButtonItem menuDelete;
        private DevExpress.XtraBars.BarButtonItem menuUndo;
        private DevExpress.XtraBars.BarButtonItem menuRedo;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem menuMoveDown;
        /// <summary>
        /// menuCopy and menuPaste are registered with barManager1 in InitializeComponent but are
        /// linked into the popup only by the constructor.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem menuCopy;
        private DevExpress.XtraBars.BarButtonItem menuPaste;
        private DevExpress.XtraBars.BarButtonItem menuInsertChannel;
        private DevExpress.XtraBars.BarButtonItem menuSelectFunc;
        private DevExpress.XtraBars.BarButtonItem menuCheckSyntax;
        private DevExpress.XtraEditors.ButtonEdit btnLookupChan;
    }
}
