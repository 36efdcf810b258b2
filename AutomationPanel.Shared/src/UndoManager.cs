using System;
using System.Collections.Generic;
using System.Linq;

namespace Console.Shared
{
    public delegate void UndoCalledEventHandler(bool Undo, IUndoItem Item);

    /// <summary>
    /// The undo and redo stacks of an editor. Items added between BatchBegin and BatchEnd become
    /// one step. Adding marks the manager (and its Parent) dirty.
    /// </summary>
    public class UndoManager
    {
        public List<IUndoItem> _UndoItems = new List<IUndoItem>();
        public List<IUndoItem> _RedoItems = new List<IUndoItem>();

        private UndoItemBatch _Batch;
        private int _BatchDepth;
        private bool _IsDirty;
        private IUndoItem _Saved;  // the last undo step when the manager was marked clean

        /// <summary>Raised after an item was undone or redone.</summary>
        public event UndoCalledEventHandler UndoCalled;
        /// <summary>Raised when the stacks or the dirty state change.</summary>
        public event EventHandler Changed;

        /// <summary>An enclosing manager, made dirty along with this one.</summary>
        public UndoManager Parent { get; set; }

        public bool IsUndoing { get; private set; }

        public bool IsDirty
        {
            get { return _IsDirty; }
            set
            {
                _IsDirty = value;
                if (!value) _Saved = _UndoItems.LastOrDefault();
                if (value && Parent != null) Parent.IsDirty = true;
                OnChanged();
            }
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Add(IUndoItem Item)
        {
            if (Item == null || IsUndoing) return;
            if (_Batch != null)
            {
                _Batch.AddUndoItem(Item);
                return;
            }
            _UndoItems.Add(Item);
            _RedoItems.Clear();
            IsDirty = true;
        }

        public void BatchBegin(bool CheckSubItems = false)
        {
            if (_BatchDepth++ == 0)
                _Batch = new UndoItemBatch(this, CheckSubItems);
        }

        public void BatchEnd()
        {
            if (_BatchDepth == 0 || --_BatchDepth > 0) return;
            var batch = _Batch;
            _Batch = null;
            if (batch.Items.Count == 1) Add(batch.Items.Peek());
            else if (batch.Items.Count > 1) Add(batch);
        }

        /// <summary>Whether there is something to undo (or redo). Object is the asking editor (or null):
        /// an editor's manager is its own file's, so every step counts.</summary>
        public bool CanUndoRedo(bool Undo, object Object = null)
        {
            return (Undo ? _UndoItems : _RedoItems).Count > 0;
        }

        /// <summary>Undoes (or redoes) the last step; Object is the asking editor, as for CanUndoRedo.</summary>
        public bool UndoRedo(bool Undo, object Object = null)
        {
            var from = Undo ? _UndoItems : _RedoItems;
            var to = Undo ? _RedoItems : _UndoItems;
            int i = from.Count - 1;
            if (i < 0) return false;
            IUndoItem item = from[i];
            from.RemoveAt(i);
            bool ok;
            IsUndoing = true;
            try
            {
                ok = item.UndoRedo(Undo);
            }
            finally
            {
                IsUndoing = false;
            }
            to.Add(item);
            if (!(item is UndoItemBatch)) FireUndoCalled(Undo, item);
            IsDirty = true;
            return ok;
        }

        public void FireUndoCalled(bool Undo, IUndoItem Item)
        {
            UndoCalled?.Invoke(Undo, Item);
        }

        public void Clear()
        {
            _UndoItems.Clear();
            _RedoItems.Clear();
            _IsDirty = false;
            OnChanged();
        }

        private static bool IsFor(IUndoItem item, object o, bool CheckSubItems)
        {
            var io = item as IUndoItemObject;
            if (io != null && io.Object == o) return true;
            var many = item as IUndoItemsObject;
            return CheckSubItems && many != null && many.ContainsObject(o);
        }

        /// <summary>The latest undo step for o (steps holding several objects count when CheckSubItems).</summary>
        public IUndoItem GetUndoFor(object o, bool CheckSubItems = true)
        {
            for (int i = _UndoItems.Count - 1; i >= 0; i--)
                if (IsFor(_UndoItems[i], o, CheckSubItems)) return _UndoItems[i];
            return null;
        }

        /// <summary>Whether a step for o was added since the manager was last marked clean (saved).</summary>
        public bool HasUndoFor(object o)
        {
            for (int i = _UndoItems.Count - 1; i >= 0 && _UndoItems[i] != _Saved; i--)
                if (IsFor(_UndoItems[i], o, true)) return true;
            return false;
        }

        /// <summary>Drops every step for o from both stacks.</summary>
        public void Remove(object o)
        {
            foreach (var list in new[] { _UndoItems, _RedoItems })
            {
                list.RemoveAll(x => x == o || (x is IUndoItemObject && ((IUndoItemObject)x).Object == o));
                foreach (var many in list.OfType<IUndoItemsObject>()) many.RemoveObject(o, false);
            }
            OnChanged();
        }
    }

    /// <summary>Undo step of one property of one object (Name may be a path: "Font.Size").</summary>
    public class UndoPropertyChange : IUndoItemObject
    {
        protected object _Object;
        protected string _PropertyName;
        protected object _OldValue;
        protected object _NewValue;
        protected UndoManager _Assoc;

        public UndoPropertyChange(object Object, string PropertyName, object OldValue, object NewValue, UndoManager managerAssoc = null, IUndoItem itemAssoc = null)
        {
            _Object = Object;
            _PropertyName = PropertyName;
            _OldValue = OldValue;
            _NewValue = NewValue;
            // The associated item is registered only when both the manager and the item are given.
            if (managerAssoc != null && itemAssoc != null)
            {
                _Assoc = managerAssoc;
                _Assoc.Add(itemAssoc);
            }
        }

        public object Object { get { return _Object; } }
        public string PropertyName { get { return _PropertyName; } }
        public object OldValue { get { return _OldValue; } }
        public object NewValue { get { return _NewValue; } }

        public virtual bool UndoRedo(bool Undo)
        {
            bool ok = PropertyManager.SetCompoundProperty(_Object, _PropertyName, Undo ? _OldValue : _NewValue);
            _Assoc?.UndoRedo(Undo);
            return ok;
        }

        public override string ToString()
        {
            return string.Format("\"{0}\" changed to \"{1}\"", _PropertyName, _NewValue);
        }
    }
}
