// Stand-in for DevExpress WinForms (DevExpress.XtraEditors: combo box, lookup, MRU, image combo, checked combo editors), written from the suite's callers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    // the list drops on a press of the left button only, as the real combo's (and Windows'): Mono's combo box drops it on a press
    // of any button on its arrow, and the handler in CreateTextPart on any press
    sealed class LeftButtonComboBox : ComboBox { protected override void OnMouseDown(MouseEventArgs e) { if (e.Button == MouseButtons.Left) base.OnMouseDown(e); } }
    /// <summary>Combo box editor over a WinForms ComboBox filled from Properties.Items; EditValue is the chosen item (or the typed text).</summary>
    public class PopupBaseAutoSearchEdit : PopupBaseEdit
    {
        protected ComboBox combo;
        int lastIndex = -1;
        protected override Control CreateTextPart()
        {
            combo = new LeftButtonComboBox { DropDownStyle = ComboBoxStyle.DropDown, IntegralHeight = false };
            combo.SelectedIndexChanged += (s, e) => { if (!updatingDisplay) OnComboIndexChanged(); };
            combo.TextChanged += (s, e) => { if (!updatingDisplay && combo.SelectedIndex < 0) OnTextPartChanged(); };
            combo.DropDown += (s, e) => { if (Properties.RaiseQueryPopUp(this)) Properties.RaisePopup(this); };
            combo.DropDownClosed += (s, e) => { Properties.RaiseCloseUp(this, new CloseUpEventArgs(true, EditValue)); Properties.RaiseClosed(this, new ClosedEventArgs(PopupCloseMode.Normal)); };
            combo.KeyPress += (s, e) => { if (Properties.TextEditStyle != TextEditStyles.Standard || Properties.ReadOnly) e.Handled = true; };
            combo.KeyDown += (s, e) => { if (Properties.ReadOnly && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Delete)) e.Handled = true; };
            combo.KeyDown += (s, e) => { if (e.KeyCode == Keys.F4 && !e.Alt && !Properties.ReadOnly) { combo.DroppedDown = !combo.DroppedDown; e.Handled = true; } };  // F4 opens the list, as Alt+Down does
            combo.MouseDown += (s, e) => { if (Properties.TextEditStyle != TextEditStyles.Standard && !Properties.ReadOnly && !combo.DroppedDown) combo.DroppedDown = true; };
            return combo;
        }
        protected override bool IsBuiltInButton(EditorButton b) { return b.Kind == ButtonPredefines.Combo || b.Kind == ButtonPredefines.DropDown || b.Kind == ButtonPredefines.Down; }
        protected override string PartText
        {
            get { return combo != null ? combo.Text : ""; }
            set { if (combo != null && combo.Text != value) combo.Text = value; }
        }
        /// <summary>Items shown in the list (their text).</summary>
        protected virtual IList ListItems { get { return new ArrayList(); } }
        protected virtual bool SortedList { get { return false; } }
        protected virtual void SortItems() { }
        protected virtual void RaiseSelectedIndexChanged() { }
        protected virtual string ItemText(object item) { return Convert.ToString(item); }
        protected virtual object ItemValue(object item) { return item; }
        protected virtual int IndexOfValue(object value) { var l = ListItems; for (int i = 0; i < l.Count; i++) if (Equals(ItemValue(l[i]), value)) return i; return -1; }
        void RefillList()
        {
            if (combo == null) return;
            updatingDisplay = true;
            try
            {
                combo.BeginUpdate();
                combo.Items.Clear();
                var l = ListItems;
                var texts = new object[l.Count];
                for (int i = 0; i < l.Count; i++) texts[i] = new ListEntry(ItemText(l[i]));
                combo.Items.AddRange(texts);
                combo.MaxDropDownItems = Math.Max(1, DropDownRows);
                combo.EndUpdate();
            }
            finally { updatingDisplay = false; }
        }
        protected virtual int DropDownRows { get { return 7; } }
        protected virtual void ApplyPropertiesDraw(ComboBox c) { }
        sealed class ListEntry { readonly string t; public ListEntry(string t) { this.t = t; } public override string ToString() { return t; } }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (combo == null) return;
            if (SortedList) SortItems();
            RefillList();
            combo.Enabled = Properties.Enabled;
            ApplyPropertiesDraw(combo);
            combo.FlatStyle = Properties.BorderStyle == BorderStyles.NoBorder ? FlatStyle.Flat : FlatStyle.Standard;
            var ap = Properties.Appearance;
            if (ap.Options.UseBackColor && !ap.BackColor.IsEmpty && ap.BackColor.A == 255) combo.BackColor = ap.BackColor;
        }
        void OnComboIndexChanged()
        {
            int i = combo.SelectedIndex;
            if (i < 0) return;
            var l = ListItems;
            if (i >= l.Count) return;
            if (Properties.ReadOnly) { UpdateDisplay(); return; }
            if (SetEditValue(ItemValue(l[i]), true)) FireIndex();
        }
        void FireIndex() { int i = SelectedIndex; if (i != lastIndex) { lastIndex = i; RaiseSelectedIndexChanged(); OnSelectedIndexChanged(); } }
        protected virtual void OnSelectedIndexChanged() { }
        protected override void UpdateDisplay()
        {
            if (combo == null) { base.UpdateDisplay(); return; }
            updatingDisplay = true;
            try
            {
                int i = IndexOfValue(EditValue);
                if (i >= 0 && i < combo.Items.Count) { if (combo.SelectedIndex != i) combo.SelectedIndex = i; }
                else { if (combo.SelectedIndex != -1) combo.SelectedIndex = -1; PartText = DisplayText; }
            }
            finally { updatingDisplay = false; }
        }
        protected override void OnEditValueChanged() { base.OnEditValueChanged(); FireIndex(); }
        public int SelectedIndex
        {
            get { return IndexOfValue(EditValue); }
            set { var l = ListItems; EditValue = value >= 0 && value < l.Count ? ItemValue(l[value]) : null; }
        }
        public object SelectedItem
        {
            get { int i = SelectedIndex; return i >= 0 ? ListItems[i] : EditValue; }
            set { EditValue = value == null ? null : ItemValue(value); }
        }
        public override bool IsPopupOpen { get { return combo != null && combo.DroppedDown; } }
        public override void ShowPopup() { if (combo != null) combo.DroppedDown = true; }
        public override void ClosePopup() { if (combo != null) combo.DroppedDown = false; }
        public override void SelectAll() { combo?.SelectAll(); }
    }

    /// <summary>Combo box editor filled from Properties.Items.</summary>
    public class ComboBoxEdit : PopupBaseAutoSearchEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemComboBox(); }
        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }
        protected override IList ListItems { get { return Properties.Items; } }
        protected override int DropDownRows { get { return Properties.DropDownRows; } }
        protected override bool SortedList { get { return Properties.Sorted && Properties.Items.Count > 1; } }
        protected override void RaiseSelectedIndexChanged() { Properties.RaiseSelectedIndexChanged(this); }
        bool sorting;
        protected override void SortItems()
        {
            if (sorting) return;
            sorting = true;
            try
            {
                var arr = new object[Properties.Items.Count]; ((ICollection)Properties.Items).CopyTo(arr, 0);
                var texts = Array.ConvertAll(arr, ItemText);
                Array.Sort(texts, arr, StringComparer.CurrentCulture);
                bool same = true; for (int i = 0; i < arr.Length; i++) if (!ReferenceEquals(arr[i], Properties.Items[i])) same = false;
                if (!same) { Properties.Items.BeginUpdate(); Properties.Items.Clear(); Properties.Items.AddRange(arr); Properties.Items.EndUpdate(); }
            }
            finally { sorting = false; }
        }
        public event EventHandler SelectedIndexChanged { add { Properties.SelectedIndexChanged += value; } remove { Properties.SelectedIndexChanged -= value; } }
        public event EventHandler SelectedValueChanged { add { Properties.SelectedValueChanged += value; } remove { Properties.SelectedValueChanged -= value; } }
    }

    /// <summary>Combo box that remembers the texts entered (most recently used first).</summary>
    public class MRUEdit : ComboBoxEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemMRUEdit(); }
        public new RepositoryItemMRUEdit Properties { get { return (RepositoryItemMRUEdit)base.Properties; } }
        protected override void OnValidated(EventArgs e) { base.OnValidated(e); AddToMRU(EditValue); }
        public event AddingMRUItemEventHandler AddingMRUItem { add { Properties.AddingMRUItem += value; } remove { Properties.AddingMRUItem -= value; } }
        public event RemovingMRUItemEventHandler RemovingMRUItem { add { Properties.RemovingMRUItem += value; } remove { Properties.RemovingMRUItem -= value; } }
        void AddToMRU(object v)
        {
            if (v == null || Convert.ToString(v).Length == 0) return;
            var items = Properties.Items;
            int i = items.IndexOf(v);
            if (i == 0) return;
            if (i < 0 && !Properties.RaiseAddingMRUItem(this, v)) return;
            items.BeginUpdate();
            if (i > 0) items.Remove(v);
            items.Insert(0, v);
            while (Properties.MaxItemCount > 0 && items.Count > Properties.MaxItemCount) items.RemoveAt(items.Count - 1);
            items.EndUpdate();
        }
    }

    /// <summary>Combo box whose items carry a value and a description; EditValue is the value.</summary>
    public class ImageComboBoxEdit : ComboBoxEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemImageComboBox(); }
        public new RepositoryItemImageComboBox Properties { get { return (RepositoryItemImageComboBox)base.Properties; } }
        /// <summary>
        /// The list shows only each item's Description. ImageIndex and any image list are never
        /// drawn here, while the DevExpress image combo paints each item's image next to its
        /// description.
        /// </summary>
        protected override string ItemText(object item) { var i = item as ImageComboBoxItem; return i != null ? i.Description : base.ItemText(item); }
        protected override object ItemValue(object item) { var i = item as ImageComboBoxItem; return i != null ? i.Value : item; }
        public new ImageComboBoxItem SelectedItem { get { int i = SelectedIndex; return i >= 0 ? Properties.Items[i] : null; } set { EditValue = value?.Value; } }
    }

    /// <summary>Lookup editor over a ComboBox listing the data source rows; EditValue is the ValueMember of the chosen row.</summary>
    public class LookUpEditBase : PopupBaseAutoSearchEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemLookUpEditBase(); }
        public new RepositoryItemLookUpEditBase Properties { get { return (RepositoryItemLookUpEditBase)base.Properties; } }
    }

    public class LookUpEdit : LookUpEditBase
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemLookUpEdit(); }
        public new RepositoryItemLookUpEdit Properties { get { return (RepositoryItemLookUpEdit)base.Properties; } }
        protected override IList ListItems { get { return Properties.GetRows(); } }
        /// <summary>
        /// Each row appears in the list as one line of text, taken from DisplayMember, else the
        /// first visible column, else ValueMember. The DevExpress lookup instead drops down a grid
        /// with column headers and one cell per visible column.
        /// </summary>
        string DisplayField { get { var p = Properties; if (!string.IsNullOrEmpty(p.DisplayMember)) return p.DisplayMember; foreach (var c in p.Columns) if (c.Visible) return c.FieldName; return p.ValueMember; } }
        protected override string ItemText(object row) { return Convert.ToString(RepositoryItemLookUpEditBase.GetMember(row, DisplayField)); }
        protected override object ItemValue(object row) { return RepositoryItemLookUpEditBase.GetMember(row, Properties.ValueMember); }
        protected override int IndexOfValue(object value) { return Properties.GetIndexByKeyValue(value); }
        protected override int DropDownRows { get { return Properties.DropDownRows; } }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (combo != null) combo.DropDownStyle = ComboBoxStyle.DropDownList;
        }
        public override string DisplayText
        {
            get
            {
                int i = IndexOfValue(EditValue);
                return i >= 0 ? ItemText(ListItems[i]) : Properties.GetDisplayText(Properties.DisplayFormat, EditValue);
            }
        }
        public int ItemIndex { get { return SelectedIndex; } set { SelectedIndex = value; } }
        public object GetSelectedDataRow() { int i = SelectedIndex; return i >= 0 ? ListItems[i] : null; }
        public event DevExpress.XtraEditors.Popup.LookUpCustomDrawCellEventHandler CustomDrawCell { add { Properties.CustomDrawCell += value; } remove { Properties.CustomDrawCell -= value; } }
        /// <summary>Rows are drawn by the handler of CustomDrawCell when there is one.</summary>
        protected override void ApplyPropertiesDraw(ComboBox c)
        {
            bool custom = Properties.HasCustomDrawCell;
            c.DrawMode = custom ? DrawMode.OwnerDrawFixed : DrawMode.Normal;
            if (!custom || drawHooked) return;
            drawHooked = true;
            c.DrawItem += (s, e) =>
            {
                e.DrawBackground();
                if (e.Index < 0 || e.Index >= ListItems.Count) return;
                var row = ListItems[e.Index];
                var a = new DevExpress.XtraEditors.Popup.LookUpCustomDrawCellArgs(e.Graphics, e.Bounds, row, ItemText(row)) { RowKey = ItemValue(row) };
                Properties.RaiseCustomDrawCell(this, a);
                if (!a.Handled) TextRenderer.DrawText(e.Graphics, a.DisplayText, e.Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
                e.DrawFocusRectangle();
            };
        }
        bool drawHooked;
    }

    /// <summary>Editor whose drop-down lists check items; EditValue is the checked values joined by the separator.</summary>
    public class CheckedComboBoxEdit : PopupBaseEdit
    {
        ContextMenuStrip menu;
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemCheckedComboBoxEdit(); }
        public new RepositoryItemCheckedComboBoxEdit Properties { get { return (RepositoryItemCheckedComboBoxEdit)base.Properties; } }
        protected override void ApplyProperties() { base.ApplyProperties(); if (box != null) box.ReadOnly = true; }
        protected override void OnClickButton(EditorButton button) { ShowPopup(); }
        string Sep { get { return Properties.SeparatorChar + " "; } }
        /// <summary>
        /// The drop-down here is a ContextMenuStrip of checkable menu items rather than the checked
        /// list box popup of the DevExpress editor. EditValue is rebuilt from the checks only when
        /// the menu closes.
        /// </summary>
        public override void ShowPopup()
        {
            if (Properties.ReadOnly || !Properties.RaiseQueryPopUp(this)) return;
            SyncChecksFromValue();
            menu = new ContextMenuStrip();
            var items = Properties.Items;
            for (int i = 0; i < items.Count; i++)
            {
                var it = items[i]; int idx = i;
                var mi = new ToolStripMenuItem(it.ToString()) { CheckOnClick = true, Checked = it.CheckState == CheckState.Checked, Enabled = it.Enabled };
                mi.CheckedChanged += (s, e) => { it.CheckState = mi.Checked ? CheckState.Checked : CheckState.Unchecked; Properties.RaiseItemCheck(this, new DevExpress.XtraEditors.Controls.ItemCheckEventArgs(idx, it.CheckState)); };
                menu.Items.Add(mi);
            }
            menu.Closing += (s, e) => { if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked) e.Cancel = true; };
            menu.Closed += (s, e) => { SetEditValue(BuildValue(), true); Properties.RaiseCloseUp(this, new CloseUpEventArgs(true, EditValue)); Properties.RaiseClosed(this, new ClosedEventArgs(PopupCloseMode.Normal)); };
            Properties.RaisePopup(this);
            menu.Show(this, new Point(0, Height));
        }
        public override void ClosePopup() { menu?.Close(); }
        public override bool IsPopupOpen { get { return menu != null && menu.Visible; } }
        string BuildValue()
        {
            var parts = new System.Collections.Generic.List<string>();
            foreach (CheckedListBoxItem i in Properties.Items) if (i.CheckState == CheckState.Checked) parts.Add(Convert.ToString(i.Value));
            return string.Join(Sep, parts);
        }
        void SyncChecksFromValue()
        {
            var vals = new System.Collections.Generic.HashSet<string>();
            foreach (var s in Convert.ToString(EditValue).Split(Properties.SeparatorChar)) vals.Add(s.Trim());
            foreach (CheckedListBoxItem i in Properties.Items) i.CheckState = vals.Contains(Convert.ToString(i.Value).Trim()) ? CheckState.Checked : CheckState.Unchecked;
        }
        public override string DisplayText
        {
            get
            {
                var vals = Convert.ToString(EditValue).Split(Properties.SeparatorChar);
                var parts = new System.Collections.Generic.List<string>();
                foreach (var s in vals) { var t = s.Trim(); if (t.Length == 0) continue; int i = Properties.Items.IndexOf(t); if (i < 0) foreach (CheckedListBoxItem it in Properties.Items) if (Convert.ToString(it.Value) == t) { i = 0; parts.Add(it.ToString()); break; } if (i < 0) parts.Add(t); else if (!parts.Contains(Properties.Items[i].ToString()) && Convert.ToString(Properties.Items[i].Value) == t) parts.Add(Properties.Items[i].ToString()); }
                return string.Join(Sep, parts);
            }
        }
        public void SetEditValue(object value) { EditValue = value; }
        public void CheckAll() { foreach (CheckedListBoxItem i in Properties.Items) i.CheckState = CheckState.Checked; SetEditValue(BuildValue(), false); }
    }
}
