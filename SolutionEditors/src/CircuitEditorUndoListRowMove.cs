/*
 * Holds the two rows, the index and the offset of a row move; each UndoRedo call swaps the two
 * rows, so MovedRow and MovedToRow trade places while the index and offset stay fixed.
 */
using System;
using SolutionData;

namespace SolutionEditors
{
    internal class CircuitEditorUndoListRowMove : Console.Shared.IUndoItem
    {
        private CircuitRow _Row1;
        private CircuitRow _Row2;
        private int _IdxRow;
        private int _MoveOffset;

        public CircuitEditorUndoListRowMove(CircuitRow row1, CircuitRow row2, int iRow, int offset)
        {
            _Row1 = row1;
            _Row2 = row2;
            _IdxRow = iRow;
            _MoveOffset = offset;
        }

        /// <summary>
        /// The Undo flag is not read, so undo and redo do the same swap, and two calls in a row
        /// restore the first pairing; the result is always true.
        /// </summary>
        public bool UndoRedo(bool Undo)
        {
            CircuitRow tmpRow;
            tmpRow = _Row1;
            _Row1 = _Row2;
            _Row2 = tmpRow;
            return true;
        }

        public int MoveRowOffset { get { return _MoveOffset; } }
        public int MovedRowIdx { get { return _IdxRow; } }
        public CircuitRow MovedRow { get { return _Row1; } }
        public CircuitRow MovedToRow { get { return _Row2; } }
    }
}
