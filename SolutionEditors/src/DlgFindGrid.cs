/*
 * A modeless, always-on-top find window over a grid view's visible columns. The cells are treated
 * as one flat sequence numbered row × column-count + column position. Once a match has been found,
 * the scan starts one cell past the focused cell; before that it starts at cell 0. It wraps around
 * after the last cell. Close only hides the window, so it can be shown again with its text and
 * case setting kept. Reset makes the next search start at the top again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace SolutionEditors
{
    /// <summary>
    /// Modeless find over the visible cells of a grid view: Find Next focuses the next cell whose
    /// text contains the search text, row by row after the focused cell, wrapping at the end.
    /// </summary>
    public class DlgFindGrid : DevExpress.XtraEditors.XtraForm
    {
        readonly GridView _View;
        TextBox txtFind;
        CheckBox chkCase;

        public DlgFindGrid(GridView view)
        {
            _View = view;
            Text = "Find";
            txtFind = new TextBox { Left = 12, Top = 12, Width = 220 };
            chkCase = new CheckBox { Left = 12, Top = 40, Width = 200, Text = "Match case" };
            Button btnNext = new Button { Left = 240, Top = 10, Width = 80, Text = "Find Next" };
            Button btnClose = new Button { Left = 240, Top = 38, Width = 80, Text = "Close" };
            btnNext.Click += (s, e) => { if (!FindNext(txtFind.Text, chkCase.Checked)) MessageBox.Show(this, "Not found: " + txtFind.Text); };
            btnClose.Click += (s, e) => Hide();
            Controls.AddRange(new Control[] { txtFind, chkCase, btnNext, btnClose });
            AcceptButton = btnNext;
            ClientSize = new System.Drawing.Size(332, 72);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            TopMost = true;
        }

        /// <summary>Starts the next search from the top of the grid.</summary>
        public void Reset()
        {
            // Clearing _Started makes FindNext ignore the focused cell and begin at cell 0.
            _Started = false;
        }

        bool _Started;

        public bool FindNext(string sFind, bool bMatchCase)
        {
            // Empty or null text never matches.
            if (string.IsNullOrEmpty(sFind))
                return false;
            List<GridColumn> cols = _View.VisibleColumns;
            int nCols = cols.Count, nRows = _View.RowCount;
            if (nCols == 0 || nRows == 0)
                return false;
            int start = -1;
            if (_Started && _View.FocusedRowHandle >= 0)
                start = _View.FocusedRowHandle * nCols + Math.Max(0, cols.IndexOf(_View.FocusedColumn));
            // Both modes compare ordinally; ignoring case does not apply culture rules.
            StringComparison cmp = bMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            // Every cell is visited once, ending with the start cell itself. With 3 rows × 4
            // columns and start 9, the order is 10, 11, 0, 1 … 9, so a lone match in the focused
            // cell is found again.
            for (int i = 1; i <= nRows * nCols; i++)
            {
                int cell = (start + i) % (nRows * nCols);
                int row = cell / nCols;
                GridColumn col = cols[cell % nCols];
                // Null display text is treated as empty.
                string text = _View.GetRowCellDisplayText(row, col) ?? "";
                if (text.IndexOf(sFind, cmp) >= 0)
                {
                    // Setting _Started here means the next call continues after this match.
                    _Started = true;
                    _View.FocusedRowHandle = row;
                    _View.FocusedColumn = col;
                    _View.MakeRowVisible(row);
                    return true;
                }
            }
            return false;
        }
    }
}
