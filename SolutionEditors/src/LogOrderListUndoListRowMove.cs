/*
 * Records a single row move in an undo history as two rows, a row index and a move offset.
 */
using Console.Shared;
using SolutionData;
namespace SolutionEditors
{
    class LogOrderListUndoListRowMove : IUndoItem
    {
        private LogOrderListRow _Row1;
        private LogOrderListRow _Row2;
        private int _IdxRow;
        private int _MoveOffset;

        public LogOrderListUndoListRowMove(LogOrderListRow row1, LogOrderListRow row2, int iRow, int offset)
        {
            _Row1 = row1;
            _Row2 = row2;
            _IdxRow = iRow;
            _MoveOffset = offset;
        }
        /// <summary>
        /// The Undo flag is ignored: every call swaps the two rows and returns true, so undo and
        /// redo are the same step.
        /// </summary>
        public bool UndoRedo(bool Undo)
        {
            LogOrderListRow tempRow = _Row1;
            _Row1 = _Row2;
            _Row2 = tempRow;
            return true;
        }
        /// <summary>
        /// The offset and index stay the same across swaps.
        /// </summary>
        public int MoveRowOffset =>
            _MoveOffset;

        public int MovedRowIdx =>
            _IdxRow;

        public LogOrderListRow MovedRow =>
            _Row1;

        public LogOrderListRow MovedToRow =>
            _Row2;
    }
}
