// Stand-in for DevExpress WinForms (DevExpress.Data.UnboundSource: a virtual list whose cell values come from events), written from the suite's callers.
// Bound controls read cells through the property descriptors; a read raises ValueNeeded, a write raises ValuePushed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DevExpress.Data
{
    public class UnboundSourceProperty
    {
        public UnboundSourceProperty() { }
        public UnboundSourceProperty(string name) { Name = name; DisplayName = name; }
        public UnboundSourceProperty(string name, Type propertyType) : this(name) { PropertyType = propertyType; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public Type PropertyType { get; set; } = typeof(object);
        public object UserTag { get; set; }
    }

    public class UnboundSourcePropertyCollection : Collection<UnboundSourceProperty>
    {
        readonly UnboundSource owner;
        internal UnboundSourcePropertyCollection(UnboundSource owner) { this.owner = owner; }
        public UnboundSourceProperty this[string name] { get { foreach (var p in this) if (p.Name == name) return p; return null; } }
        public void AddRange(IEnumerable<UnboundSourceProperty> props) { foreach (var p in props) Items.Add(p); owner.OnSchemaChanged(); }
        public void ClearAndAddRange(IEnumerable<UnboundSourceProperty> props) { Items.Clear(); AddRange(props); }
        protected override void InsertItem(int index, UnboundSourceProperty item) { base.InsertItem(index, item); owner.OnSchemaChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); owner.OnSchemaChanged(); }
        protected override void ClearItems() { base.ClearItems(); owner.OnSchemaChanged(); }
    }

    public class UnboundSourceValueNeededEventArgs : EventArgs
    {
        public UnboundSourceValueNeededEventArgs(int rowIndex, UnboundSourceProperty property) { RowIndex = rowIndex; Property = property; }
        public int RowIndex { get; }
        public UnboundSourceProperty Property { get; }
        public string PropertyName { get { return Property?.Name; } }
        public object Value { get; set; }
        public object Tag { get { return Property?.UserTag; } }
    }
    public class UnboundSourceValuePushedEventArgs : EventArgs
    {
        public UnboundSourceValuePushedEventArgs(int rowIndex, UnboundSourceProperty property, object value) { RowIndex = rowIndex; Property = property; Value = value; }
        public int RowIndex { get; }
        public UnboundSourceProperty Property { get; }
        public string PropertyName { get { return Property?.Name; } }
        public object Value { get; }
        public object Tag { get { return Property?.UserTag; } }
    }

    /// <summary>A list of Count rows whose columns are Properties; values come from ValueNeeded and go to ValuePushed.</summary>
    public class UnboundSource : Component, IBindingList, ITypedList
    {
        int count;
        public UnboundSource() { Properties = new UnboundSourcePropertyCollection(this); }
        public UnboundSource(IContainer container) : this() { container?.Add(this); }
        public UnboundSourcePropertyCollection Properties { get; }
        public int Count { get { return count; } set { SetRowCount(value); } }
        public void SetRowCount(int rows) { count = Math.Max(0, rows); ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, -1)); }
        public void Reset() { ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, -1)); }
        public event EventHandler<UnboundSourceValueNeededEventArgs> ValueNeeded;
        public event EventHandler<UnboundSourceValuePushedEventArgs> ValuePushed;
        public event ListChangedEventHandler ListChanged;
        internal void OnSchemaChanged() { ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, -1)); }

        internal object GetValue(int row, UnboundSourceProperty p) { var a = new UnboundSourceValueNeededEventArgs(row, p); ValueNeeded?.Invoke(this, a); return a.Value; }
        internal void SetValue(int row, UnboundSourceProperty p, object value) { ValuePushed?.Invoke(this, new UnboundSourceValuePushedEventArgs(row, p, value)); ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemChanged, row)); }

        /// <summary>One row of the source.</summary>
        public sealed class Row { internal Row(UnboundSource s, int i) { Source = s; Index = i; } internal UnboundSource Source; public int Index { get; } }
        sealed class Descriptor : PropertyDescriptor
        {
            readonly UnboundSourceProperty p;
            public Descriptor(UnboundSourceProperty p) : base(p.Name ?? "", null) { this.p = p; }
            public override string DisplayName { get { return p.DisplayName ?? p.Name; } }
            public override Type ComponentType { get { return typeof(Row); } }
            public override bool IsReadOnly { get { return false; } }
            public override Type PropertyType { get { return p.PropertyType ?? typeof(object); } }
            public override bool CanResetValue(object component) { return false; }
            public override object GetValue(object component) { var r = (Row)component; return r.Source.GetValue(r.Index, p); }
            public override void SetValue(object component, object value) { var r = (Row)component; r.Source.SetValue(r.Index, p, value); }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            var l = new List<PropertyDescriptor>(); foreach (var p in Properties) l.Add(new Descriptor(p));
            return new PropertyDescriptorCollection(l.ToArray());
        }
        public string GetListName(PropertyDescriptor[] listAccessors) { return ""; }

        object IList.this[int index] { get { return new Row(this, index); } set { } }
        bool IList.IsReadOnly { get { return false; } }
        bool IList.IsFixedSize { get { return false; } }
        int ICollection.Count { get { return count; } }
        object ICollection.SyncRoot { get { return this; } }
        bool ICollection.IsSynchronized { get { return false; } }
        int IList.Add(object value) { SetRowCount(count + 1); return count - 1; }
        void IList.Clear() { SetRowCount(0); }
        bool IList.Contains(object value) { return value is Row r && r.Source == this && r.Index < count; }
        int IList.IndexOf(object value) { return value is Row r && r.Source == this ? r.Index : -1; }
        void IList.Insert(int index, object value) { SetRowCount(count + 1); }
        void IList.Remove(object value) { SetRowCount(count - 1); }
        void IList.RemoveAt(int index) { SetRowCount(count - 1); }
        void ICollection.CopyTo(Array array, int index) { for (int i = 0; i < count; i++) array.SetValue(new Row(this, i), index + i); }
        IEnumerator IEnumerable.GetEnumerator() { for (int i = 0; i < count; i++) yield return new Row(this, i); }
        bool IBindingList.AllowNew { get { return false; } }
        bool IBindingList.AllowEdit { get { return true; } }
        bool IBindingList.AllowRemove { get { return false; } }
        bool IBindingList.SupportsChangeNotification { get { return true; } }
        bool IBindingList.SupportsSearching { get { return false; } }
        bool IBindingList.SupportsSorting { get { return false; } }
        bool IBindingList.IsSorted { get { return false; } }
        PropertyDescriptor IBindingList.SortProperty { get { return null; } }
        ListSortDirection IBindingList.SortDirection { get { return ListSortDirection.Ascending; } }
        object IBindingList.AddNew() { SetRowCount(count + 1); return new Row(this, count - 1); }
        void IBindingList.AddIndex(PropertyDescriptor property) { }
        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) { }
        int IBindingList.Find(PropertyDescriptor property, object key) { return -1; }
        void IBindingList.RemoveIndex(PropertyDescriptor property) { }
        void IBindingList.RemoveSort() { }
    }
}
