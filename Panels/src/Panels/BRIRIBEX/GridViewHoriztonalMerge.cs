using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Panels.BRIRIBEX
{
    /// <summary>A row's cells shown as one: the text goes in the first column, the others show blank.</summary>
    public class MyMergedCellInfo
    {
        public string Text;
        public int RowHandle;
        public List<GridColumn> Columns = new List<GridColumn>();
    }

    /// <summary>Merges the cells of group label rows across the grid's columns.</summary>
    public class GridViewHoriztonalMerge
    {
        private readonly GridView _view;
        private readonly List<MyMergedCellInfo> _cells = new List<MyMergedCellInfo>();

        public GridViewHoriztonalMerge(GridView view)
        {
            _view = view;
            _view.CustomDrawCell += (s, e) =>
            {
                MyMergedCellInfo info = Find(e.RowHandle);
                if (info != null && info.Columns.Contains(e.Column))
                    e.DisplayText = e.Column == info.Columns.FirstOrDefault() ? info.Text : "";
            };
        }

        private MyMergedCellInfo Find(int row) { return _cells.FirstOrDefault(c => c.RowHandle == row); }

        public void MergeCells(string text, int row, GridColumn[] columns)
        {
            _cells.RemoveAll(c => c.RowHandle == row);
            _cells.Add(new MyMergedCellInfo { Text = text, RowHandle = row, Columns = columns.ToList() });
            _view.LayoutChanged();
        }

        /// <summary>Merges a new row inserted at row; the rows after it move down one.</summary>
        public void AddMergeRow(string text, int row, GridColumn[] columns)
        {
            foreach (MyMergedCellInfo c in _cells) if (c.RowHandle >= row) c.RowHandle++;
            MergeCells(text, row, columns);
        }

        /// <summary>Drops a removed row's merge; the rows after it move up one.</summary>
        public void RemoveRowMerge(int row)
        {
            _cells.RemoveAll(c => c.RowHandle == row);
            foreach (MyMergedCellInfo c in _cells) if (c.RowHandle > row) c.RowHandle--;
            _view.LayoutChanged();
        }

        public void UpdateMergeRowText(string text, int row)
        {
            MyMergedCellInfo info = Find(row);
            if (info != null) info.Text = text;
            _view.LayoutChanged();
        }

        public void AddMergedCellColumn(GridColumn column)
        {
            foreach (MyMergedCellInfo c in _cells) if (!c.Columns.Contains(column)) c.Columns.Add(column);
        }

        public void RemoveMergedCellColumn(GridColumn column)
        {
            foreach (MyMergedCellInfo c in _cells) c.Columns.Remove(column);
        }
    }
}
