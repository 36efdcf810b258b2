using System.Collections.Generic;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace BrariVan.RelayControl
{
    /// <summary>
    /// Draws the bands that hold a single column as one header: the band caption names the column,
    /// so the column header below it is painted empty.
    /// </summary>
    internal class MyPaintHelper
    {
        private readonly HashSet<BandedGridColumn> m_columns = new HashSet<BandedGridColumn>();

        public MyPaintHelper(BandedGridView view, GridBand[] bands)
        {
            foreach (GridBand band in bands)
            {
                for (int i = 0; i < band.Columns.Count; i++)
                {
                    m_columns.Add(band.Columns[i]);
                }
            }
            view.CustomDrawColumnHeader += View_CustomDrawColumnHeader;
        }

        private void View_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column is BandedGridColumn column && m_columns.Contains(column))
            {
                e.Cache.FillRectangle(e.Appearance.BackColor, e.Bounds);
                e.Handled = true;
            }
        }
    }
}
