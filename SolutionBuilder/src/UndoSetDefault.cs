/*
 * Undo record for changing the default layout: undo restores the default captured at construction,
 * and redo sets the record's layout as default.
 */
using SolutionData;
using Console.Shared;

namespace SolutionBuilder
{
    class UndoSetDefault : UndoPropertyChange
    {
        public Layout _OldDefault;

        public UndoSetDefault(Layout New, bool OldValue, bool NewValue)
            : base(New, "DefaultLayout", OldValue, NewValue)
        {
            // The current default is captured here, so this must be built before the default is
            // changed.
            _OldDefault = Solution.Layouts.DefaultLayout;
        }

		public new bool UndoRedo(bool Undo)
        {
            base.UndoRedo(Undo);
            Solution.Layouts.DefaultLayout = (Undo ? _OldDefault : (Layout)_Object);
            return true;
        }
    }
}
