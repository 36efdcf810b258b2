/*
 * Undo items that reverse or replay edits to an IList. UndoRedo(true) undoes and UndoRedo(false)
 * redoes. Add and move locate a row by the object it sits before, looked up again at replay time,
 * rather than by a stored index. Remove keeps the index the row had when the item was built.
 */
using Console.Shared;
using DevExpress.XtraGrid.Views.Grid;

namespace SolutionEditors
{
    #region Undo
    class UndoListAdd : IUndoItem, IUndoItemObject
    {
        System.Collections.IList _List;
        object _Row;
        object _Before;
        public UndoListAdd(System.Collections.IList List, object Row, object Before = null)
        {
            _List = List;
            _Row = Row;
            _Before = Before;
        }
        public object Object
        {
            get { return _Row; }
        }
        public bool UndoRedo(bool Undo)
        {
            if (Undo)
                _List.Remove(_Row);
            else
            {
                if (_Before == null)
                    _List.Add(_Row);
                else
                {
                    // The anchor's current index is used, so the row lands just before _Before
                    // even if the list has shifted since.
                    int i = _List.IndexOf(_Before);
                    _List.Insert(i, _Row);
                }
            }
            return true;
        }
    }

    class UndoListRemove : IUndoItem
    {
        System.Collections.IList _List;
        object _Row;
        int _Index;
        public UndoListRemove(System.Collections.IList List, object Row)
        {
            _List = List;
            _Row = Row;
            // The index is captured here, so this item must be built before the row leaves the
            // list; undo reinserts the row at that index.
            _Index = _List.IndexOf(Row);
        }
        public bool UndoRedo(bool Undo)
        {
            if (Undo)
                _List.Insert(_Index, _Row);
            else
                _List.Remove(_Row);
            return true;
        }
    }

    public class UndoListMove : IUndoItem
    {
        System.Collections.IList _List;
        object _Row;
        object _Before;
        object _OldBefore;
        public UndoListMove(System.Collections.IList List, object Row, object Before)
        {
            Construct(List, Row, Before);
        }
        /// <summary>
        /// Moving up anchors the row before its predecessor. Moving down anchors it before the item
        /// two places on; for example, in [A,B,C,D] moving B down anchors on D, giving [A,C,B,D].
        /// When i &gt;= Count-2, the anchor is null and the row goes to the end.
        /// </summary>
        public UndoListMove(bool MoveUp, System.Collections.IList List, object Row)
        {
            int i = List.IndexOf(Row);
            object Before;
            if (MoveUp)
                Before = List[i - 1];
            else
                Before = i >= (List.Count - 2) ? null : List[i + 2];
            Construct(List, Row, Before);
        }
        void Construct(System.Collections.IList List, object Row, object Before)
        {
            _List = List;
            _Row = Row;
            _Before = Before;
            int i = _List.IndexOf(Row);
            // The current successor is recorded before any move, so that undo can put the row back
            // ahead of it, or at the end when it was last.
            if (i == _List.Count - 1) // Out of range, this is last item
                _OldBefore = null;
            else
                _OldBefore = _List[i + 1];
        }
        public bool UndoRedo(bool Undo)
        {
            object NewBefore = Undo ? _OldBefore : _Before;
            // The row is removed first, so IndexOf on the anchor sees the list without the row,
            // and Insert puts it directly before the anchor.
            _List.Remove(_Row);
            if (NewBefore == null)
                _List.Add(_Row);
            else
            {
                int i = _List.IndexOf(NewBefore);
                _List.Insert(i, _Row);
            }
            return true;
        }
    }

    #endregion

}
