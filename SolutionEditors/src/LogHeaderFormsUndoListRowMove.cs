/*
 * Represents one row move as an undo item made of two rows, a row index and a move offset.
 * UndoRedo exchanges the two rows and always returns true, so MovedRow and MovedToRow trade places
 * on every call while MovedRowIdx and MoveRowOffset stay fixed.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Console.Shared;
using SolutionData;
using System.Windows.Forms;

namespace SolutionEditors
{
  internal class LogHeaderFormsUndoListRowMove : IUndoItem
  {
    private LogHeaderFormsRow _Row1;
    private LogHeaderFormsRow _Row2;
    private int _IdxRow;
    private int _MoveOffset;

    public LogHeaderFormsUndoListRowMove(LogHeaderFormsRow row1, LogHeaderFormsRow row2, int iRow, int offset)
    {
      _Row1 = row1;
      _Row2 = row2;
      _IdxRow = iRow;
      _MoveOffset = offset;
    }

    /// <summary>
    /// The Undo flag is not read, so undo and redo both swap, and two calls restore the original
    /// pairing.
    /// </summary>
    public bool UndoRedo(bool Undo)
    {
      LogHeaderFormsRow row = _Row1;   // swap rows
      _Row1 = _Row2;
      _Row2 = row;

      return true;
    }

    public int MoveRowOffset
    {
      get
      {
        return _MoveOffset;
      }
    }

    public int MovedRowIdx
    {
      get
      {
        return _IdxRow;
      }
    }

    public LogHeaderFormsRow MovedRow
    {
      get
      {
        return _Row1;
      }
    }

    public LogHeaderFormsRow MovedToRow
    {
      get
      {
        return _Row2;
      }
    }
  }
}
