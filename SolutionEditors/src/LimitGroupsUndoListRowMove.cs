/*
 * Records a row move in a limit groups grid as an undoable item. Each UndoRedo call swaps the two
 * stored rows, whichever direction the flag gives, and always returns true. The row index and
 * offset never change after construction.
 */
using Console.Shared;


namespace SolutionEditors
{
    class LimitGroupsUndoListRowMove : IUndoItem
    {
        SolutionData.LimitRow _Row1;
        SolutionData.LimitRow _Row2;
        int _IdxRow;
        int _MoveOffset;

        public LimitGroupsUndoListRowMove(SolutionData.LimitRow row1, SolutionData.LimitRow row2, int iRow, int offset)
        {
            _Row1 = row1;
            _Row2 = row2;
            _IdxRow = iRow;
            _MoveOffset = offset;
        }

        #region IUndoItem Members

        /// <summary>
        /// The Undo flag is unused. Calling this twice restores the original MovedRow and
        /// MovedToRow.
        /// </summary>
        public bool UndoRedo(bool Undo)
        {
            SolutionData.LimitRow tempRow = _Row1;
            _Row1 = _Row2;
            _Row2 = tempRow;
            return true;
        }
        public int MoveRowOffset
        {
            get{ return _MoveOffset; }
        }
        public int MovedRowIdx
        {
            get { return _IdxRow; }
        }
        public SolutionData.LimitRow MovedRow
        {
            get { return _Row1; }
        }
        public SolutionData.LimitRow MovedToRow
        {
            get { return _Row2; }
        }
        #endregion
    }

}
