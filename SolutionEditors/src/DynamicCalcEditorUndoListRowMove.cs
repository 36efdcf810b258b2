/*
 * Records one row move in the dynamic calc editor so it can be undone or redone. It keeps the two
 * rows involved, the row index and the move offset, and each UndoRedo call swaps which row is
 * reported as moved and which as moved-to.
 */
using Console.Shared;

namespace SolutionEditors
{
    // Dynamic calc row move undo item class - for all types of rows
    class DynamicCalcEditorUndoListRowMove : IUndoItem
    {
        SolutionData.DynamicCalcRow _Row1;
        SolutionData.DynamicCalcRow _Row2;

        int _IdxRow;
        int _MoveOffset;

        public DynamicCalcEditorUndoListRowMove(SolutionData.DynamicCalcRow row1, SolutionData.DynamicCalcRow row2, int iRow, int offset)
        {
            _Row1 = row1;
            _Row2 = row2;
            _IdxRow = iRow;
            _MoveOffset = offset;
        }

        /// <summary>
        /// Ignores the Undo flag and only swaps the two rows, so two calls restore the original
        /// pairing; it always returns true.
        /// </summary>
        public bool UndoRedo(bool Undo)
        {
            SolutionData.DynamicCalcRow tmpRow = _Row1;
            _Row1 = _Row2;
            _Row2 = tmpRow;
            return true;
        }

        public int MoveRowOffset
        {
            get { return _MoveOffset; }
        }
        public int MovedRowIdx
        {
            get { return _IdxRow; }
        }
        public SolutionData.DynamicCalcRow MovedRow
        {
            get { return _Row1; }
        }

        public SolutionData.DynamicCalcRow MovedToRow
        {
            get { return _Row2; }
        }

    }    // End of Class DynamicCalcEditorUndoListRowMove
}
