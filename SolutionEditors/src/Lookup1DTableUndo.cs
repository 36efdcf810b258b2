/*
 * Undo items for a one-dimensional lookup table, each recording enough at construction to reverse
 * or reapply one edit: a cell value change, a column removal, a column insertion or a lookup
 * channel change. Each casts the table's LookupTableEditor to Lookup1DTableEditor once and keeps
 * it. UndoRedo(true) restores the earlier state and UndoRedo(false) reapplies the edit. The column
 * items change both the table's gridData and the editor's grid columns, renumber names when
 * columns after the index shifted, and then refresh the grid view. All four return true.
 */
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;

using Console.Shared;
using SolutionData;

namespace SolutionEditors
{
    /// <summary>
    /// Holds row and column positions in gridData plus both strings, so one item can swap the cell
    /// either way.
    /// </summary>
    class Lookup1DTableUndoCellValueChange : IUndoItem
    {
        private Lookup1DTable _LookupTable;
        private Lookup1DTableEditor _LookupEditor;
        private int _idxCol = -1;
        private int _idxRow = -1;
        private string _OldValue = "";
        private string _NewValue = "";
        public Lookup1DTableUndoCellValueChange(Lookup1DTable LookupTable, int idxCol, int idxRow, string OldValue, string NewValue)
        {
            _LookupTable = LookupTable;
            _LookupEditor = LookupTable.LookupTableEditor as Lookup1DTableEditor;
            _idxCol = idxCol;
            _idxRow = idxRow;
            _OldValue = OldValue;
            _NewValue = NewValue;
        }
        public bool UndoRedo(bool Undo)
        {
            // The column is looked up by index on every call, so it takes whatever column sits at
            // _idxCol at that moment.
            var col = _LookupTable.gridData.Columns[_idxCol];
            if (Undo)
            {
                _LookupTable.gridData.Rows[_idxRow].SetField<string>(col, _OldValue);
            }
            else
            {
                _LookupTable.gridData.Rows[_idxRow].SetField<string>(col, _NewValue);
            }
            // Without this refresh the grid view would keep showing the cell's previous value.
            _LookupEditor.GridView.RefreshData();
            return true;
        }
    }

    /// <summary>
    /// Keeps the removed column's index and its x and y strings so undo can rebuild it with the
    /// same content.
    /// </summary>
    class Lookup1DTableUndoColumnRemove : IUndoItem
    {
        private Lookup1DTable _LookupTable;
        private Lookup1DTableEditor _LookupEditor;
        private int _idxCol = -1;
        private string _xValue = "";
        private string _yValue = "";
        public Lookup1DTableUndoColumnRemove(Lookup1DTable LookupTable, int idxCol, string xValue, string yValue)
        {
            _LookupTable = LookupTable;
            _LookupEditor = LookupTable.LookupTableEditor as Lookup1DTableEditor;
            _idxCol = idxCol;
            _xValue = xValue;
            _yValue = yValue;
        }
        public bool UndoRedo(bool Undo)
        {
            bool bAdjust = false;
            if (Undo)
            {
                // Add back the deleted column
                bAdjust = _idxCol < _LookupTable.gridData.Columns.Count;
                // The data column is added first, then the matching grid column at the same index.
                _LookupTable.AddGridDataColumn(_idxCol, 1, _xValue, _yValue);
                _LookupEditor.CreateColumn(_idxCol, 1);
            }
            else
            {
                // Delete the column again
                bAdjust = _idxCol < _LookupTable.gridData.Columns.Count - 1;
                _LookupEditor.DeleteColumn(_idxCol);
            }

            // Renaming runs only when columns after _idxCol changed position.
            if (bAdjust)
            {
                // Fix the column names and updae the field names if necessary
                _LookupTable.AdjustGridDataColumnNames();
                _LookupEditor.AdjustColumnFieldName();
            }
            _LookupEditor.GridView.RefreshData();
            return true;
        }
    }

    /// <summary>
    /// Only the index is kept, so redo recreates the column with "0" for both values.
    /// </summary>
    class Lookup1DTableUndoColumnAdd : IUndoItem
    {
        private Lookup1DTable _LookupTable;
        private Lookup1DTableEditor _LookupEditor;
        private int _idxCol = -1;
        public Lookup1DTableUndoColumnAdd(Lookup1DTable LookupTable, int idxCol)
        {
            _LookupTable = LookupTable;
            _LookupEditor = LookupTable.LookupTableEditor as Lookup1DTableEditor;
            _idxCol = idxCol;
        }
        public bool UndoRedo(bool Undo)
        {
            bool bAdjust = false;
            if (Undo)
            {
                // Delete the added column
                bAdjust = _idxCol < _LookupTable.gridData.Columns.Count - 1;
                _LookupEditor.DeleteColumn(_idxCol);
            }
            else
            {
                // Add the column again
                bAdjust = _idxCol < _LookupTable.gridData.Columns.Count;
                _LookupTable.AddGridDataColumn(_idxCol, 1, "0", "0");
                _LookupEditor.CreateColumn(_idxCol, 1);
                // This runs on every redo, and again below when bAdjust is set.
                _LookupEditor.AdjustColumnFieldName();
            }

            if (bAdjust)
            {
                // Fix the column names and updae the field names if necessary
                _LookupTable.AdjustGridDataColumnNames();
                _LookupEditor.AdjustColumnFieldName();
            }
            _LookupEditor.GridView.RefreshData();
            return true;
        }
    }

    /// <summary>
    /// Swaps the channel through the editor alone, without touching gridData or refreshing the grid
    /// view.
    /// </summary>
    class Lookup1DTableUndoLookupchan : IUndoItem
    {
        private Lookup1DTable _LookupTable;
        private Lookup1DTableEditor _LookupEditor;
        private string _LookupChanOld = "";
        private string _LookupChanNew = "";
        public Lookup1DTableUndoLookupchan(Lookup1DTable LookupTable, string strOld, string strNew)
        {
            _LookupTable = LookupTable;
            _LookupEditor = LookupTable.LookupTableEditor as Lookup1DTableEditor;
            _LookupChanOld = strOld;
            _LookupChanNew = strNew;
        }
        public bool UndoRedo(bool Undo)
        {
            if (Undo)
            {
                _LookupEditor.SetLookupChannel(_LookupChanOld);
            }
            else
            {
                _LookupEditor.SetLookupChannel(_LookupChanNew);
            }
            return true;
        }
    }
}
