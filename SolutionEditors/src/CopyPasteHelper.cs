using Console.Shared;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.Text;

namespace SolutionEditors
{
    /// <summary>
    /// Grid clipboard helpers. Text uses '\n' between rows and '\t' between cells, so a 2x3
    /// selection copies as "a\tb\tc\nd\te\tf".
    /// </summary>
    public static class CopyPasteHelper
    {
        /// <summary>
        /// CopyPasteHelper - Get Selection
        /// </summary>
        /// <param name="Rows">Rows.  Can be null or empty.</param>
        /// <param name="Cols">Array of Cols</param>
        /// <returns>If there is valid selection</returns>
        public static bool GetSelection(GridView View, out int[] Rows, out GridColumn[] Cols)
        {
            // Columns come from the first selected row only, so the selection is treated as a
            // rectangle. Rows further down reuse the same columns.
            Rows = View.GetSelectedRows();
            if (Rows.Length == 0)
                Cols = null;
            else
                Cols = View.GetSelectedCells(Rows[0]);
            // With no cell selection, fall back to the focused cell. A negative handle (new-item
            // or group row) or no focused column means there is nothing to act on.
            if (Rows == null || Rows.Length == 0 || Cols == null || Cols.Length == 0)
            {
                int idx = View.FocusedRowHandle;
                GridColumn col = View.FocusedColumn;
                if (idx < 0 || col == null)
                {
                    Rows = null;
                    Cols = null;
                    return false;
                }
                Rows = new int[] { idx };
                Cols = new GridColumn[] { col };
            }
            return true;
        }
        /// <summary>
        /// Returns null when there is nothing to copy. Null cell values append nothing, so they
        /// copy as empty cells.
        /// </summary>
        public static string GetCopyText(GridView View)
        {
            int[] Rows;
            GridColumn[] Cols;

            if (!GetSelection(View, out Rows, out Cols))
                return null;

            StringBuilder sb = new StringBuilder();
            for (int r = 0; r < Rows.Length; r++)
            {
                if (r > 0)
                    sb.Append("\n");
                for (int c = 0; c < Cols.Length; c++)
                {
                    if (c > 0)
                        sb.Append("\t");
                    sb.Append(View.GetRowCellValue(Rows[r], Cols[c]));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Cut clears the cells without copying them, so take the copy text first. Boolean cells
        /// become false and every other cell becomes an empty string.
        /// </summary>
        public static void Cut(GridView View, UndoPropertyChangeMany undo = null)
        {
            int[] Rows;
            GridColumn[] Cols;

            if (!GetSelection(View, out Rows, out Cols))
                return;

            foreach (int r in Rows)
            {
                foreach (GridColumn c in Cols)
                {
                    var row = View.GetRow(r);
                    // Handles with no data row, such as group rows, are skipped, and no undo entry
                    // is recorded for them.
                    if (row == null)
                        continue;
                    var value = View.GetRowCellValue(r, c);

                    object NewValue = "";
                    if (value is Boolean)
                        NewValue = false;
                    View.SetRowCellValue(r, c, NewValue);
                    if (undo != null)
                        undo.Add(row, c.FieldName, value, NewValue);
                }
            }
        }

        /// <summary>
        /// Returns an error text if cannot paste because the clipboard data is invalid.
        /// You can call this function before performing the paste.  The function has two variances,
        /// but you should supply a Validate function to catch invalid combinations.
        /// </summary>
        /// <param name="Rows">Rows for potential paste.</param>
        /// <param name="Cols">Cols for potential paste.</param>
        /// <param name="Text">Clipboard test</param>
        /// <param name="Validate">Validate function with paramaters Row, Col, and Value.</param>
        public static string ValidatePasteText(int[] Rows, GridColumn[] Cols, string Text, Func<int, GridColumn, string, string> Validate)
        {
            // Adapts the per-cell validator to the per-row form. Extra pasted cells beyond the
            // selected columns are ignored, the same way PasteText ignores them.
            Func<int, GridColumn[], string[], string> v = (r, cc, vals) =>
            {
                for (int c = 0; c < vals.Length; c++)
                {
                    if (c >= cc.Length)
                        break;
                    string txt = Validate(r, cc[c], vals[c]);
                    if (!string.IsNullOrEmpty(txt))
                        return txt;
                }
                return null;
            };
            return ValidatePasteText(Rows, Cols, Text, v);
        }

        public static string ValidatePasteText(int[] Rows, GridColumn[] Cols, string Text, Func<int, GridColumn[], string[], string> Validate)
        {
            // A non-empty result blocks the paste. "ERR" means there is no text or no target, and
            // "" means every checked cell passed.
            if (string.IsNullOrEmpty(Text))
                return "ERR";
            if (Rows == null || Rows.Length == 0)
                return "ERR";
            if (Cols == null || Cols.Length == 0)
                return "ERR";
            string[] LSLR = Text.Split('\n');
            // Lines beyond the selected rows are not checked, since PasteText drops them too.
            for (int r = 0; r < LSLR.Length; r++)
            {
                if (r >= Rows.Length)
                    break;
                string[] LTAB = LSLR[r].Split('\t');
                string txt=Validate(Rows[r], Cols, LTAB);
                if (!string.IsNullOrEmpty(txt))
                    return txt;
            }
            return "";
        }

        /// <summary>
        /// Paste text as cell contents
        /// </summary>
        /// <param name="View">Grid View</param>
        /// <param name="Text">Text Clipboard</param>
        /// <returns>True if curser is valid for paste</returns>
        public static bool PasteText(GridView View, string Text, UndoPropertyChangeMany undo=null)
        {
            int[] Rows;
            GridColumn[] Cols;

            if (!GetSelection(View, out Rows, out Cols))
                return false;

            // A trailing newline in the clipboard gives one more empty line. If a row is selected
            // for it, that row's first cell is set to "".
            string[] LSLR = Text.Split('\n');
            for (int r = 0; r < LSLR.Length; r++)
            {
                if (r >= Rows.Length)
                    break;
                var row=View.GetRow(Rows[r]);
                if (row == null)
                    continue;
                string[] LTAB = LSLR[r].Split('\t');
                int c = 0;
                for (c = 0; c < LTAB.Length; c++)
                {
                    if (c >= Cols.Length)
                        break;
                    var value = View.GetRowCellValue(Rows[r], Cols[c]);
                    // The grid may convert the string to the column type, so the undo entry reads
                    // the stored value back rather than using the raw text.
                    View.SetRowCellValue(Rows[r], Cols[c], LTAB[c]);
                    if (undo != null)
                    {
                        var NewValue = View.GetRowCellValue(Rows[r], Cols[c]); // Is no change, return type might have changed.
                        undo.Add(row, Cols[c].FieldName, value, NewValue);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Get all rows in selection.  Only valid if the whole row is selected.
        /// </summary>
        public static List<T> GetSelectedRows<T>(GridView View)
        {
            int[] Rows = View.GetSelectedRows();

            if (Rows == null || Rows.Length == 0 )
                return null;

            GridColumn[] Cols = View.GetSelectedCells(Rows[0]);
            // Returns null unless every visible column is selected, so a partial cell selection never
            // counts as whole rows.
            if (Cols == null || Cols.Length == 0 || Cols.Length != View.VisibleColumns.Count)
                return null;    // MUST BE ALL COLUMNS

            List<T> ret = new List<T>();
            foreach (int r in Rows)
            {
                var row=View.GetRow(r);
                if (row == null)
                    continue;
                ret.Add((T)row);
            }
            if (ret.Count == 0)
                return null;
            return ret;
        }
    }
}
