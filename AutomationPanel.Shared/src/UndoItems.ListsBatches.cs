/*
 * Defines undo items that replay recorded changes to objects and lists through UndoRedo(bool),
 * where true means undo and false means redo. Property items write old or new values back, and
 * list items insert, remove or replace entries by stored value or index. UndoItemBatch and
 * UndoPropertyChangeMany group items into one step that replays in add order on redo and in
 * reverse on undo. Some items take an associated UndoManager and item, register the item with that
 * manager at construction, and replay the manager alongside themselves. RemoveObject and
 * ContainsObject let callers find or strip the steps tied to a given object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Console.Shared
{
    public class UndoComboBoxPropertyChange : UndoPropertyChange
    {
        private object _edit;

        private string _editProperty;

        private object _oldValue;

        private object _newValue;

        /// <summary>
        /// OldValue and NewValue must be non-null and expose a readable public property named
        /// PropertyName. That property's values are read by reflection and passed to the base,
        /// while the whole objects are kept for the edit. For example, with PropertyName Id, items
        /// {Id 3} and {Id 5} give the base 3 and 5.
        /// </summary>
        public UndoComboBoxPropertyChange(object Edit, string EditProperty, object Object, string PropertyName, object OldValue, object NewValue, UndoManager managerAssoc = null, IUndoItem itemAssoc = null) : 
                base(Object, PropertyName, OldValue.GetType().GetProperty(PropertyName).GetValue(OldValue), NewValue.GetType().GetProperty(PropertyName).GetValue(NewValue), managerAssoc, itemAssoc)
        {
            _edit = Edit;
            _editProperty = EditProperty;
            _oldValue = OldValue;
            _newValue = NewValue;

        }

        public object Edit => _edit;

        public object EditProperty => _editProperty;

        public object OldValue => _oldValue;

        public object NewValue => _newValue;

        public override bool UndoRedo(bool Undo)
        {
            // The base restores the bound object's property first, then the edit is updated. A
            // missing EditProperty or a failing setter is skipped silently, and the item still
            // reports true.
            base.UndoRedo(Undo);

            object v = Undo? _oldValue : _newValue;
            // update combobox
            PropertyInfo prop = _edit.GetType().GetProperty(_editProperty);

            if (prop != null)
            {
                try
                {
                    prop.SetValue(_edit, v, null);
                }
                catch (System.Exception)
                {
                }
            }

            return true;
        }

    }

    /// <summary>
    /// Groups many property changes into one undo step, replayed in the order they were added on
    /// redo and in reverse order on undo.
    /// </summary>
    public class UndoPropertyChangeMany : IUndoItemObject, IUndoItem, IUndoItemsObject
    {
        object IUndoItemObject.Object => _Object;

        private object _Object;

        private List<UndoPropertyChange> _List = new List<UndoPropertyChange>();

        public UndoPropertyChangeMany(object oItem = null)
        {
            _Object = oItem;
        }

        public void Add(object Object, string PropertyName, object OldValue, object NewValue)
        {
            _List.Add(new UndoPropertyChange(Object, PropertyName, OldValue, NewValue));
        }

        public bool ContainsObject(object Object)
        {
            foreach (UndoPropertyChange upc in _List)
            {
                // This is a reference comparison, since both sides are typed object.
                if (upc.Object == Object)
                    return true;
            }
            return false;
        }

        public bool UndoRedo(bool Undo)
        {
                // Each change runs in its own try block, so one failing change does not stop the
                // rest, and the step reports true regardless.
                foreach (UndoPropertyChange upc in Undo ? Enumerable.Reverse(_List) : _List)
                {
                    try
                    {
                        upc.UndoRedo(Undo);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            return true;
        }

        /// <summary>
        /// Drops every change recorded for o. With bUndo set, each change is reverted first, so the
        /// object is left at its old values. Returns whether any change matched.
        /// </summary>
        public bool RemoveObject(object o, bool bUndo)
        {
            var items = _List.FindAll(x => x.Object == o);
            foreach (var x in items)
            {
                if (bUndo)
                    x.UndoRedo(true);
                _List.Remove(x);

            }
            return items.Count > 0;
        }

        /// <summary>
        /// Returns a snapshot array, so later Add or RemoveObject calls do not change it.
        /// </summary>
        public IUndoItem[] SubItems => _List.ToArray();
    }


    public class UndoListReplaceItem<T> : IUndoItem
    {
        private BindingListEx<T> _List;

        private T _OldItem;
        private T _NewItem;

        public UndoListReplaceItem(BindingListEx<T> List, T OldItem, T NewItem)
        {
            _List = List;
            _OldItem = OldItem;
            _NewItem = NewItem;
        }

        /// <summary>
        /// The item is found by equality wherever it now sits. Undo swaps the new item back to the
        /// old one, and redo swaps the old item for the new one.
        /// </summary>
        public bool UndoRedo(bool Undo)
        {
            T SearchItem = Undo ? _NewItem : _OldItem;
            T ReplaceItem = Undo ? _OldItem : _NewItem;
            int Index = _List.IndexOf(SearchItem);
            _List[Index] = ReplaceItem;
            return true;
        }

    }

    public class UndoListReplace<T> : IUndoItem
    {
        private BindingListEx<T> _List;

        private List<T> _OldList;
        private List<T> _NewList;

        /// <summary>
        /// The current contents are copied at construction, so this must be created before the list
        /// is changed. NewList is copied too, so later changes to the source sequence are not seen.
        /// </summary>
        public UndoListReplace(BindingListEx<T> List, IEnumerable<T> NewList)
        {
            _List = List;
            _OldList = new List<T>();
            _OldList.AddRange(List);
            _NewList = new List<T>();
            _NewList.AddRange(NewList);
        }

        /// <summary>
        /// Both directions rebuild the whole list by clearing it and adding the saved items one by
        /// one.
        /// </summary>
        public bool UndoRedo(bool Undo)
        {
            _List.Clear();
            foreach (T Item in Undo ? _OldList : _NewList)
                _List.Add(Item);
            return true;
        }

    }



    public class UndoListAddRemoveMany<T> : IUndoItemObject
    {
        private object _Object;
        object IUndoItemObject.Object => _Object;

        public UndoListAddRemoveMany(IList<T> List, bool Add, List<KeyValuePair<T, int>> Items, object oItem = null)
        {
            _Object = oItem;
            _List = List;
            _Add = Add;

            // For an add, the caller's list and order are used as given, so the caller must order
            // the pairs to suit the insert and remove loops.
            if (Add)
                _Items = Items;
            else
            {
                // The pairs are sorted by index descending (y.Value - x.Value), so removal walks
                // from high to low and no removal shifts a later index. Example: items removed at
                // 1 and 4 sort to [4,1]; redo removes 4 then 1, and undo walks backwards,
                // inserting at 1 then 4, which restores both positions.
                _Items = Clonable.Clone(Items);

                _Items.Sort(delegate (KeyValuePair<T, int> x, KeyValuePair<T, int> y)
                {
                    return y.Value - x.Value;
                });
            }
        }

        private IList<T> _List;

        private bool _Add;
        private List<KeyValuePair<T, int>> _Items;

        public bool UndoRedo(bool Undo)
        {
            // Inserts when redoing an add or undoing a removal; otherwise removes by stored index.
            if ((_Add && !Undo) || (!_Add && Undo))
            {
                for (int i = _Items.Count - 1; i >= 0; i--)
                    _List.Insert(_Items[i].Value, _Items[i].Key);
            }
            else
            {
                for (int i = 0; i < _Items.Count; i++)
                {
                    _List.RemoveAt(_Items[i].Value);
                }
            }
            return true;
        }

    }


    public class UndoListAddRemove<T> : IUndoItem
    {
        private IList<T> _List;

        private bool _Add;
        private T _Item;
        private int _Index;

        /// <summary>
        /// For a removal, the index is read from the list here, so this must be created while the
        /// item is still in the list. If the item is not found, the index is -1 and undo appends
        /// it. For an add, an Index of -1 also means append.
        /// </summary>
        public UndoListAddRemove(IList<T> List, bool Add, T Item, int Index = -1)
        {
            _List = List;
            _Add = Add;
            _Item = Item;
            if (!_Add)
                _Index = _List.IndexOf(_Item);
            else
                _Index = Index;
        }

        public bool UndoRedo(bool Undo)
        {
            // The remove branch removes by value, taking the first equal entry rather than using
            // the stored index.
            if ((_Add && !Undo) || (!_Add && Undo))
            {
                if (_Index < 0)
                    _List.Add(_Item);
                else
                {
                    int iIndex = _Index;
                    // Clamping to Count makes an index past the end of a shrunken list append;
                    // e.g. index 7 in a 5-item list inserts at 5.
                    if (iIndex > _List.Count)
                        iIndex = _List.Count;
                    _List.Insert(iIndex, _Item);
                }

            }
            else
                _List.Remove(_Item);
            return true;
        }

    }

    public class UndoListAddRemoveAssoc<T> : IUndoItemObject
    {
        public object Object => _Item;

        private IList<T> _List;

        private bool _Add;
        private T _Item;
        private int _Index;

        private UndoManager _managerAssoc;


        /// <summary>
        /// itemAssoc is registered with managerAssoc only when both are given, but managerAssoc is
        /// kept even without itemAssoc and is replayed on every UndoRedo.
        /// </summary>
        public UndoListAddRemoveAssoc(IList<T> List, bool Add, T Item, UndoManager managerAssoc, IUndoItem itemAssoc, int Index = -1)
        {
            _List = List;
            _Add = Add;
            _Item = Item;
            _managerAssoc = managerAssoc;
            if (!_Add)
                _Index = _List.IndexOf(_Item);
            else
                _Index = Index;

            if (managerAssoc != null)
            {

                if (itemAssoc != null)
                {
                    _managerAssoc = managerAssoc;
                    _managerAssoc?.Add(itemAssoc);
                }

            }
        }

        public bool UndoRedo(bool Undo)
        {
            if ((_Add && !Undo) || (!_Add && Undo))
            {
                if (_Index < 0)
                    _List.Add(_Item);
                else
                {
                    // The stored index is used as is, with no clamping to Count.
                    _List.Insert(_Index, _Item);
                }
            }
            else
                _List.Remove(_Item);

            // The associated manager is replayed after the list change, in the same direction.
            _managerAssoc?.UndoRedo(Undo);
            return true;
        }

        public bool IsAdd()
        {
            return _Add;
        }

        object IUndoItemObject.Object => _Item;
    }



    /// <summary>
    /// Collects items in a queue and replays them as one step, calling FireUndoCalled on the owning
    /// manager with each item right after that item runs.
    /// </summary>
    public class UndoItemBatch : IUndoItem, IUndoItemsObject
    {
        private UndoManager _UndoManager;

        /// <summary>
        /// Only when this is set does ContainsObject search the batch; otherwise it reports false.
        /// </summary>
        private bool _CheckSubItems;

        private Queue<IUndoItem> _items = new Queue<IUndoItem>();

        public UndoItemBatch(UndoManager UndoManager, bool CheckSubItems = false)
        {
            _UndoManager = UndoManager;
            _CheckSubItems = CheckSubItems;
        }

        public void AddUndoItem(IUndoItem item)
        {
            _items.Enqueue(item);
        }

        public bool UndoRedo(bool Undo)
        {
            if (Undo)
                foreach (IUndoItem item in _items.Reverse())
                {
                    item.UndoRedo(Undo);

                    _UndoManager.FireUndoCalled(Undo, item);
                }
            else
                foreach (IUndoItem item in _items)
                {
                    item.UndoRedo(Undo);

                    _UndoManager.FireUndoCalled(Undo, item);
                }
            return true;
        }


        public Queue<IUndoItem> Items => _items;

        public bool ContainsObject(object Object)
        {
            if (!_CheckSubItems)
                return false;

            // Looks only at direct items that expose an Object, not inside nested groups, and
            // compares by reference.
            foreach( var item in _items)
            {
                if (item is IUndoItemObject)
                    if (Object == (item as IUndoItemObject).Object)
                        return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the queue without the listed items, keeping the rest in order. A null or empty
        /// list leaves the queue unchanged.
        /// </summary>
        public void Remove(List<IUndoItem> listRemove)
        {
            if (listRemove == null || listRemove.Count == 0)
                return;
            var prev = new Queue<IUndoItem>(_items);
            _items.Clear();
            foreach (var item in prev)
            {
                if (!listRemove.Contains(item))
                    _items.Enqueue(item);
            }
        }

        /// <summary>
        /// Nested groups are asked to drop o, reverting it if bUndo is set. Direct items whose
        /// Object is o are collected and removed afterwards through Remove. Only nested removals
        /// set the result, so a direct match alone is removed but returns false.
        /// </summary>
        public bool RemoveObject(object o, bool bUndo)
        {
            bool bFound = false; 
            List<IUndoItem> listRemove = new List<IUndoItem>();
            // Walks newest first, so with bUndo the nested reverts happen in undo order.
            foreach (var item in _items.Reverse())
            {
                IUndoItemsObject items = item as IUndoItemsObject;
                if (items != null)
                {
                    foreach( var r in items.SubItems)
                    {
                        var p = (IUndoItemObject)r;
                        if (items.RemoveObject(o, bUndo))
                            bFound = true;
                    }
                }

                IUndoItemObject io = item as IUndoItemObject;
                if (io != null)
                {
                    if (o == io.Object)
                        listRemove.Add(item);
                }
            }
            Remove(listRemove);
            return bFound;
        }

        IUndoItem[] IUndoItemsObject.SubItems => _items.ToArray();
    }

    /// <summary>
    /// Changes nothing itself: UndoRedo only replays the associated manager, if there is one, and
    /// returns CanUndo as set by the constructor.
    /// </summary>
    public class UndoItemNull : IUndoItemObject
    {
        public bool CanUndo => _CanUndo;

        private bool _CanUndo = true;

        private object _Object;

        private UndoManager _Assoc;

        public UndoItemNull(bool bCanUndo = true, object Object = null, UndoManager Assoc = null, IUndoItem AssocItem = null)
        {
            _CanUndo = bCanUndo;
            _Object = Object;
            // Assoc is kept, and AssocItem registered with it, only when both are given.
            if (Assoc != null && AssocItem != null)
            {
                _Assoc = Assoc;
                _Assoc.Add(AssocItem);
            }
        }

        public bool UndoRedo(bool Undo)
        {
            _Assoc?.UndoRedo(Undo);
            return CanUndo;
        }

        object IUndoItemObject.Object => _Object;
    }
}
