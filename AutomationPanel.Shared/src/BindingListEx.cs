/*
 * Extends BindingList<T> with a BeforeRemove event, raised while the item is still at its index,
 * and lets outside code raise ListChanged directly through FireListChanged.
 */
using System.ComponentModel;

namespace Console.Shared
{
    public class BindingListEx<T> : BindingList<T>, IBindingListEx
    {
        #region Constructors

        public BindingListEx() : base()
        {
        }

        #endregion
        #region Events

        public event System.EventHandler<System.ComponentModel.ListChangedEventArgs> BeforeRemove;
        #endregion
        #region Methods

        protected override void RemoveItem(int index)
        {
            // Handlers run before the base removal, so this[index] still returns the item that is
            // about to go.
            if (this.BeforeRemove != null)
                this.BeforeRemove(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));

            base.RemoveItem(index);
        }

        public void FireListChanged(ListChangedEventArgs args)
        {
            this.OnListChanged(args);
        }
        #endregion
    }
}
