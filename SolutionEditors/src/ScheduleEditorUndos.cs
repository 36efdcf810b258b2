/*
 * Undo entries for a schedule editor, each implementing IUndoItem through UndoRedo(bool Undo),
 * where true reverts an edit and false reapplies it. Row-level items (list add, remove, move,
 * paste) work directly on a DataTable. Column and page items reach the live ScheduleEditor through
 * Schedule.ScheduleEditor and change its grid views and pages. Most items expose PageTabIndex, and
 * some expose a GridView or row indexes, so a caller can refresh the right tab after a step. The
 * list add and list remove items build the rows they later restore during an earlier call, so
 * their undo and redo must alternate in order.
 */
using System;
using System.Collections.Generic;
using System.Data;

using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.LookAndFeel;


using SolutionData;
using Console.Shared;

namespace SolutionEditors
{
    /// <summary>
    /// Restores a removed matrix column on undo and removes it again on redo, keeping the page's
    /// aryCols, its gridData table and the tab's GridView in step.
    /// </summary>
    class ScheduleEditorUndoMatrixRemoveColumn : IUndoItem
    {
        /// <summary>
        /// The removed column object, its units and its width; it is put back into aryCols
        /// unchanged.
        /// </summary>
        private ScheduleColumn _SchColumnUndo;
        private int _idxCol;
        private int _PageTabIdx;
        private SchedulePage _Page;
        private GridView _GridView;
        /// <summary>
        /// Column definition items passed to UpdatePageDefLines when the column is restored.
        /// </summary>
        private string[] _ColDefItems;
        /// <summary>
        /// Cell values indexed by table row; index 0 is not read, because row 0 holds the units.
        /// </summary>
        private string[] _ColValues;
        private Schedule _SchData;

        public ScheduleEditorUndoMatrixRemoveColumn(Schedule SchData, SchedulePage page,  ScheduleColumn SchColumn, string[] aryColDefItems, string[] aryColValues,int idxCol, int PageTabIdx)
        {
            _Page = page;
            _idxCol = idxCol;
            _PageTabIdx = PageTabIdx;
            _SchData = SchData;
            _SchColumnUndo = SchColumn;
            _ColDefItems = aryColDefItems;
            _ColValues = aryColValues;
        }

        public bool UndoRedo(bool Undo)
        {
            ScheduleEditor Editor = _SchData.ScheduleEditor as ScheduleEditor;
            // Looked up on every call rather than stored once, so both branches act on the grid
            // the editor currently shows for this tab.
            _GridView = Editor.GetPageGridView(_PageTabIdx);
            if (Undo)
            {
                // An index equal to the column count means the column was last, so it is appended.
                // For example, with 3 columns left and _idxCol 3, it is added at index 3 and
                // bIsLastCol is set.
                int idxCol = _idxCol;
                bool bIsLastCol = false;
                //insert in data table and list
                if (idxCol == _Page.aryCols.Count)
                {
                    _Page.aryCols.Add(_SchColumnUndo);
                    idxCol = _Page.aryCols.Count - 1;
                    bIsLastCol = true;
                }
                else
                {
                    _Page.aryCols.Insert(_idxCol, _SchColumnUndo);
                }
                // The new DataColumn takes a name based on the new count, and SetOrdinal then
                // moves it to the removed column's position.
                string sDataColName  = "Column"+_Page.aryCols.Count.ToString();
                _Page.gridData.Columns.Add(sDataColName).SetOrdinal(idxCol);
                _Page.gridData.Columns[idxCol].Caption = _SchColumnUndo.ColTitle;
                // Row 0 of gridData carries the units, so the column's units go there and the
                // saved values start at row 1.
                _Page.gridData.Rows[0][idxCol] = _SchColumnUndo.ColUnits;

                for (int r = 1; r < _Page.gridData.Rows.Count; r++)
                {
                    _Page.gridData.Rows[r][idxCol] = _ColValues[r];
                }
               
                Editor.CreateColumn(ref _GridView, ref _Page, idxCol);
                // Called after the new column has been inserted, so names that depend on column
                // order are rebuilt for every column.
                Editor.AdjustEditorColumnNamesAfterOrderChange(ref _Page);

                _GridView.Columns[idxCol].Width = _SchColumnUndo.iColWidth;
                // Shifts stored widths one place to the right, from the last column down to idxCol
                // + 2. With idxCol 2 and 6 columns, column 5 takes column 4's width and column 4
                // takes column 3's. Column 3 keeps its own width.
                for (int c = _GridView.Columns.Count - 1; c > idxCol + 1; c--)
                {
                    _GridView.Columns[c].Width = _GridView.Columns[c - 1].Width;
                }
                // The last argument is 0 when the column was appended and 1 when it was inserted
                // before an existing column.
                if (bIsLastCol)
                {
                    _Page.UpdatePageDefLines(_ColDefItems, idxCol, 0);
                }
                else
                {
                    _Page.UpdatePageDefLines(_ColDefItems, idxCol, 1);
                }

            }
            else
            {
                _Page.DeleteColumn(_idxCol);
                // The grid column is removed separately from the page data, then FieldName values
                // are renumbered as Column1, Column2 and so on, so they follow position again.
                _GridView.Columns.RemoveAt(_idxCol);
                for (int i = 0; i < _GridView.Columns.Count; i++)
                {
                    _GridView.Columns[i].FieldName = "Column" + (i +1).ToString();
                }
            }
            return true;
        }

        public int PageTabIndex
        {
            get { return _PageTabIdx; }
        }
        public GridView GridView
        {
            get { return _GridView; }
        }
    }
    /// <summary>
    /// Reverts an added list row by removing it and re-adds a copy on redo.
    /// </summary>
    class ScheduleEditorUndoListAdd : IUndoItem
    {
        private DataTable _DataTable;
        private DataRow _Row;
        /// <summary>
        /// Created during undo and used by redo, so redo must follow an undo.
        /// </summary>
        private DataRow _RowRedo;
        /// <summary>
        /// Insert position for redo; -1 means the row is appended at the end.
        /// </summary>
        private int _idxRowBefore;
        private int _PageTabIdx;
        private object _ObjCol;
        
        public ScheduleEditorUndoListAdd(DataTable DataTable, DataRow Row, object objCol,  int idxRow, int PageTabIdx)
        {
            _DataTable = DataTable;
            _Row = Row;
           _idxRowBefore = idxRow;
            _PageTabIdx = PageTabIdx;
            _ObjCol = objCol;
        }

        public bool UndoRedo(bool Undo)
        {
            if (Undo)
            {
                // The values are copied into a new row before the original is removed, so redo can
                // restore them.
                _RowRedo = _DataTable.NewRow();
                _RowRedo.ItemArray = _Row.ItemArray.Clone() as object[];

                _DataTable.Rows.Remove(_Row);
            }
            else
            {
                if (_idxRowBefore == -1)
                {
                    _DataTable.Rows.Add(_RowRedo);
                }
                else
                {
                    _DataTable.Rows.InsertAt(_RowRedo, _idxRowBefore);
                }
                // The reinserted copy becomes the row that the next undo removes.
                _Row = _RowRedo;
            }
            return true;
        }

        public int PageTabIndex
        {
            get { return _PageTabIdx; }
        }
        public Object ColItem
        {
            get { return _ObjCol; }
        }
        public int InsertBeforeRow
        {
            get { return _idxRowBefore; }
        }

    }
    /// <summary>
    /// Reverts a removal of several list rows by reinserting them at their recorded indexes, and
    /// removes them again on redo.
    /// </summary>
    class ScheduleEditorUndoListRemove : IUndoItem
    {
        private DataTable _DataTable;
        private DataRow[] _Rows;
        private DataRow[] _RowsUndo;
        private int[] _idxRows;
        private int _PageTabIdx;
        private object[] _ObjCols;
        
        public ScheduleEditorUndoListRemove(DataTable DataTable, DataRow[] Rows, object[] objCols, int[]idxRows, int PageTabIdx)
        {
            _DataTable = DataTable;
            // The rows passed in are already removed and are the ones reinserted on the first
            // undo.
            _RowsUndo = Rows;
            _idxRows = idxRows;
            _PageTabIdx = PageTabIdx;
            _ObjCols = objCols;
        }

        public bool UndoRedo(bool Undo)
        {
            if (Undo)
            {
                _Rows = new DataRow[_RowsUndo.Length];
                // Rows are inserted one by one in array order, so each index must be valid once
                // the earlier rows are back. For example, rows removed from indexes 1 and 3 return
                // to 1 and 3 when listed in ascending order.
                for (int i=0; i<_RowsUndo.Length; i++)
                {
                    _DataTable.Rows.InsertAt(_RowsUndo[i], _idxRows[i]);
                    _Rows[i] = _RowsUndo[i];
                }
            }
            else
            {
                for (int i = 0; i < _RowsUndo.Length; i++)
                {
                    // Each row is copied into a new row before the one in the table is removed,
                    // and undo then reinserts these copies.
                    _RowsUndo[i] = _DataTable.NewRow();
                    _RowsUndo[i].ItemArray = _Rows[i].ItemArray.Clone() as object[];

                    _DataTable.Rows.Remove(_Rows[i]);
                }
            }
            return true;
        }

        public int PageTabIndex
        {
            get { return _PageTabIdx; }
        }
        public Object[] ColItems
        {
            get { return _ObjCols; }
        }
        public int[] IdxRows
        {
            get { return _idxRows; }
        }
    }

    /// <summary>
    /// Records a row moved by an offset. Undo and redo run the same swap, because swapping two
    /// rows' values twice restores them.
    /// </summary>
    class ScheduleEditorUndoListRowMove : IUndoItem
    {
        private DataTable _DataTable;
        private int _IdxRow;
        private int _MoveOffset;
        private int _PageTabIdx;
        
        public ScheduleEditorUndoListRowMove(DataTable DataTable,  int iRow, int offset, int PageTabIdx)
        {
            _DataTable = DataTable;
            _IdxRow = iRow;
            _MoveOffset = offset;
            _PageTabIdx = PageTabIdx;
        }

        public bool UndoRedo(bool Undo)
        {
            // The DataRow objects stay where they are; only their values are exchanged. With
            // _IdxRow 3 and offset -1, rows 3 and 2 trade contents.
            DataRow RowMoved = _DataTable.Rows[_IdxRow];
            DataRow BestSwappedRow = _DataTable.Rows[_IdxRow + _MoveOffset];
            
            // Holds the moved row's values before the assignment below overwrites them.
            object[] newArray = RowMoved.ItemArray;
            RowMoved.ItemArray = BestSwappedRow.ItemArray;
            BestSwappedRow.ItemArray = newArray;
            return true;
        }

        public int PageTabIndex
        {
            get { return _PageTabIdx; }
        }

        public int MoveRowOffset
        {
            get { return _MoveOffset; }
        }
        public int MovedRowIdx
        {
            get { return _IdxRow; }
        }
    }
    /// <summary>
    /// Records a replaced entry in the page's aryCols at one index and swaps the old or new
    /// ScheduleColumn object back into that slot.
    /// </summary>
    class ScheduleEditorUndoListRowEdit : IUndoItem
    {
        private int _idxRow;
        private ScheduleColumn _ColumnOld;
        private ScheduleColumn _ColumnNew;
        private SchedulePage _Page;
        private int _PageTabIdx;

        public ScheduleEditorUndoListRowEdit(SchedulePage page, int idxRow, ScheduleColumn colOld, ScheduleColumn colNew, int PageTabIdx)
        {
            _Page = page;
            _ColumnOld = colOld;
            _ColumnNew = colNew;
            _idxRow = idxRow;
            _PageTabIdx = PageTabIdx;
        }

        public bool UndoRedo(bool Undo)
        {
            if (Undo)
            {
                _Page.aryCols[_idxRow] = _ColumnOld;
            }
            else
            {
                _Page.aryCols[_idxRow] = _ColumnNew;
            }
            return true;
        }

        public int PageTabIndex
        {
            get { return _PageTabIdx; }
        }

        public int RowIndex
        {
            get { return _idxRow; }
        }
    }
    /// <summary>
    /// Undoes and redoes a paste into the data table. Each entry of the old and new value arrays is
    /// one row of tab-separated cells.
    /// </summary>
    class ScheduleEditorUndoPaste : IUndoItem
    {
        private DataTable _DataTable;
        private int _IdxRowPasted;
        private int _PageTabIdx;
        private string[] _OldValues;
        private string[] _NewValues;
        private int _iColStart;
        /// <summary>
        /// When true, each target row is one further down. For example, with _IdxRowPasted 4 and r
        /// 0, the cells go to row 5.
        /// </summary>
        private bool _NoUnitsRow;
        private Schedule _SchData;

        public ScheduleEditorUndoPaste(Schedule SchData, DataTable DataTable, int iRow, string[] OldValues, string[] NewValues, int PageTabIdx,int iColStart, bool bNoUnitsRow)
        {
            _SchData = SchData;
            _DataTable = DataTable;
            _IdxRowPasted = iRow;
            _PageTabIdx = PageTabIdx;
            _OldValues = OldValues;
            _NewValues = NewValues;
            _iColStart = iColStart;
            _NoUnitsRow = bNoUnitsRow;
        }

        public bool UndoRedo(bool Undo)
        {
            DataRow thisRow;
            if (Undo)
            {
                for (int r = 0; r < _OldValues.Length; r++)
                {
                    // Cells of row r are written from column _iColStart onward, one column per
                    // tab-separated value.
                    string[] aryOldVals = _OldValues[r].ToString().Split(new char[] { '\t' });
                    for (int c = 0; c < aryOldVals.Length; c++)
                    {
                        if (_NoUnitsRow)
                        {
                            thisRow = _DataTable.Rows[_IdxRowPasted + r+1];
                        }
                        else
                        {
                            thisRow = _DataTable.Rows[_IdxRowPasted + r];
                        }
                        if (thisRow != null)
                        {
                            thisRow.SetField<string>(_iColStart + c, aryOldVals[c]);
                        }
                    }
                }
            }
            else
            {
                for (int r = 0; r < _NewValues.Length; r++)
                {
                    // Same write as the undo branch but using the pasted values; the variable name
                    // is shared with the undo branch.
                    string[] aryOldVals = _NewValues[r].ToString().Split(new char[] { '\t' });
                    for (int c = 0; c < aryOldVals.Length; c++)
                    {
                        if (_NoUnitsRow)
                        {
                            thisRow = _DataTable.Rows[_IdxRowPasted + r + 1];
                        }
                        else
                        {
                            thisRow = _DataTable.Rows[_IdxRowPasted + r];
                        }
                        if (thisRow != null)
                        {
                            thisRow.SetField<string>(_iColStart + c, aryOldVals[c]);
                        }
                    }
                }
            }
            return true;
        }

        public int PageTabIndex
        {
            get { return _PageTabIdx; }
        }
        public bool NoUnitsRow
        {
            get { return _NoUnitsRow; }
        }
        /// <summary>
        /// Fetched from the editor on each read, so it reflects the tab's current grid.
        /// </summary>
        public GridView GridView
        {
            get { return (_SchData.ScheduleEditor as ScheduleEditor).GetPageGridView(_PageTabIdx); }
        }

    }

    /// <summary>
    /// Records an added page. Undo deletes the page by name and redo adds back the clone taken at
    /// construction.
    /// </summary>
    class ScheduleEditorUndoAddPage : IUndoItem
    {
        SchedulePage _Page;
        private Schedule _SchData;

        public ScheduleEditorUndoAddPage(Schedule SchData, SchedulePage Page)
        {
            _SchData = SchData;
            // A clone is stored, so later edits to the live page do not change what redo adds
            // back.
            _Page = Page.Clone();
        }

        public bool UndoRedo(bool Undo)
        {
            ScheduleEditor Editor = _SchData.ScheduleEditor as ScheduleEditor;
            if (Undo)
            {
                Editor.DeletePage(_Page.PageName);
            }
            else
            {
                Editor.AddPage(_Page);
            }
            return true;
        }

    }
    /// <summary>
    /// The inverse of the add-page item: undo adds back the cloned page and redo deletes it again
    /// by name.
    /// </summary>
    class ScheduleEditorUndoDeletePage : IUndoItem
    {
        SchedulePage _Page;
        private Schedule _SchData;

        public ScheduleEditorUndoDeletePage(Schedule SchData, SchedulePage Page)
        {
            _SchData = SchData;
            _Page = Page.Clone();
        }

        public bool UndoRedo(bool Undo)
        {
            ScheduleEditor Editor = _SchData.ScheduleEditor as ScheduleEditor;
            if (Undo)
            {
                Editor.AddPage(_Page);
            }
            else
            {
                Editor.DeletePage(_Page.PageName);
            }
            return true;
        }
    }

    /// <summary>
    /// Records a page rename. The new name is read from the page when this item is constructed, so
    /// it must be built after the rename has taken effect.
    /// </summary>
    class ScheduleEditorUndoRenamePage : IUndoItem
    {
        Schedule _SchData;
        SchedulePage _Page;
        string _PageNameOrg;
        string _PageNameNew;
        public ScheduleEditorUndoRenamePage(Schedule SchData, SchedulePage Page, string PageNameOrg)
        {
            _SchData = SchData;
            _Page = Page;
            _PageNameOrg = PageNameOrg;
            _PageNameNew = Page.PageName;
        }

        public bool UndoRedo(bool Undo)
        {
            ScheduleEditor Editor = _SchData.ScheduleEditor as ScheduleEditor;
            if (Undo)
            {
                // Both branches rename the same page object through the editor, switching between
                // the original name and the new one.
                Editor.RenamePage(_Page, _PageNameOrg);
            }
            else
            {
                Editor.RenamePage(_Page, _PageNameNew);
            }
            return true;
        }
    }
}
