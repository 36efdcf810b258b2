/*
 * Records one step-condition row move as two rows plus a row index and offset; each UndoRedo call
 * swaps which row MovedRow and MovedToRow return, while the index and offset stay fixed.
 */
using Console.Shared;

namespace SolutionEditors
{
    class StepCondEditorUndoListRowMove : IUndoItem
    {
        SolutionData.StepCondRow _Row1;
        SolutionData.StepCondRow _Row2;
        int _IdxRow;
        int _MoveOffset;

        public StepCondEditorUndoListRowMove(SolutionData.StepCondRow row1, SolutionData.StepCondRow row2, int iRow, int offset)
        {
            _Row1 = row1;
            _Row2 = row2;
            _IdxRow = iRow;
            _MoveOffset = offset;
        }

        #region IUndoItem Members

        /// <summary>
        /// The Undo flag is ignored because undo and redo are the same swap, so two calls restore
        /// the first pair; the result is always true.
        /// </summary>
        public bool UndoRedo(bool Undo)
        {
            SolutionData.StepCondRow swapRow = _Row1;

            _Row1 = _Row2;
            _Row2 = swapRow;

            return true;
        }

        #endregion

        public int MoveRowOffset
        {
            get { return _MoveOffset; }
        }

        public int MovedRowIdx
        {
            get { return _IdxRow; }
        }

        public SolutionData.StepCondRow MovedRow
        {
            get { return _Row1; }
        }

        public SolutionData.StepCondRow MovedToRow
        {
            get { return _Row2; }
        }
    }
}
