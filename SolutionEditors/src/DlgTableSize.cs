/*
 * Asks for a column and row count through two spin boxes limited to 1 to 1000. OK and Cancel close
 * the dialog through their DialogResult, with no further checks, and the caller reads Columns and
 * Rows after OK.
 */
using System.Windows.Forms;

namespace SolutionEditors
{
    /// <summary>
    /// Asks for the number of columns and rows of a map table (without its header row and column).
    /// </summary>
    public class DlgTableSize : DevExpress.XtraEditors.XtraForm
    {
        NumericUpDown numColumns, numRows;

        public DlgTableSize()
        {
            Text = "Table Size";
            numColumns = new NumericUpDown { Left = 90, Top = 12, Width = 80, Minimum = 1, Maximum = 1000 };
            numRows = new NumericUpDown { Left = 90, Top = 40, Width = 80, Minimum = 1, Maximum = 1000 };
            Button btnOK = new Button { Left = 14, Top = 74, Width = 75, Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Left = 95, Top = 74, Width = 75, Text = "Cancel", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { new Label { Left = 12, Top = 14, Width = 70, Text = "Columns" }, numColumns,
                                              new Label { Left = 12, Top = 42, Width = 70, Text = "Rows" }, numRows, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(184, 108);
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Setting a value outside 1 to 1000 makes NumericUpDown throw ArgumentOutOfRangeException,
        /// so callers keep values in range. The decimal is cast to int, and with no decimal places
        /// it is whole.
        /// </summary>
        public int Columns { get { return (int)numColumns.Value; } set { numColumns.Value = value; } }

        public int Rows { get { return (int)numRows.Value; } set { numRows.Value = value; } }
    }
}
