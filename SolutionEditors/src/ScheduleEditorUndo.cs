/*
 * Records undoable edits made in a schedule editor's pages. Each record is an IUndoItem whose
 * UndoRedo(bool) puts back the old state when passed true and reapplies the new state when passed
 * false. The records handle four kinds of edit: cell edits that write strings into a DataRow, row
 * adds and removes on a page DataTable, column edits that swap ScheduleColumn objects, and column
 * drops, moves and adds that update both the SchedulePage and its GridView. Most records keep a
 * page tab index and fetch the live GridView from the schedule's ScheduleEditor on each call.
 * Several records fill fields on undo that redo then reads, or update their own indices after each
 * call, so undo and redo must alternate, starting with undo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using SolutionEditors;
using SolutionData;
using Console.Shared;

/*
 *  Classes handling undo and redo actions in a schedule editor
 *  
 *  */ 
namespace SolutionEditors
{
    /*
     *  ScheduleEditorUndoPropertyChange 
     *  
     *  Record of change of row contents of matrix grid data
     *  
     *  */ 
    class ScheduleEditorUndoPropertyChange : IUndoItem
    {
        /// <summary>
        /// Target of the edit; UndoRedo writes values only when this is a DataRow, and otherwise it
        /// still refreshes the grid.
        /// </summary>
        object _Object;
        /// <summary>
        /// Column name to write; when _UndoType is above zero it is a tab-separated list of names
        /// that pairs by position with the tab-separated values in _OldValue and _NewValue.
        /// </summary>
        string _PropertyName;
        object _OldValue;
        object _NewValue;
        /// <summary>
        /// Tab index of the page, used in each UndoRedo call to fetch that page's GridView from the
        /// editor.
        /// </summary>
        int _PageTabIdx;
        /// <summary>
        /// Filled on each UndoRedo call and returned by the GridView property, so it is null until
        /// the first call.
        /// </summary>
        GridView _GridView;
        int _UndoType; // 0 = only one property, 1 = multiple values with tab delimiter
        SolutionData.Schedule _SchData;
        /// <summary>
        /// Built-in step condition captured at construction when the second old value names an EOS
        /// condition of this schedule; undo adds it back to aryBuiltinStepConds.
        /// </summary>
        SchStepCondition _BuiltinStepCondOld;

        /// <summary>
        /// Stores the record. For multi-value records it also looks up the built-in step condition
        /// named by the second old value, so it must run before that condition is taken out of the
        /// schedule's list.
        /// </summary>
        public ScheduleEditorUndoPropertyChange(SolutionData.Schedule SchData, object Object, string PropertyName, object OldValue, object NewValue, int PageTabIdx, int UndoType = 0)
        {
            _Object = Object;
            _PropertyName = PropertyName;
            _OldValue = OldValue;
            _NewValue = NewValue;
            _PageTabIdx = PageTabIdx;
            _SchData = SchData;
            _UndoType = UndoType;

            if (_UndoType == 1)
            {
                // Example: with schedule name "Sch1", an old value "x\tSch1_EOS2" splits into
                // ary[1] = "Sch1_EOS2", which starts with "Sch1_EOS", so IndexOf returns 0 and the
                // lookup runs.
                string[] ary = _OldValue.ToString().Split(new char[] { '\t' });
                if (ary.Length > 1 && ary[1].IndexOf(_SchData.Name + "_EOS") == 0) // Only EOS can be in the second position
                {
                    // Linear search by name: the first match is stored and the return ends the
                    // constructor. With no match the field stays null and undo adds nothing.
                    for (int i = 0; i < _SchData.aryBuiltinStepConds.Count; i++)
                    {
                        if (_SchData.aryBuiltinStepConds[i].Name == ary[1])
                        {
                            _BuiltinStepCondOld = _SchData.aryBuiltinStepConds[i];
                            return;
                        }
                    }
                }
            }
        }

        /*
         *  Method handling undo or redo
         *  
         *  */ 
        public bool UndoRedo(bool Undo)
        {
            // The editor and grid view are resolved on every call, so the record always refreshes
            // the view that currently shows its page.
            ScheduleEditor e = _SchData.ScheduleEditor as ScheduleEditor;
            _GridView = e.GetPageGridView(_PageTabIdx);

            // A target that is not a DataRow gives null here, and every SetField below is then
            // skipped.
            DataRow row = _Object as DataRow;

            if (Undo)
            {
                if (_UndoType > 0)
                {
                    if (_OldValue != null)
                    {
                        // Values and names are split on tab and paired by position. The loop runs
                        // once per value, so the name list needs at least as many entries as the
                        // value list.
                        string[] oldvalues = _OldValue.ToString().Split(new char[] { '\t' });
                        string[] propn = _PropertyName.Split(new char[] { '\t' });
                        for (int i = 0; i < oldvalues.Length; i++)
                        {
                            if (row != null)
                            {
                                row.SetField(propn[i], oldvalues[i]);
                            }
                        }

                        // After the values are restored, a second value that names an EOS
                        // condition of this schedule which IsBuiltInEOS rejects causes the
                        // condition captured in the constructor to be appended to the schedule's
                        // list again.
                        if (_UndoType == 1 && oldvalues.Length > 1 && oldvalues[1].IndexOf(_SchData.Name + "_EOS") == 0 && !_SchData.IsBuiltInEOS(oldvalues[1]))
                        {
                            if (_BuiltinStepCondOld != null)
                            {
                                _SchData.aryBuiltinStepConds.Add(_BuiltinStepCondOld);
                            }
                        }
                    }
                }
                else
                {
                    // Single-property undo writes the ToString form of the old value, so the field
                    // always receives text whatever type the value had.
                    if (row != null)
                    {
                        row.SetField(_PropertyName, _OldValue.ToString());
                    }
                }
            }
            else
            {
                if (_UndoType > 0)
                {
                    // Redo writes the new values by the same positional pairing as undo; this path
                    // does not touch the schedule's step condition list.
                    string[] newvalues = _NewValue.ToString().Split(new char[] { '\t' });
                    string[] propn = _PropertyName.Split(new char[] { '\t' });
                    for (int i = 0; i < newvalues.Length; i++)
                    {
                        if (row != null)
                        {
                            row.SetField(propn[i], newvalues[i]);
                        }
                    }
                }
                else
                {
                    if (row != null)
                    {
                        row.SetField(_PropertyName, _NewValue.ToString());
                    }
                }
            }

            /*
             *  Reset grid to display correct data
             *  
             *  */ 
            _GridView.RefreshData();          
        
            // Always reports success; the grid refresh above runs on every path.
            return true;
        }

        public object Object
        {
            get
            {
                return _Object;
            }
        }

        public string PropertyName
        {
            get
            {
                return _PropertyName;
            }
        }

        public int PageTabIndex
        {
            get
            {
                return _PageTabIdx;
            }
        }

        public GridView GridView
        {
            get
            {
                return _GridView;
            }
        }
    }

    /*
     *  ScheduleEditorUndoMatrixAdd
     *  
     *  Handles undo and redo in matrix pages after rows are added
     *  
     *  */ 
    class ScheduleEditorUndoMatrixAdd : IUndoItem
    {
        /// <summary>
        /// Page table that the rows were added to; undo removes rows from it and redo puts them
        /// back.
        /// </summary>
        DataTable _DataTable;
        /// <summary>
        /// Rows that were added. Undo reads only its length, and redo replaces its entries with the
        /// re-added row objects.
        /// </summary>
        DataRow[] _Rows;
        /// <summary>
        /// Detached copies made by undo and re-added by redo, so redo needs a preceding undo to
        /// fill this array.
        /// </summary>
        DataRow[] _RowsRedo;
        /// <summary>
        /// -1 means the rows were appended at the end; otherwise this is the index where the added
        /// rows start, before the battery-page offset.
        /// </summary>
        int _idxRowBefore;
        int _PageTabIdx;
        SolutionData.Schedule _SchData;
        /// <summary>
        /// Table positions of the added rows at construction time, exposed through RowIdx.
        /// </summary>
        int[] _RowIdx;
        bool _IsUndo;
        /// <summary>
        /// When set, every row index used by undo and redo is shifted up by one.
        /// </summary>
        bool _IsBattTestPage;

        public ScheduleEditorUndoMatrixAdd(SolutionData.Schedule SchData, DataTable DataTable, DataRow[] Rows, int idxRow, int PageTabIdx, bool bBattTestPage)
        {
            _DataTable = DataTable;
            _Rows = Rows;
            _idxRowBefore = idxRow;
            _PageTabIdx = PageTabIdx;
            _SchData = SchData;
            _IsBattTestPage = bBattTestPage;

            // IndexOf gives -1 for any row that is not in the table when the record is created.
            _RowIdx = new int[Rows.Length];
            for (int i = 0; i < Rows.Length; i++)
            {
                _RowIdx[i] = DataTable.Rows.IndexOf(Rows[i]);
            }
        }

        /*
         *  Method handling undo or redo
         *  
         *  */
        public bool UndoRedo(bool Undo)
        {
            int idx;
            if (Undo)
            {
                // Removes as many rows as were added. Each removed row's values are first copied
                // into a new detached row from NewRow, so redo can add them back after the
                // originals are gone.
                int l = _Rows.Length;
                _RowsRedo = new DataRow[l];
                for (int i = 0; i < l; i++)
                {
                    _RowsRedo[i] = _DataTable.NewRow();
                    // Appended rows are undone by removing the current last row once per
                    // iteration. For example, a 10-row table with 3 appended rows loses rows 9, 8
                    // and 7, in that order.
                    if (_idxRowBefore == -1) // Last
                    {
                        // On an empty table idx is -1, nothing is removed, and this redo copy
                        // stays a blank new row.
                        idx = _DataTable.Rows.Count - 1;
                        if (idx >= 0)
                        {
                            DataRow row = _DataTable.Rows[idx];
                            // Cloning the ItemArray gives the copy its own value array before the
                            // source row leaves the table.
                            _RowsRedo[i].ItemArray = row.ItemArray.Clone() as object[];
                            _DataTable.Rows.Remove(row);
                        }
                    }
                    else
                    {
                        // Inserted rows are removed at one fixed index, because each removal
                        // shifts the later rows up into it. For example, idxRowBefore 4 on a
                        // battery page gives idx 5, and three removals take the rows found at 5
                        // each time.
                        idx = _idxRowBefore;
                        if (_IsBattTestPage)
                        {
                            idx++;
                        }

                        // Past the end of the table nothing is removed, and the redo copy stays
                        // blank.
                        if (idx < _DataTable.Rows.Count)
                        {
                            DataRow row = _DataTable.Rows[idx];
                            _RowsRedo[i].ItemArray = row.ItemArray.Clone() as object[];
                            _DataTable.Rows.Remove(row);
                        }
                    }
                }
                // Tells the caller, through IsUndo, which direction ran last.
                _IsUndo = true;
            }
            else
            {
                // Re-adds the copies that the last undo saved.
                int l = _RowsRedo.Length;
                for (int i = 0; i < l; i++)
                {
                    if (-1 == _idxRowBefore) // Last
                    {
                        _DataTable.Rows.Add(_RowsRedo[i]);
                    }
                    else
                    {
                        // Redo inserts at _idxRowBefore with the same battery-page offset as undo,
                        // and every row goes in at that same index.
                        idx = _idxRowBefore;
                        if (_IsBattTestPage)
                        {
                            idx++;
                        }
                        // DataRowCollection.InsertAt appends the row when the index is greater
                        // than the row count.
                        _DataTable.Rows.InsertAt(_RowsRedo[i], idx);
                    }
                    // From now on _Rows refers to the re-added row objects.
                    _Rows[i] = _RowsRedo[i];
                }

                _IsUndo = false;
            }

            return true;
        }

        public int PageTabIndex
        {
            get
            {
                return _PageTabIdx;
            }
        }

        /// <summary>
        /// Resolved on each access rather than cached, so it reflects the editor's current view for
        /// the page.
        /// </summary>
        public GridView GridView
        {
            get
            {
                ScheduleEditor e = _SchData.ScheduleEditor as ScheduleEditor;
                return e.GetPageGridView(_PageTabIdx);
            }
        }

        public int[] RowIdx
        {
            get
            {
                return _RowIdx;
            }
        }

        public bool IsUndo
        {
            get
            {
                return _IsUndo;
            }
        }
    }

    /*
     *  ScheduleEditorUndoMatrixColumnEdit
     *  
     *  Handles undo and redo of edition of a column in matrix pages
     *  
     *  */
    class ScheduleEditorUndoMatrixColumnEdit : IUndoItem
    {
        /// <summary>
        /// Position in the page's aryCols of the column that was edited.
        /// </summary>
        int _idxCol;
        ScheduleColumn _ColumnOld;
        ScheduleColumn _ColumnNew;
        SchedulePage _Page;
        int _PageTabIdx;
        SolutionData.Schedule _SchData;

        /// <summary>
        /// Keeps references to the old and new column objects as passed; UndoRedo puts these exact
        /// objects back into the page.
        /// </summary>
        public ScheduleEditorUndoMatrixColumnEdit(SolutionData.Schedule SchData, SchedulePage page, int idxCol, ScheduleColumn colOld, ScheduleColumn colNew, int PageTabIdx)
        {
            _Page = page;
            _ColumnOld = colOld;
            _ColumnNew = colNew;
            _idxCol = idxCol;
            _PageTabIdx = PageTabIdx;
            _SchData = SchData;
        }

        /*
         *  Method handling undo or redo
         *  
         *  */
        public bool UndoRedo(bool Undo)
        {
            // Only the entry in the page's column list is replaced; the grid and gridData are not
            // touched here.
            if (Undo)
            {
                _Page.aryCols[_idxCol] = _ColumnOld;
            }
            else
            {
                _Page.aryCols[_idxCol] = _ColumnNew;
            }

            return true;
        }

        public int PageTabIndex
        {
            get
            {
                return _PageTabIdx;
            }
        }

        public int ColIndex
        {
            get
            {
                return _idxCol;
            }
        }

        public GridView GridView
        {
            get
            {
                ScheduleEditor e = _SchData.ScheduleEditor as ScheduleEditor;
                return e.GetPageGridView(_PageTabIdx);
            }
        }
    }

    /*
     *  ScheduleEditorUndoDropColumn
     *  
     *  Handles undo and redo of edition of grid after drag and drop operation for a column is performed
     *  
     *  */
    class ScheduleEditorUndoDropColumn: IUndoItem
    {
        /// <summary>
        /// Absolute indices of the dragged column before and after the drop, plus its visible
        /// indices before and after.
        /// </summary>
        int _idxAbsFrom;
        int _idxAbsTo;
        int _idxVisibleFrom;
        int _idxVisibleTo;
        SchedulePage _Page;
        GridView _GridView;
        ScheduleEditor _Editor;
        SolutionData.Schedule _SchData;

        /// <summary>
        /// Stores no tab index; UndoRedo takes it from _Page.TabIndex.
        /// </summary>
        public ScheduleEditorUndoDropColumn(SolutionData.Schedule schdata, SchedulePage page, int idxAbsFrom, int idxAbsTo, int idxVisibleFrom, int idxVisibleTo)
        {
            _SchData = schdata;
            _Page = page;
            _idxAbsFrom = idxAbsFrom;
            _idxAbsTo = idxAbsTo;
            _idxVisibleFrom = idxVisibleFrom;
            _idxVisibleTo = idxVisibleTo;
        }

        public bool UndoRedo(bool Undo)
        {
            // Editor and view are resolved on each call, so the drop replays on the view that
            // currently shows the page.
            _Editor = _SchData.ScheduleEditor as ScheduleEditor;
            _GridView = _Editor.GetPageGridView(_Page.TabIndex);

            if (Undo)
            {
                UndoDrop();
            }
            else
            {
                RedoDrop();
            }

            // In both directions the editor then renames the page's columns to match their new
            // order.
            _Editor.AdjustEditorColumnNamesAfterOrderChange(ref _Page, _GridView);

            return true;
        }

        /// <summary>
        /// Moves the column at the drop target back. After a rightward drag it gets the old visible
        /// index and is dropped left; after a leftward drag it gets the old visible index plus one
        /// and is dropped right. EOS columns use the EOS drop methods. For example, a drag from
        /// absolute 2 to 5 with old visible index 2 sets column 5's VisibleIndex to 2 and calls
        /// DropColumnLeft.
        /// </summary>
        private void UndoDrop()
        {
            if (_idxAbsTo > _idxAbsFrom)
            {
                _GridView.Columns[_idxAbsTo].VisibleIndex = _idxVisibleFrom;
                if (_Page.aryCols[_idxAbsTo].Type == ScheduleColType.EOS)
                {
                    _Editor.DropEOSColumnLeft(_GridView.Columns[_idxAbsTo], _GridView);
                }
                else
                {
                    _Editor.DropColumnLeft(_GridView.Columns[_idxAbsTo], _GridView);
                }
            }
            else
            {
                _GridView.Columns[_idxAbsTo].VisibleIndex = _idxVisibleFrom + 1;
                if (_Page.aryCols[_idxAbsTo].Type == ScheduleColType.EOS)
                {
                    _Editor.DropEOSColumnRight(_GridView.Columns[_idxAbsTo], _GridView);
                }
                else
                {
                    _Editor.DropColumnRight(_GridView.Columns[_idxAbsTo], _GridView);
                }
            }
        }

        /// <summary>
        /// Mirror of UndoDrop acting on the column at the source index. It uses the target visible
        /// index, plus one for a rightward drag. Neither method changes the stored indices, unlike
        /// the move record.
        /// </summary>
        private void RedoDrop()
        {
            if (_idxAbsTo > _idxAbsFrom)
            {
                _GridView.Columns[_idxAbsFrom].VisibleIndex = _idxVisibleTo + 1;
                if (_Page.aryCols[_idxAbsFrom].Type == ScheduleColType.EOS)
                {
                    _Editor.DropEOSColumnRight(_GridView.Columns[_idxAbsFrom], _GridView);
                }
                else
                {
                    _Editor.DropColumnRight(_GridView.Columns[_idxAbsFrom], _GridView);
                }
            }
            else
            {
                _GridView.Columns[_idxAbsFrom].VisibleIndex = _idxVisibleTo;
                if (_Page.aryCols[_idxAbsFrom].Type == ScheduleColType.EOS)
                {
                    _Editor.DropEOSColumnLeft(_GridView.Columns[_idxAbsFrom], _GridView);
                }
                else
                {
                    _Editor.DropColumnLeft(_GridView.Columns[_idxAbsFrom], _GridView);
                }
            }
        }
    }

    /*
     *  ScheduleEditorUndoMoveColumn
     *  
     *  Handles undo and redo of editor after moving a column
     *  
     *  */
    class ScheduleEditorUndoMoveColumn: IUndoItem
    {
        /// <summary>
        /// Absolute source and target indices and the visible source index. All three are rewritten
        /// after every undo or redo so that the next call starts from the column's current place.
        /// </summary>
        int _idxAbsFrom;
        int _idxVisibleFrom;
        int _idxAbsTo;
        SchedulePage _Page;
        GridView _GridView;
        ScheduleEditor _Editor;
        int _PageTabIdx;
        SolutionData.Schedule _SchData;

        public ScheduleEditorUndoMoveColumn(SolutionData.Schedule SchData, SchedulePage page, int idxAbsFrom, int idxVisibleFrom, int idxAbsTo, int PageTabIdx)
        {
            _SchData = SchData;
            _Page = page;
            _idxAbsFrom = idxAbsFrom;
            _idxVisibleFrom = idxVisibleFrom;
            _idxAbsTo = idxAbsTo;
            _PageTabIdx = PageTabIdx;
        }

        /// <summary>
        /// Sets both indices in one call. Each branch below uses it to store where the moved
        /// column, or its EOS block, now sits, for the next undo or redo.
        /// </summary>
        private void SetColumnFromToAbsIndexForRedoUndo(ref int from, ref int to, int valFrom, int valTo)
        {
            from = valFrom;
            to = valTo;
        }

        public bool UndoRedo(bool Undo)
        {
            _Editor = _SchData.ScheduleEditor as ScheduleEditor;
            _GridView = _Editor.GetPageGridView(_PageTabIdx);

            if (Undo)
            {
                UndoMove();
            }
            else
            {
                RedoMove();
            }

            // Column names are adjusted without a view, and then the view's frozen columns are
            // adjusted, after either direction.
            _Editor.AdjustEditorColumnNamesAfterOrderChange(ref _Page, null);
            _Editor.AdjustFrozenColumnsAfterOrderChange(_GridView);

            return true;
        }

        /// <summary>
        /// Reverses a move. It branches on the direction and on whether the source or target column
        /// is an EOS column. An EOS column spans GetEOSNumberOfColumns consecutive columns, which
        /// are moved as a block, and the grid AbsoluteIndex values are adjusted in step with the
        /// page.
        /// </summary>
        private void UndoMove()
        {
            if (_idxAbsTo > _idxAbsFrom)
            {
                // The column at the target goes back to the old visible position before the page
                // columns are moved.
                _GridView.Columns[_idxAbsTo].VisibleIndex = _idxVisibleFrom;

                if (_Page.aryCols[_idxAbsTo].Type == ScheduleColType.EOS)
                {
                    int num = _Page.GetEOSNumberOfColumns(_idxAbsTo);
                    if (_Page.aryCols[_idxAbsFrom].Type == ScheduleColType.EOS)
                    {
                        // Both columns are EOS: each of the num columns moves by the same offset,
                        // highest first. For example, num 3, from 2 and to 5 give moves 4→7, 3→6
                        // and 2→5, each grid column is shifted by 3, and from/to become 5/2.
                        for (int i = num - 1; i >= 0; i--)
                        {
                            _Page.MoveColumn(_idxAbsFrom + i, _idxAbsTo + i);
                            _GridView.Columns[_idxAbsFrom + i].AbsoluteIndex += num;
                        }
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsTo, _idxAbsFrom);
                    }
                    else
                    {
                        // Only the target is EOS: num columns each step one place right, lowest
                        // first. For example, from 2 and num 3 give 2→3, 3→4 and 4→5; then from
                        // becomes from + num (5) and to becomes the old from (2).
                        for (int i = 0; i < num; i++)
                        {
                            _Page.MoveColumn(_idxAbsFrom + i, _idxAbsFrom + i + 1);
                            _GridView.Columns[_idxAbsFrom + i].AbsoluteIndex += 1;
                        }
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsFrom + num, _idxAbsFrom);
                    }
                }
                else
                {
                    if (_Page.aryCols[_idxAbsFrom].Type == ScheduleColType.EOS)
                    {
                        // Only the source is EOS: its block shifts one place right, highest first.
                        // For example, from 2 and num 3 give 4→5, 3→4 and 2→3; then from becomes 3
                        // and to becomes 2.
                        int num = _Page.GetEOSNumberOfColumns(_idxAbsFrom);
                        for (int i = num - 1; i >= 0; i--)
                        {
                            _Page.MoveColumn(_idxAbsFrom + i, _idxAbsFrom + i + 1);
                            _GridView.Columns[_idxAbsFrom + i].AbsoluteIndex += 1;
                        }
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsFrom + 1, _idxAbsFrom);
                    }
                    else
                    {
                        // Neither column is EOS: one MoveColumn call, the grid column's
                        // AbsoluteIndex rises by one, and the indices swap.
                        _Page.MoveColumn(_idxAbsFrom, _idxAbsTo);
                        _GridView.Columns[_idxAbsFrom].AbsoluteIndex += 1;
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsTo, _idxAbsFrom);
                    }
                }
                // The visible index is kept in step with the absolute indices for the next call.
                _idxVisibleFrom++;
            }
            else
            {
                // Leftward case: the column at the source gets the visible index one lower before
                // the page columns move.
                _GridView.Columns[_idxAbsFrom].VisibleIndex = _idxVisibleFrom - 1;

                if (_Page.aryCols[_idxAbsTo].Type == ScheduleColType.EOS)
                {
                    int num = _Page.GetEOSNumberOfColumns(_idxAbsTo);
                    if (_Page.aryCols[_idxAbsFrom].Type == ScheduleColType.EOS)
                    {
                        // Both columns are EOS: the block moves lowest first and each grid
                        // column's AbsoluteIndex drops by num.
                        for (int i = 0; i < num; i++)
                        {
                            _Page.MoveColumn(_idxAbsFrom + i, _idxAbsTo + i);
                            _GridView.Columns[_idxAbsFrom + i].AbsoluteIndex -= num;
                        }
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsTo, _idxAbsFrom);
                    }
                    else
                    {
                        // Only the target is EOS: the num columns starting at the target each step
                        // one place right, highest first; then from becomes the old to and to
                        // becomes the old to plus one.
                        for (int i = num - 1; i >= 0; i--)
                        {
                            _Page.MoveColumn(_idxAbsTo + i, _idxAbsTo + i + 1);
                            _GridView.Columns[_idxAbsTo + i].AbsoluteIndex += 1;
                        }
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsTo, _idxAbsTo + 1);
                    }
                }
                else
                {
                    if (_Page.aryCols[_idxAbsFrom].Type == ScheduleColType.EOS)
                    {
                        int num = _Page.GetEOSNumberOfColumns(_idxAbsFrom);

                        for (int i = 0; i < num; i++)
                        {
                            // Only the source is EOS: num columns starting at the target each step
                            // one place right, lowest first; then from becomes the old to and to
                            // becomes the old to plus num.
                            _Page.MoveColumn(_idxAbsTo + i, _idxAbsTo + i + 1);
                            _GridView.Columns[_idxAbsTo + i].AbsoluteIndex += 1;
                        }
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsTo, _idxAbsTo + num);
                    }
                    else
                    {
                        // Neither column is EOS: moves the target column to the source index and
                        // raises its AbsoluteIndex by one.
                        _Page.MoveColumn(_idxAbsTo, _idxAbsFrom);
                        _GridView.Columns[_idxAbsTo].AbsoluteIndex += 1;
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsTo, _idxAbsFrom);
                    }
                }
                // Decremented, the mirror of the increment in the rightward branch.
                _idxVisibleFrom--;
            }
        }

        /// <summary>
        /// Reapplies a move with the same branch structure as UndoMove, but it sets VisibleIndex
        /// after the page columns have moved, and it rewrites the indices the same way.
        /// </summary>
        private void RedoMove()
        {
            if (_idxAbsTo > _idxAbsFrom)
            {
                if (_Page.aryCols[_idxAbsTo].Type == ScheduleColType.EOS)
                {
                    int num = _Page.GetEOSNumberOfColumns(_idxAbsTo);
                    if (_Page.aryCols[_idxAbsFrom].Type == ScheduleColType.EOS)
                    {
                        for (int i = num - 1; i >= 0; i--)
                        {
                            _Page.MoveColumn(_idxAbsFrom + i, _idxAbsTo + i);
                            _GridView.Columns[_idxAbsFrom + i].AbsoluteIndex += num;
                        }
                        // Uses the source index from before the swap below.
                        _GridView.Columns[_idxAbsFrom].VisibleIndex = _idxVisibleFrom;
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsTo, _idxAbsFrom);
                    }
                    else
                    {
                        for (int i = 0; i < num; i++)
                        {
                            _Page.MoveColumn(_idxAbsFrom + i, _idxAbsFrom + i + 1);
                            _GridView.Columns[_idxAbsFrom + i].AbsoluteIndex += 1;
                        }
                        _GridView.Columns[_idxAbsFrom].VisibleIndex = _idxVisibleFrom;
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsFrom + num, _idxAbsFrom);
                    }
                }
                else
                {
                    if (_Page.aryCols[_idxAbsFrom].Type == ScheduleColType.EOS)
                    {
                        int num = _Page.GetEOSNumberOfColumns(_idxAbsFrom);
                        for (int i = num - 1; i >= 0; i--)
                        {
                            _Page.MoveColumn(_idxAbsFrom + i, _idxAbsFrom + i + 1);
                            _GridView.Columns[_idxAbsFrom + i].AbsoluteIndex += 1;
                        }
                        _GridView.Columns[_idxAbsFrom].VisibleIndex = _idxVisibleFrom;
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsFrom + 1, _idxAbsFrom);
                    }
                    else
                    {
                        // Neither column is EOS: moves the target column to the source index and
                        // lowers its grid AbsoluteIndex by one before the visible index is set.
                        _Page.MoveColumn(_idxAbsTo, _idxAbsFrom);
                        _GridView.Columns[_idxAbsTo].AbsoluteIndex -= 1;
                        _GridView.Columns[_idxAbsFrom].VisibleIndex = _idxVisibleFrom;
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsTo, _idxAbsFrom);
                    }
                }
                _idxVisibleFrom++;
            }
            else
            {
                if (_Page.aryCols[_idxAbsTo].Type == ScheduleColType.EOS)
                {
                    int num = _Page.GetEOSNumberOfColumns(_idxAbsTo);
                    if (_Page.aryCols[_idxAbsFrom].Type == ScheduleColType.EOS)
                    {
                        for (int i = num - 1; i >= 0; i--)
                        {
                            // Both columns are EOS: the block moves from the target back to the
                            // source offsets, highest first, and each grid AbsoluteIndex rises by
                            // num.
                            _Page.MoveColumn(_idxAbsTo + i, _idxAbsFrom + i);
                            _GridView.Columns[_idxAbsTo + i].AbsoluteIndex += num;
                        }
                        _GridView.Columns[_idxAbsTo].VisibleIndex = _idxVisibleFrom - 1;
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsTo, _idxAbsFrom);
                    }
                    else
                    {
                        for (int i = num - 1; i >= 0; i--)
                        {
                            _Page.MoveColumn(_idxAbsTo + i, _idxAbsTo + i + 1);
                            _GridView.Columns[_idxAbsTo + i].AbsoluteIndex += 1;
                        }
                        // The column at the target gets the visible index one below the stored
                        // visible source.
                        _GridView.Columns[_idxAbsTo].VisibleIndex = _idxVisibleFrom - 1;
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsTo, _idxAbsTo + 1);
                    }
                }
                else
                {
                    if (_Page.aryCols[_idxAbsFrom].Type == ScheduleColType.EOS)
                    {
                        int num = _Page.GetEOSNumberOfColumns(_idxAbsFrom);

                        for (int i = 0; i < num; i++)
                        {
                            _Page.MoveColumn(_idxAbsTo + i, _idxAbsTo + i + 1);
                            _GridView.Columns[_idxAbsTo + i].AbsoluteIndex += 1;
                        }
                        _GridView.Columns[_idxAbsTo].VisibleIndex = _idxVisibleFrom - 1;
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsTo, _idxAbsTo + num);
                    }
                    else
                    {
                        // Neither column is EOS: one MoveColumn call from source to target, and
                        // the grid AbsoluteIndex drops by one.
                        _Page.MoveColumn(_idxAbsFrom, _idxAbsTo);
                        _GridView.Columns[_idxAbsFrom].AbsoluteIndex -= 1;
                        _GridView.Columns[_idxAbsTo].VisibleIndex = _idxVisibleFrom - 1;
                        SetColumnFromToAbsIndexForRedoUndo(ref _idxAbsFrom, ref _idxAbsTo, _idxAbsTo, _idxAbsFrom);
                    }
                }
                // Decremented, the mirror of the increment in the rightward branch.
                _idxVisibleFrom--;
            }
        }

        public int PageTabIndex
        {
            get
            {
                return _PageTabIdx;
            }
        }
    }

    /*
     *  ScheduleEditorUndoMatrixAddColumn
     *  
     *  Class handling redo and undo of editor after a column is added
     *  
     *  */
    class ScheduleEditorUndoMatrixAddColumn: IUndoItem
    {
        /// <summary>
        /// Copy of the added column, made by undo and inserted back by redo, so redo needs a
        /// preceding undo.
        /// </summary>
        ScheduleColumn _SchColumnRedo;
        int _idxCol;
        int _PageTabIdx;
        SchedulePage _Page;
        GridView _GridView;
        /// <summary>
        /// Definition items of the column, saved by undo and given back to UpdatePageDefLines by
        /// redo.
        /// </summary>
        string[] _ColDefItems;
        ScheduleEditor _Editor;
        /// <summary>
        /// Grid column width saved by undo and restored by redo.
        /// </summary>
        int _Width;
        SolutionData.Schedule _SchData;

        /// <summary>
        /// The view argument is not stored; each UndoRedo call fetches the view from the editor.
        /// </summary>
        public ScheduleEditorUndoMatrixAddColumn(SolutionData.Schedule SchData, GridView view, SchedulePage page, int idxCol, int PageTabIdx)
        {
            _Page = page;
            _idxCol = idxCol; // last index if _idxCol = -1
            _PageTabIdx = PageTabIdx;
            _SchData = SchData;
        }

        public bool UndoRedo(bool Undo)
        {
            _Editor = _SchData.ScheduleEditor as ScheduleEditor;
            _GridView = _Editor.GetPageGridView(_PageTabIdx);

            if (Undo)
            {
                int idxCol = _idxCol;

                if (_idxCol == -1) // Last index
                {
                    // -1 resolves to the page's last column at the time undo runs.
                    idxCol = _Page.aryCols.Count - 1;
                }

                // Cloned so that the column redo inserts is its own object, not the one
                // DeleteColumn removes.
                _SchColumnRedo = _Page.aryCols[idxCol].Clone<ScheduleColumn>();

                _ColDefItems = _Page.GetColumnDefItems(idxCol);

                _Width = _GridView.Columns[idxCol].Width;

                // The page column and the grid column are removed at the same index, so both lists
                // must share indexing.
                _Page.DeleteColumn(idxCol);
                _GridView.Columns.RemoveAt(idxCol);
                // Renames the remaining grid columns to Column1..ColumnN in order. For example,
                // after removing index 2 from five columns, the four left become Column1 to
                // Column4.
                for (int i = 0; i <_GridView.Columns.Count; i++)
                {
                    _GridView.Columns[i].FieldName = "Column" + (i + 1).ToString();
                }
            }
            else
            {
                int idxCol = _idxCol;
                 // -1 appends the saved column and resolves the index to the new last position;
                 // otherwise the column is inserted at the recorded index.
                 if (-1 == _idxCol)
                 {
                     _Page.aryCols.Add(_SchColumnRedo);
                     idxCol = _Page.aryCols.Count - 1; // New colum index
                 }
                 else
                 {
                     _Page.aryCols.Insert(_idxCol, _SchColumnRedo);
                 }

                // The new data column is named after the new column count and then moved to
                // idxCol. For example, six page columns give "Column6" placed at idxCol.
                string newcol = "Column" + _Page.aryCols.Count.ToString();
                _Page.gridData.Columns.Add(newcol).SetOrdinal(idxCol);
                _Page.gridData.Columns[idxCol].Caption = _SchColumnRedo.ColTitle;
                // Row 0 of gridData receives the column's units, and every later row receives its
                // default value.
                _Page.gridData.Rows[0][idxCol] = _SchColumnRedo.ColUnits;
                for (int i = 1; i < _Page.gridData.Rows.Count; i++)
                {
                    _Page.gridData.Rows[i][idxCol] = _SchColumnRedo.Default;
                }

                // The grid column is created from the page, and then the column names are brought
                // back in line with the new order.
                _Editor.CreateColumn(ref _GridView, ref _Page, idxCol);

                _Editor.AdjustEditorColumnNamesAfterOrderChange(ref _Page, null);

                // Restores the saved width on the recreated column. The loop then copies each
                // width from the left neighbour, from the last column down to idxCol + 2; for
                // example, six columns with idxCol 2 set column 5 from column 4 and then column 4
                // from column 3.
                _GridView.Columns[idxCol].Width = _Width;
                for (int i = _GridView.Columns.Count - 1; i > (idxCol + 1); i--)
                {
                    _GridView.Columns[i].Width = _GridView.Columns[i - 1].Width;
                }

                // Passes 0 when the column was appended and 1 when it was inserted.
                if (_idxCol == -1)
                {
                    _Page.UpdatePageDefLines(_ColDefItems, idxCol, 0);
                }
                else
                {
                    _Page.UpdatePageDefLines(_ColDefItems, idxCol, 1);
                }
            }

            return true;
        }

        public int PageTabIndex
        {
            get
            {
                return _PageTabIdx;
            }
        }

        public GridView GridView
        {
            get
            {
                return _GridView;
            }
        }
    }

    /*
     *  ScheduleEditorUndoMatrixRemove
     *  
     *  Handles undo and redo in matrix pages after a row is removed
     *  
     *  */
    class ScheduleEditorUndoMatrixRemove : IUndoItem
    {
        DataTable _DataTable;
        DataRow[] _Rows;
        /// <summary>
        /// Removed rows. Undo inserts them back, and redo replaces each one with a detached copy of
        /// its values.
        /// </summary>
        DataRow[] _RowsUndo;
        /// <summary>
        /// Positions, before the battery-page offset, where undo reinserts and redo removes, as
        /// given by the caller.
        /// </summary>
        int[] _idxRows;
        int _PageTabIdx;
        /// <summary>
        /// Positions the rows held at construction time, from IndexOf (-1 for a row not in the
        /// table), exposed through RowIdx.
        /// </summary>
        int[] _RowIdx;
        bool _IsUndo;
        bool _IsBattTestPage;
        SolutionData.Schedule _SchData;

        public ScheduleEditorUndoMatrixRemove(SolutionData.Schedule SchData, DataTable DataTable, DataRow[] Rows, int[] idxRows, int PageTabIdx, bool bBattTestPage)
        {
            _DataTable = DataTable;
            _RowsUndo = Rows;
            _idxRows = idxRows;
            _PageTabIdx = PageTabIdx;
            _SchData = SchData;
            _IsBattTestPage = bBattTestPage;

            _RowIdx = new int[Rows.Length];
            for (int i = 0; i < Rows.Length; i++)
            {
                _RowIdx[i] = DataTable.Rows.IndexOf(Rows[i]);
                _RowsUndo[i].ItemArray = Rows[i].ItemArray.Clone() as object[];
            }
        }

        /*
         *  Method handling undo or redo
         *  
         *  */
        public bool UndoRedo(bool Undo)
        {
            if (Undo)
            {
                // _Rows is rebuilt to refer to the reinserted row objects.
                _Rows = new DataRow[_RowsUndo.Length];
                for (int i = 0; i < _RowsUndo.Length; i++)
                {
                    // Reinserts in array order, one above the recorded index on a battery page.
                    // With ascending indices each row lands at its recorded place, because the
                    // lower rows are already back; for example, {3, 5} on a battery page inserts
                    // at 4 and then at 6.
                    if (_IsBattTestPage)
                    {
                        _DataTable.Rows.InsertAt(_RowsUndo[i], _idxRows[i] + 1);
                    }
                    else
                    {
                        _DataTable.Rows.InsertAt(_RowsUndo[i], _idxRows[i]);
                    }

                    _Rows[i] = _RowsUndo[i];
                    _Rows[i].ItemArray = _RowsUndo[i].ItemArray.Clone() as object[];
                }
                _IsUndo = true;
            }
            else
            {
                // Each row is removed at its recorded index in reverse array order, using the same
                // battery-page offset as undo.
                for (int i = _RowsUndo.Length - 1; i >= 0; i--)
                {
                    // The only reason that I create a new row is to preserve old values for
                    // undo or redo later
                    _RowsUndo[i] = _DataTable.NewRow();

                    // Copies the values first and then removes the row at the recorded index plus
                    // one; the copy is what a later undo reinserts.
                    if (_IsBattTestPage)
                    {
                        _RowsUndo[i].ItemArray = _DataTable.Rows[_idxRows[i] + 1].ItemArray.Clone() as object[];
                        _DataTable.Rows.RemoveAt(_idxRows[i] + 1);
                    }
                    else
                    {
                        // Same copy-then-remove step at the recorded index without the offset.
                        _RowsUndo[i].ItemArray = _DataTable.Rows[_idxRows[i]].ItemArray.Clone() as object[];
                        _DataTable.Rows.RemoveAt(_idxRows[i]);
                    }
                }
                // Tells the caller, through IsUndo, that redo ran last.
                _IsUndo = false;
            }

            return true;
        }

        public int PageTabIndex
        {
            get
            {
                return _PageTabIdx;
            }
        }

        /// <summary>
        /// Resolved on each access from the editor for this page's tab index.
        /// </summary>
        public GridView GridView
        {
            get
            {
                ScheduleEditor e = _SchData.ScheduleEditor as ScheduleEditor;
                return e.GetPageGridView(_PageTabIdx);
            }
        }

        public int[] RowIdx
        {
            get
            {
                return _RowIdx;
            }
        }

        public bool IsUndo
        {
            get
            {
                return _IsUndo;
            }
        }
    }
}
