/*
 * An ObservableCollection that sets a Changed flag when items are added, removed, moved or
 * replaced, or when any item it holds raises PropertyChanged. Item subscriptions follow
 * CollectionChanged: old items lose the handler and new items gain it. Changed starts false and
 * only callers reset it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;


namespace Console.Panels.Components
{ 
    public class ObservableCollectionWithItemNotify<T> : ObservableCollection<T>
        where T : INotifyPropertyChanged
    {
        public bool Changed { get; set; }

        public ObservableCollectionWithItemNotify()
            : base()
        {
            this.Changed = false;
            this.CollectionChanged += new NotifyCollectionChangedEventHandler(items_CollectionChanged);
        }

        public ObservableCollectionWithItemNotify(IEnumerable<T> collection)
            : base(collection)
        {
            this.Changed = false;
            this.CollectionChanged += new NotifyCollectionChangedEventHandler(items_CollectionChanged);
            // The base constructor copies these items before the CollectionChanged handler exists,
            // so they are subscribed here directly.
            foreach (T item in collection)
            {
                item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
            }
        }

        void items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e != null)
            {
                if (e.OldItems != null)
                {
                    foreach (T item in e.OldItems)
                    {
                        // A fresh delegate still unsubscribes, because delegates compare equal by
                        // target and method.
                        item.PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (T item in e.NewItems)
                    {
                        item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                    }
                }
            }
            // Set even for moves, which change no membership.
            this.Changed = true;
        }

        void item_PropertyChanged(object
            sender, PropertyChangedEventArgs e)
        {
            this.Changed = true;
        }
    }
}
