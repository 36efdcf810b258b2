// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.Controls: editor buttons, items and event args), written from the suite's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum SplitFixedPanel { None, Panel1, Panel2 }
    public enum SplitCollapsePanel { None, Panel1, Panel2 }
    public enum FindMode { Default, Always, FindClick }
    public enum DropDownArrowStyle { Default, Show, SplitButton, Hide }
    public enum NavigatorButtonsTextLocation { None, Begin, Center, End }
    public enum ShowDropDown { Never, SingleClick, DoubleClick }
    public enum BestFitMode { Default, BestFit, BestFitResizePopup }
    public enum SearchMode { OnlyInPopup, AutoFilter, AutoComplete, AutoSearch }
    public enum PopupCloseMode { Normal, Cancel, Immediate, ButtonClick, CloseUpKey }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph = -2, Ellipsis = 0, Down, Up, Left, Right, Combo, SpinUp, SpinDown, SpinLeft, SpinRight, Close, OK, Plus, Minus, Redo, Undo, Delete, Search, Clear, Separator, DropDown }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003, Office, Sunken = Style3D, Style = Default }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum CheckBoxStyle { Default, Custom, SvgCheckBox, SvgCheckBox1, SvgFlag1, SvgStar1, SvgToggle1, SvgRadio1, SvgRadio2, SvgThumb1, SvgYesNo, Radio, CheckBox }
    public enum CheckStyles { Standard, Radio, Style1, Style2, UserDefined }
    public enum ProgressViewStyle { Solid, Broken }
    public enum ExceptionMode { DisplayError, ThrowException, NoAction, Ignore }
    public enum PictureSizeMode { Clip, Stretch, Zoom, StretchHorizontal, StretchVertical, Squeeze }

    /// <summary>A button of a ButtonEdit; a click raises the editor's ButtonClick/ButtonPressed with this button.</summary>
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public EditorButton(ButtonPredefines kind, string caption) : this(kind) { Caption = caption; }
        /// <summary>
        /// The imageLocation and enableImageTransparency arguments are taken but never stored, so
        /// ImageLocation stays Default. The DevExpress button keeps the location it is given.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
            Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
            : this(kind, caption)
        { Width = width; Enabled = enabled; Visible = visible; IsLeft = isLeft; Image = image; Shortcut = shortcut; ToolTip = toolTip; Tag = tag; SuperTip = superTip; if (appearance != null) Appearance.Assign(appearance); }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
            Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, DefaultBoolean enableImageTransparency)
            : this(kind, caption, width, enabled, visible, isLeft, imageLocation, image, shortcut, appearance, toolTip, tag, superTip, false) { }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
            Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency, bool x)
            : this(kind, caption, width, enabled, visible, isLeft, imageLocation, image, shortcut, appearance, toolTip, tag, superTip, false) { }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
            Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency, DefaultBoolean x)
            : this(kind, caption, width, enabled, visible, isLeft, imageLocation, image, shortcut, appearance, toolTip, tag, superTip, false) { }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
            string image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
            : this(kind, caption, width, enabled, visible, isLeft, imageLocation, (Image)null, shortcut, appearance, toolTip, tag, superTip, false) { }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
            string image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, object enableImageTransparency, bool x)
            : this(kind, caption, width, enabled, visible, isLeft, imageLocation, (Image)null, shortcut, appearance, toolTip, tag, superTip, false) { }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
            object image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
            : this(kind, caption, width, enabled, visible, isLeft, imageLocation, image as Image, shortcut, appearance, toolTip, tag, superTip, false) { }
        public EditorButton(object tag, ButtonPredefines kind) : this(kind) { Tag = tag; }
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; } = "";
        public int Width { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool IsLeft { get; set; }
        public Image Image { get; set; }
        public KeyShortcut Shortcut { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public DevExpress.Utils.ImageOptions ImageOptions { get; } = new DevExpress.Utils.ImageOptions();
        public ImageLocation ImageLocation { get; set; }
        public int Index { get { return Collection == null ? -1 : Collection.IndexOf(this); } }
        internal EditorButtonCollection Collection { get; set; }
        /// <summary>
        /// Built-in kinds show a text character, or "...", as their face in this stub. DevExpress
        /// paints skin glyphs for them instead.
        /// </summary>
        internal string DisplayText
        {
            get
            {
                if (!string.IsNullOrEmpty(Caption)) return Caption;
                switch (Kind)
                {
                    case ButtonPredefines.Combo: case ButtonPredefines.Down: case ButtonPredefines.DropDown: return "\u25BE";
                    case ButtonPredefines.Up: case ButtonPredefines.SpinUp: return "\u25B4";
                    case ButtonPredefines.SpinDown: return "\u25BE";
                    case ButtonPredefines.Left: case ButtonPredefines.SpinLeft: return "\u25C2";
                    case ButtonPredefines.Right: case ButtonPredefines.SpinRight: return "\u25B8";
                    case ButtonPredefines.Close: case ButtonPredefines.Delete: case ButtonPredefines.Clear: return "\u00D7";
                    case ButtonPredefines.OK: return "OK";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Minus: return "-";
                    case ButtonPredefines.Search: return "?";
                    case ButtonPredefines.Glyph: return "";
                    default: return "...";
                }
            }
        }
    }

    public class EditorButtonCollection : CollectionBase
    {
        public event EventHandler CollectionChanged;
        public EditorButton this[int index] { get { return (EditorButton)List[index]; } }
        public int Add(EditorButton b) { return List.Add(b); }
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) List.Add(b); }
        public void Insert(int index, EditorButton b) { List.Insert(index, b); }
        public void Remove(EditorButton b) { List.Remove(b); }
        public int IndexOf(EditorButton b) { return List.IndexOf(b); }
        public bool Contains(EditorButton b) { return List.Contains(b); }
        public void Assign(EditorButtonCollection o) { Clear(); foreach (EditorButton b in o) Add(b); }
        protected override void OnInsertComplete(int index, object value) { ((EditorButton)value).Collection = this; CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void OnRemoveComplete(int index, object value) { CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void OnClearComplete() { CollectionChanged?.Invoke(this, EventArgs.Empty); }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public ChangingEventArgs(object oldValue, object newValue, bool cancel) : this(oldValue, newValue) { Cancel = cancel; }
        public object OldValue { get; }
        public object NewValue { get; set; }
    }
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }
    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    public class InvalidValueExceptionEventArgs : EventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, Exception e, object value) { ErrorText = errorText; Exception = e; Value = value; }
        public string ErrorText { get; set; }
        public Exception Exception { get; }
        public object Value { get; }
        public ExceptionMode ExceptionMode { get; set; }
        public string WindowCaption { get; set; }
        public string WindowText { get; set; }
    }
    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);

    public class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(PopupCloseMode mode) { CloseMode = mode; }
        public PopupCloseMode CloseMode { get; }
    }
    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

    public class CloseUpEventArgs : EventArgs
    {
        public CloseUpEventArgs(bool accept, object value) { AcceptValue = accept; Value = value; }
        public bool AcceptValue { get; set; }
        public object Value { get; set; }
        public PopupCloseMode CloseMode { get; set; }
    }
    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);


    public class AddingMRUItemEventArgs : CancelEventArgs
    {
        public AddingMRUItemEventArgs(object item) { Item = item; }
        public object Item { get; set; }
    }
    public delegate void AddingMRUItemEventHandler(object sender, AddingMRUItemEventArgs e);
    public class RemovingMRUItemEventArgs : CancelEventArgs
    {
        public RemovingMRUItemEventArgs(object item) { Item = item; }
        public object Item { get; }
    }
    public delegate void RemovingMRUItemEventHandler(object sender, RemovingMRUItemEventArgs e);

    public class BeforeShowMenuEventArgs : EventArgs
    {
        public BeforeShowMenuEventArgs(Utils.Menu.DXPopupMenu menu, System.Drawing.Point location) { Menu = menu; Location = location; }
        public Utils.Menu.DXPopupMenu Menu { get; }
        public System.Drawing.Point Location { get; }
    }
    public delegate void BeforeShowMenuEventHandler(object sender, BeforeShowMenuEventArgs e);

    public class ListBoxDrawItemEventArgs : EventArgs
    {
        public ListBoxDrawItemEventArgs(Graphics g, AppearanceObject appearance, Rectangle bounds, object item, int index, System.Windows.Forms.DrawItemState state)
        { Graphics = g; Appearance = appearance; Bounds = bounds; Item = item; Index = index; State = state; }
        public Graphics Graphics { get; }
        public AppearanceObject Appearance { get; }
        public Rectangle Bounds { get; }
        public object Item { get; }
        public int Index { get; }
        public System.Windows.Forms.DrawItemState State { get; }
        public bool Handled { get; set; }
    }
    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, System.Windows.Forms.CheckState state) { Index = index; State = state; }
        public int Index { get; }
        public System.Windows.Forms.CheckState State { get; }
    }
    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);
    public class ItemCheckingEventArgs : CancelEventArgs
    {
        public ItemCheckingEventArgs(int index, System.Windows.Forms.CheckState newValue, System.Windows.Forms.CheckState oldValue) { Index = index; NewValue = newValue; OldValue = oldValue; }
        public int Index { get; }
        public System.Windows.Forms.CheckState NewValue { get; set; }
        public System.Windows.Forms.CheckState OldValue { get; }
    }
    public delegate void ItemCheckingEventHandler(object sender, ItemCheckingEventArgs e);

    /// <summary>Items of a combo box editor; Changed tells the editor to refill its list.</summary>
    public class ComboBoxItemCollection : CollectionBase
    {
        int lockCount;
        public ComboBoxItemCollection() { }
        public ComboBoxItemCollection(object owner) { }
        public event EventHandler CollectionChanged;
        public object this[int index] { get { return List[index]; } set { List[index] = value; } }
        public int Add(object item) { return List.Add(item); }
        public void AddRange(object[] items) { BeginUpdate(); try { foreach (var i in items) List.Add(i); } finally { EndUpdate(); } }
        public void AddRange(ICollection items) { BeginUpdate(); try { foreach (var i in items) List.Add(i); } finally { EndUpdate(); } }
        public void Insert(int index, object item) { List.Insert(index, item); }
        public void Remove(object item) { List.Remove(item); }
        public bool Contains(object item) { return List.Contains(item); }
        public int IndexOf(object item) { return List.IndexOf(item); }
        public void BeginUpdate() { lockCount++; }
        public void EndUpdate() { if (--lockCount <= 0) { lockCount = 0; Fire(); } }
        public void CancelUpdate() { lockCount = 0; }
        public void Assign(ComboBoxItemCollection o) { BeginUpdate(); Clear(); foreach (var i in o) List.Add(i); EndUpdate(); }
        void Fire() { if (lockCount == 0) CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void OnInsertComplete(int index, object value) { Fire(); }
        protected override void OnRemoveComplete(int index, object value) { Fire(); }
        protected override void OnSetComplete(int index, object oldValue, object newValue) { Fire(); }
        protected override void OnClearComplete() { Fire(); }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem() { }
        public ImageComboBoxItem(object value) { Value = value; Description = Convert.ToString(value); }
        public ImageComboBoxItem(object value, int imageIndex) : this(value) { ImageIndex = imageIndex; }
        public ImageComboBoxItem(string description, object value) { Description = description; Value = value; }
        public ImageComboBoxItem(string description, object value, int imageIndex) : this(description, value) { ImageIndex = imageIndex; }
        public ImageComboBoxItem(string description, int imageIndex) : this(description, (object)description, imageIndex) { }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; } = -1;
        public override string ToString() { return Description; }
    }
    public class ImageComboBoxItemCollection : ComboBoxItemCollection
    {
        public new ImageComboBoxItem this[int index] { get { return (ImageComboBoxItem)base[index]; } }
        public ImageComboBoxItem GetItem(object value) { foreach (ImageComboBoxItem i in this) if (Equals(i.Value, value)) return i; return null; }
    }

    public class CheckedListBoxItem
    {
        public CheckedListBoxItem() { }
        public CheckedListBoxItem(object value) { Value = value; }
        public CheckedListBoxItem(object value, bool isChecked) : this(value) { CheckState = isChecked ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked; }
        public CheckedListBoxItem(object value, string description) : this(value) { Description = description; }
        public CheckedListBoxItem(object value, string description, System.Windows.Forms.CheckState state) : this(value, description) { CheckState = state; }
        public CheckedListBoxItem(object value, string description, System.Windows.Forms.CheckState state, bool enabled) : this(value, description, state) { Enabled = enabled; }
        public CheckedListBoxItem(object value, System.Windows.Forms.CheckState state) : this(value) { CheckState = state; }
        public object Value { get; set; }
        public string Description { get; set; }
        public System.Windows.Forms.CheckState CheckState { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public override string ToString() { return Description ?? Convert.ToString(Value); }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public RadioGroupItem(object value, string description, bool enabled) : this(value, description) { Enabled = enabled; }
        public RadioGroupItem(object value, string description, bool enabled, object tag) : this(value, description, enabled) { Tag = tag; }
        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
    }
    /// <summary>
    /// Only the Add, AddRange and Clear shown here raise CollectionChanged. Insert, Remove, the
    /// indexer setter, and any call made through List&lt;RadioGroupItem&gt; or IList change the
    /// items silently. The DevExpress collection reports every change.
    /// </summary>
    public class RadioGroupItemCollection : List<RadioGroupItem>
    {
        public event EventHandler CollectionChanged;
        public new void Add(RadioGroupItem i) { base.Add(i); CollectionChanged?.Invoke(this, EventArgs.Empty); }
        public new void AddRange(IEnumerable<RadioGroupItem> items) { base.AddRange(items); CollectionChanged?.Invoke(this, EventArgs.Empty); }
        public new void Clear() { base.Clear(); CollectionChanged?.Invoke(this, EventArgs.Empty); }
        public int GetItemIndexByValue(object value) { return FindIndex(i => Equals(i.Value, value)); }
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo() { }
        public LookUpColumnInfo(string fieldName) { FieldName = fieldName; Caption = fieldName; }
        public LookUpColumnInfo(string fieldName, string caption) : this(fieldName) { Caption = caption; }
        public LookUpColumnInfo(string fieldName, int width) : this(fieldName) { Width = width; }
        public LookUpColumnInfo(string fieldName, string caption, int width) : this(fieldName, caption) { Width = width; }
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, Utils.HorzAlignment alignment)
            : this(fieldName, caption, width) { Visible = visible; FormatType = formatType; FormatString = formatString; Alignment = alignment; }
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, Utils.HorzAlignment alignment, Data.ColumnSortOrder sortOrder)
            : this(fieldName, caption, width, formatType, formatString, visible, alignment) { SortOrder = sortOrder; }
        /// <summary>
        /// The allowSort argument is dropped in this stub. The DevExpress column keeps it in its
        /// AllowSort setting.
        /// </summary>
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, Utils.HorzAlignment alignment, Data.ColumnSortOrder sortOrder, DefaultBoolean allowSort)
            : this(fieldName, caption, width, formatType, formatString, visible, alignment, sortOrder) { }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; } = 20;
        public bool Visible { get; set; } = true;
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; }
        public Utils.HorzAlignment Alignment { get; set; }
        public Data.ColumnSortOrder SortOrder { get; set; }
    }
    public class LookUpColumnInfoCollection : List<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] items) { base.AddRange(items); }
        public LookUpColumnInfo this[string fieldName] { get { return Find(c => c.FieldName == fieldName); } }
    }
}
