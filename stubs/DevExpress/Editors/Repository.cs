// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.Repository: the settings objects behind each editor), written from the suite's callers.
// An editor's events live on its repository item, so that an item shared by grid cells raises the same handlers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        bool readOnly, enabled = true;
        public RepositoryItem() { Appearance.Changed += (s, e) => OnChanged(); }
        /// <summary>Raised when a setting that the editor shows changes.</summary>
        public event EventHandler PropertiesChanged;
        protected internal void OnChanged() { PropertiesChanged?.Invoke(this, EventArgs.Empty); }
        public BaseEdit OwnerEdit { get; internal set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        /// <summary>
        /// Auto-properties like this one raise no PropertiesChanged when set in this stub; only the
        /// setters that call OnChanged do, while DevExpress notifies for changes to its editor
        /// settings generally.
        /// </summary>
        public bool AutoHeight { get; set; } = true;
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; OnChanged(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; OnChanged(); } }
        public bool AllowFocused { get; set; } = true;
        public bool UseReadOnlyAppearance { get; set; } = true;
        public bool AllowHtmlDraw { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public string NullText { get; set; } = "";
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel(null);
        public DevExpress.Utils.ImageOptions ContextImageOptions { get; } = new DevExpress.Utils.ImageOptions();
        /// <summary>
        /// Takes the type name minus its prefix, so item types whose editor has another name differ
        /// from DevExpress: RepositoryItemComboBox gives "ComboBox" here where DevExpress reports
        /// "ComboBoxEdit", and RepositoryItemTrackBar gives "TrackBar" where DevExpress reports
        /// "TrackBarControl".
        /// </summary>
        public virtual string EditorTypeName { get { return GetType().Name.Replace("RepositoryItem", ""); } }
        public bool IsLoading { get; private set; }
        public void BeginInit() { IsLoading = true; }
        public void EndInit() { IsLoading = false; OnChanged(); }
        /// <summary>
        /// Empty in this stub, so every setter between BeginUpdate and EndUpdate still raises
        /// PropertiesChanged on its own, and EndUpdate then raises it once more; in DevExpress the
        /// pair batches those notifications into one.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { OnChanged(); }
        /// <summary>
        /// Copies only the settings listed below and no event handlers, while DevExpress copies the
        /// item's full set of settings together with its event handlers; an editor given settings
        /// through Assign here therefore raises none of the source item's handlers.
        /// </summary>
        public virtual void Assign(RepositoryItem item)
        {
            if (item == null) return;
            readOnly = item.readOnly; enabled = item.enabled; NullText = item.NullText; BorderStyle = item.BorderStyle; AutoHeight = item.AutoHeight;
            Appearance.Assign(item.Appearance); DisplayFormat.FormatType = item.DisplayFormat.FormatType; DisplayFormat.FormatString = item.DisplayFormat.FormatString;
            EditFormat.FormatType = item.EditFormat.FormatType; EditFormat.FormatString = item.EditFormat.FormatString;
            OnChanged();
        }

        /// <summary>Creates an editor that works on this item (used for in-place editing).</summary>
        public BaseEdit CreateEditor() { var e = CreateEditorCore(); e.SetProperties(this); return e; }
        protected virtual BaseEdit CreateEditorCore() { return new TextEdit(); }

        /// <summary>The text shown for a value.</summary>
        public virtual string GetDisplayText(object editValue) { return GetDisplayText(DisplayFormat, editValue); }
        public virtual string GetDisplayText(FormatInfo format, object editValue)
        {
            string text = (editValue == null || editValue is DBNull) ? NullText : format.GetDisplayText(editValue);
            if (CustomDisplayText != null) { var a = new CustomDisplayTextEventArgs(editValue, text); CustomDisplayText(this, a); text = a.DisplayText; }
            return text;
        }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event EventHandler Modified;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event ConvertEditValueEventHandler FormatEditValue;
        public event CancelEventHandler Validating;
        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event KeyPressEventHandler KeyPress;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event EventHandler Enter;
        public event EventHandler Leave;

        protected internal virtual void RaiseEditValueChanged(object sender) { EditValueChanged?.Invoke(sender, EventArgs.Empty); }
        protected internal virtual void RaiseEditValueChanging(object sender, ChangingEventArgs e) { EditValueChanging?.Invoke(sender, e); }
        protected internal void RaiseModified(object sender) { Modified?.Invoke(sender, EventArgs.Empty); }
        protected internal void RaiseValidating(object sender, CancelEventArgs e) { Validating?.Invoke(sender, e); }
        protected internal void RaiseClick(object sender) { Click?.Invoke(sender, EventArgs.Empty); }
        protected internal void RaiseDoubleClick(object sender) { DoubleClick?.Invoke(sender, EventArgs.Empty); }
        protected internal void RaiseKeyDown(object sender, KeyEventArgs e) { KeyDown?.Invoke(sender, e); }
        protected internal void RaiseKeyUp(object sender, KeyEventArgs e) { KeyUp?.Invoke(sender, e); }
        protected internal void RaiseKeyPress(object sender, KeyPressEventArgs e) { KeyPress?.Invoke(sender, e); }
        protected internal void RaiseMouseDown(object sender, MouseEventArgs e) { MouseDown?.Invoke(sender, e); }
        protected internal void RaiseMouseUp(object sender, MouseEventArgs e) { MouseUp?.Invoke(sender, e); }
        protected internal void RaiseEnter(object sender) { Enter?.Invoke(sender, EventArgs.Empty); }
        protected internal void RaiseLeave(object sender) { Leave?.Invoke(sender, EventArgs.Empty); }
        protected internal object RaiseParseEditValue(object sender, object value)
        {
            if (ParseEditValue == null) return value;
            var a = new ConvertEditValueEventArgs(value); ParseEditValue(sender, a); return a.Value;
        }
        protected internal object RaiseFormatEditValue(object sender, object value)
        {
            if (FormatEditValue == null) return value;
            var a = new ConvertEditValueEventArgs(value); FormatEditValue(sender, a); return a.Value;
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        char passwordChar; bool useSystemPasswordChar; int maxLength; CharacterCasing casing;
        public RepositoryItemTextEdit() { Mask.Changed += (s, e) => OnChanged(); }
        public MaskProperties Mask { get; } = new MaskProperties();
        public MaskSettings MaskSettings { get { return Mask.Settings; } }
        public char PasswordChar { get { return passwordChar; } set { passwordChar = value; OnChanged(); } }
        public bool UseSystemPasswordChar { get { return useSystemPasswordChar; } set { useSystemPasswordChar = value; OnChanged(); } }
        public int MaxLength { get { return maxLength; } set { maxLength = value; OnChanged(); } }
        public CharacterCasing CharacterCasing { get { return casing; } set { casing = value; OnChanged(); } }
        public string NullValuePrompt { get; set; }
        public bool HideSelection { get; set; } = true;
        public bool ValidateOnEnterKey { get; set; }
        public DefaultBoolean AllowNullInput { get; set; }
        
        public event BeforeShowMenuEventHandler BeforeShowMenu;
        protected internal void RaiseBeforeShowMenu(object sender, BeforeShowMenuEventArgs e) { BeforeShowMenu?.Invoke(sender, e); }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            var t = item as RepositoryItemTextEdit; if (t == null) return;
            passwordChar = t.passwordChar; useSystemPasswordChar = t.useSystemPasswordChar; maxLength = t.maxLength; casing = t.casing;
            Mask.EditMask = t.Mask.EditMask; Mask.MaskType = t.Mask.MaskType; Mask.UseMaskAsDisplayFormat = t.Mask.UseMaskAsDisplayFormat;
        }
        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            // In this stub only a numeric mask with a non-empty EditMask and an IFormattable value
            // becomes the display text, and a FormatException falls back to DisplayFormat;
            // DevExpress uses the mask for other mask types as well when UseMaskAsDisplayFormat is
            // set.
            if (Mask.UseMaskAsDisplayFormat && Mask.MaskType == MaskType.Numeric && !string.IsNullOrEmpty(Mask.EditMask) && editValue is IFormattable f)
            { try { return f.ToString(Mask.EditMask, Mask.Culture); } catch (FormatException) { } }
            return base.GetDisplayText(format, editValue);
        }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;
        public bool WordWrap { get; set; } = true;
        public bool AcceptsTab { get; set; }
        public bool AcceptsReturn { get; set; } = true;
        protected override BaseEdit CreateEditorCore() { return new MemoEdit(); }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles textEditStyle;
        EditorButton defaultButton;
        /// <summary>A plain button edit starts with one (ellipsis) button; buttons the designer adds while loading take its place.</summary>
        public RepositoryItemButtonEdit()
        {
            Buttons.CollectionChanged += (s, e) => { if (IsLoading && defaultButton != null && Buttons.Count > 1) { var d = defaultButton; defaultButton = null; Buttons.Remove(d); } OnChanged(); };
            if (GetType() == typeof(RepositoryItemButtonEdit)) Buttons.Add(defaultButton = new EditorButton());
        }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get { return textEditStyle; } set { textEditStyle = value; OnChanged(); } }
        public BorderStyles ButtonsStyle { get; set; }
        public RepositoryItemButtonEdit Properties { get { return this; } }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        protected internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e) { ButtonClick?.Invoke(sender, e); }
        protected internal void RaiseButtonPressed(object sender, ButtonPressedEventArgs e) { ButtonPressed?.Invoke(sender, e); }
        protected override BaseEdit CreateEditorCore() { return new ButtonEdit(); }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            var b = item as RepositoryItemButtonEdit; if (b == null) return;
            Buttons.Assign(b.Buttons); textEditStyle = b.textEditStyle;
        }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public RepositoryItemPopupBase() { }
        public ShowDropDown ShowDropDown { get; set; } = ShowDropDown.SingleClick;
        public Size PopupFormMinSize { get; set; }
        public event EventHandler Popup;
        public event CancelEventHandler QueryPopUp;
        public event CloseUpEventHandler CloseUp;
        public event ClosedEventHandler Closed;
        protected internal void RaisePopup(object sender) { Popup?.Invoke(sender, EventArgs.Empty); }
        protected internal bool RaiseQueryPopUp(object sender) { var a = new CancelEventArgs(); QueryPopUp?.Invoke(sender, a); return !a.Cancel; }
        protected internal void RaiseCloseUp(object sender, CloseUpEventArgs e) { CloseUp?.Invoke(sender, e); }
        protected internal void RaiseClosed(object sender, ClosedEventArgs e) { Closed?.Invoke(sender, e); }
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        bool sorted;
        readonly ComboBoxItemCollection items;
        public RepositoryItemComboBox() { items = CreateItems(); items.CollectionChanged += (s, e) => OnChanged(); Buttons.Add(new EditorButton(ButtonPredefines.Combo)); }
        protected virtual ComboBoxItemCollection CreateItems() { return new ComboBoxItemCollection(); }
        public ComboBoxItemCollection Items { get { return items; } }
        public bool Sorted { get { return sorted; } set { sorted = value; OnChanged(); } }
        public int DropDownRows { get; set; } = 7;
        public DefaultBoolean AllowDropDownWhenReadOnly { get; set; }
        public bool AutoComplete { get; set; } = true;
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;
        public event ListBoxDrawItemEventHandler DrawItem;
        protected internal void RaiseSelectedIndexChanged(object sender) { SelectedIndexChanged?.Invoke(sender, EventArgs.Empty); SelectedValueChanged?.Invoke(sender, EventArgs.Empty); }
        protected override BaseEdit CreateEditorCore() { return new ComboBoxEdit(); }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            var c = item as RepositoryItemComboBox; if (c == null) return;
            Items.Assign(c.Items); sorted = c.sorted; DropDownRows = c.DropDownRows;
        }
    }

    public class RepositoryItemMRUEdit : RepositoryItemComboBox
    {
        public int MaxItemCount { get; set; } = 10;
        public event AddingMRUItemEventHandler AddingMRUItem;
        public event RemovingMRUItemEventHandler RemovingMRUItem;
        protected internal bool RaiseAddingMRUItem(object sender, object item) { var a = new AddingMRUItemEventArgs(item); AddingMRUItem?.Invoke(sender, a); return !a.Cancel; }
        protected override BaseEdit CreateEditorCore() { return new MRUEdit(); }
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        protected override ComboBoxItemCollection CreateItems() { return new ImageComboBoxItemCollection(); }
        public new ImageComboBoxItemCollection Items { get { return (ImageComboBoxItemCollection)base.Items; } }
        public object SmallImages { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        protected override BaseEdit CreateEditorCore() { return new ImageComboBoxEdit(); }
        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            var it = Items.GetItem(editValue);
            return it != null ? it.Description : base.GetDisplayText(format, editValue);
        }
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        public RepositoryItemCheckedComboBoxEdit() { Buttons.Add(new EditorButton(ButtonPredefines.Combo)); }
        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        public char SeparatorChar { get; set; } = ',';
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public bool SelectAllItemVisible { get; set; } = true;
        public bool AllowMultiSelect { get; set; }
        public DefaultBoolean ShowToolTipForTrimmedText { get; set; }
        public int DropDownRows { get; set; } = 7;
        public event DevExpress.XtraEditors.Controls.ItemCheckEventHandler ItemCheck;
        protected internal void RaiseItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e) { ItemCheck?.Invoke(sender, e); }
        protected override BaseEdit CreateEditorCore() { return new CheckedComboBoxEdit(); }
    }

    public class RepositoryItemLookUpEditBase : RepositoryItemPopupBase
    {
        object dataSource; string displayMember = "", valueMember = "";
        public RepositoryItemLookUpEditBase() { Buttons.Add(new EditorButton(ButtonPredefines.Combo)); }
        public object DataSource { get { return dataSource; } set { dataSource = value; OnChanged(); } }
        public string DisplayMember { get { return displayMember; } set { displayMember = value ?? ""; OnChanged(); } }
        public string ValueMember { get { return valueMember; } set { valueMember = value ?? ""; OnChanged(); } }
        public DefaultBoolean AcceptEditorTextAsNewValue { get; set; }

        /// <summary>The rows of the data source (DataTable/DataView/IList/IListSource), as list items.</summary>
        public IList GetRows()
        {
            object ds = dataSource;
            if (ds is IListSource ls) ds = ls.GetList();
            return ds as IList ?? new ArrayList();
        }
        internal static object GetMember(object row, string member)
        {
            if (row == null) return null;
            if (string.IsNullOrEmpty(member)) return row;
            var p = TypeDescriptor.GetProperties(row).Find(member, true);
            return p != null ? p.GetValue(row) : null;
        }
        public object GetDataSourceRowByKeyValue(object keyValue)
        {
            foreach (var r in GetRows()) if (Equals(Norm(GetMember(r, valueMember)), Norm(keyValue))) return r;
            return null;
        }
        static object Norm(object v) { return v is DBNull ? null : (v is IConvertible && !(v is string) && v != null && !(v is bool) && !(v is DateTime) ? (object)Convert.ToDecimal(v) : v); }
        public object GetDisplayValueByKeyValue(object keyValue) { var r = GetDataSourceRowByKeyValue(keyValue); return r == null ? null : GetMember(r, displayMember); }
        public int GetIndexByKeyValue(object keyValue) { var rows = GetRows(); for (int i = 0; i < rows.Count; i++) if (Equals(Norm(GetMember(rows[i], valueMember)), Norm(keyValue))) return i; return -1; }
        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            var d = GetDisplayValueByKeyValue(editValue);
            return d != null ? Convert.ToString(d) : base.GetDisplayText(format, editValue);
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public RepositoryItemLookUpEdit() { }
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; } = true;
        public bool ShowLines { get; set; } = true;
        public int DropDownRows { get; set; } = 7;
        public BestFitMode BestFitMode { get; set; }
        public SearchMode SearchMode { get; set; }
        public int AutoSearchColumnIndex { get; set; }
        public event Popup.LookUpCustomDrawCellEventHandler CustomDrawCell;
        internal bool HasCustomDrawCell { get { return CustomDrawCell != null; } }
        internal void RaiseCustomDrawCell(object sender, Popup.LookUpCustomDrawCellArgs e) { CustomDrawCell?.Invoke(sender, e); }
        public void PopulateColumns()
        {
            Columns.Clear();
            var rows = GetRows();
            PropertyDescriptorCollection props = rows is ITypedList tl ? tl.GetItemProperties(null) : rows.Count > 0 ? TypeDescriptor.GetProperties(rows[0]) : null;
            if (props != null) foreach (PropertyDescriptor p in props) Columns.Add(new LookUpColumnInfo(p.Name));
        }
        /// <summary>
        /// Empty in this stub, where DevExpress uses it to finish the editor's initialization ahead
        /// of time; nothing here needs it, because GetRows reads DataSource afresh on every lookup.
        /// </summary>
        public void ForceInitialize() { }
        protected override BaseEdit CreateEditorCore() { return new LookUpEdit(); }
    }


    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = "";
        public RepositoryItemCheckEdit() { }
        public string Caption { get { return caption; } set { caption = value ?? ""; OnChanged(); } }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }
        public bool AllowGrayed { get; set; }
        public int RadioGroupIndex { get; set; } = -1;
        public CheckStyles CheckStyle { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        public CheckBoxOptions CheckBoxOptions { get; } = new CheckBoxOptions();
        public bool FullFocusRect { get; set; }
        public bool AutoWidth { get; set; }
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;
        protected internal void RaiseCheckedChanged(object sender) { CheckedChanged?.Invoke(sender, EventArgs.Empty); CheckStateChanged?.Invoke(sender, EventArgs.Empty); }
        protected override BaseEdit CreateEditorCore() { return new CheckEdit(); }
        public override string GetDisplayText(FormatInfo format, object editValue) { return Equals(editValue, ValueChecked) ? "Checked" : "Unchecked"; }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            var c = item as RepositoryItemCheckEdit; if (c == null) return;
            caption = c.caption; ValueChecked = c.ValueChecked; ValueUnchecked = c.ValueUnchecked; RadioGroupIndex = c.RadioGroupIndex; CheckBoxOptions.Style = c.CheckBoxOptions.Style;
        }
    }
    public class CheckBoxOptions { public CheckBoxStyle Style { get; set; } public Color SvgColorChecked { get; set; } public Color SvgColorUnchecked { get; set; } }

    public class RepositoryItemToggleSwitch : RepositoryItemCheckEdit
    {
        public string OnText { get; set; } = "On";
        public string OffText { get; set; } = "Off";
        public object ValueOn { get { return ValueChecked; } set { ValueChecked = value; } }
        public object ValueOff { get { return ValueUnchecked; } set { ValueUnchecked = value; } }
        public bool ShowText { get; set; } = true;
        public event EventHandler Toggled;
        protected internal void RaiseToggled(object sender) { Toggled?.Invoke(sender, EventArgs.Empty); }
        protected override BaseEdit CreateEditorCore() { return new ToggleSwitch(); }
        public override string GetDisplayText(FormatInfo format, object editValue) { return Equals(editValue, ValueChecked) ? OnText : OffText; }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        decimal minValue, maxValue, increment = 1;
        public RepositoryItemSpinEdit() { }
        public decimal MinValue { get { return minValue; } set { minValue = value; OnChanged(); } }
        public decimal MaxValue { get { return maxValue; } set { maxValue = value; OnChanged(); } }
        public decimal Increment { get { return increment; } set { increment = value; OnChanged(); } }
        public bool IsFloatValue { get; set; } = true;
        public event SpinEventHandler Spin;
        protected override BaseEdit CreateEditorCore() { return new SpinEdit(); }
    }
    public class SpinEventArgs : HandledEventArgs { public SpinEventArgs(bool isSpinUp) { IsSpinUp = isSpinUp; } public bool IsSpinUp { get; set; } }
    public delegate void SpinEventHandler(object sender, SpinEventArgs e);

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public RepositoryItemDateEdit() { Buttons.Add(new EditorButton(ButtonPredefines.Combo)); }
        public DateTime MinValue { get; set; } = DateTime.MinValue;
        public DateTime MaxValue { get; set; } = DateTime.MaxValue;
        public DateTime NullDate { get; set; } = DateTime.MinValue;
        protected override BaseEdit CreateEditorCore() { return new DateEdit(); }
    }

    public class RepositoryItemColorEdit : RepositoryItemPopupBase
    {
        public RepositoryItemColorEdit() { Buttons.Add(new EditorButton(ButtonPredefines.Combo)); }
        public bool StoreColorAsInteger { get; set; }
        public ColorText ColorText { get; set; }
        protected override BaseEdit CreateEditorCore() { return new ColorEdit(); }
    }
    public enum ColorText { Native, Integer }
    public class RepositoryItemColorPickEdit : RepositoryItemColorEdit { protected override BaseEdit CreateEditorCore() { return new ColorPickEdit(); } }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public PictureSizeMode SizeMode { get; set; }
        protected override BaseEdit CreateEditorCore() { return new PictureEdit(); }
    }
    public class RepositoryItemImageEdit : RepositoryItemPopupBase
    {
        public RepositoryItemImageEdit() { Buttons.Add(new EditorButton(ButtonPredefines.Combo)); }
        public PictureSizeMode SizeMode { get; set; }
        protected override BaseEdit CreateEditorCore() { return new ImageEdit(); }
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        public string Caption { get; set; }
        public bool SingleClick { get; set; }
        public event OpenLinkEventHandler OpenLink;
        protected internal void RaiseOpenLink(object sender, OpenLinkEventArgs e) { OpenLink?.Invoke(sender, e); }
        protected override BaseEdit CreateEditorCore() { return new HyperLinkEdit(); }
    }
    public class OpenLinkEventArgs : EventArgs { public OpenLinkEventArgs(object link) { EditValue = link; } public object EditValue { get; set; } public bool Handled { get; set; } }
    public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);

    public class RepositoryItemBaseProgressBar : RepositoryItem
    {
        public bool ShowTitle { get; set; }
        public bool PercentView { get; set; } = true;
        public Color StartColor { get; set; }
        public DevExpress.XtraEditors.Controls.ProgressViewStyle ProgressViewStyle { get; set; }
        public ProgressKind ProgressKind { get; set; }
    }
    public enum ProgressKind { Horizontal, Vertical }
    public class RepositoryItemProgressBar : RepositoryItemBaseProgressBar
    {
        int minimum, maximum = 100;
        public int Minimum { get { return minimum; } set { minimum = value; OnChanged(); } }
        public int Maximum { get { return maximum; } set { maximum = value; OnChanged(); } }
        public int Step { get; set; } = 10;
        protected override BaseEdit CreateEditorCore() { return new ProgressBarControl(); }
        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            if (!PercentView) return base.GetDisplayText(format, editValue);
            double v = editValue == null || editValue is DBNull ? 0 : Convert.ToDouble(editValue);
            return maximum == minimum ? "0%" : Math.Round((v - minimum) * 100.0 / (maximum - minimum)) + "%";
        }
    }
    public class RepositoryItemMarqueeProgressBar : RepositoryItemBaseProgressBar
    {
        public int MarqueeAnimationSpeed { get; set; } = 100;
        public bool Stopped { get; set; }
        protected override BaseEdit CreateEditorCore() { return new MarqueeProgressBarControl(); }
    }

    public class RepositoryItemTrackBar : RepositoryItem
    {
        int minimum, maximum = 10, tickFrequency = 1, smallChange = 1, largeChange = 5;
        public RepositoryItemTrackBar() { Labels.Changed += (s, e) => OnChanged(); }
        public int Minimum { get { return minimum; } set { minimum = value; OnChanged(); } }
        public int Maximum { get { return maximum; } set { maximum = value; OnChanged(); } }
        public int TickFrequency { get { return tickFrequency; } set { tickFrequency = value; OnChanged(); } }
        public int SmallChange { get { return smallChange; } set { smallChange = value; OnChanged(); } }
        public int LargeChange { get { return largeChange; } set { largeChange = value; OnChanged(); } }
        public TickStyle TickStyle { get; set; } = TickStyle.BottomRight;
        public Orientation Orientation { get; set; }
        public bool ShowValueToolTip { get; set; }
        public bool ShowLabels { get; set; }
        public AppearanceObject LabelAppearance { get; } = new AppearanceObject();
        public TrackBarLabelCollection Labels { get; } = new TrackBarLabelCollection();
        public event TrackBarValueToolTipEventHandler BeforeShowValueToolTip;
        protected internal void RaiseBeforeShowValueToolTip(object sender, TrackBarValueToolTipEventArgs e) { BeforeShowValueToolTip?.Invoke(sender, e); }
        protected override BaseEdit CreateEditorCore() { return new TrackBarControl(); }
    }
    public class TrackBarLabel
    {
        public TrackBarLabel() { }
        public TrackBarLabel(string label, int value) { Label = label; Value = value; }
        public string Label { get; set; }
        public int Value { get; set; }
        public bool Visible { get; set; } = true;
    }
    public class TrackBarLabelCollection : System.Collections.Generic.List<TrackBarLabel>
    {
        internal event EventHandler Changed;
        public new void Add(TrackBarLabel l) { base.Add(l); Changed?.Invoke(this, EventArgs.Empty); }
        public void AddRange(TrackBarLabel[] ls) { base.AddRange(ls); Changed?.Invoke(this, EventArgs.Empty); }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup() { Items.CollectionChanged += (s, e) => OnChanged(); }
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public int Columns { get; set; }
        
        public event EventHandler SelectedIndexChanged;
        protected internal void RaiseSelectedIndexChanged(object sender) { SelectedIndexChanged?.Invoke(sender, EventArgs.Empty); }
        protected override BaseEdit CreateEditorCore() { return new RadioGroup(); }
    }

    public class RepositoryItemCollection : CollectionBase
    {
        public RepositoryItem this[int i] { get { return (RepositoryItem)List[i]; } }
        public int Add(RepositoryItem item) { return List.Add(item); }
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) List.Add(i); }
        public bool Contains(RepositoryItem item) { return List.Contains(item); }
        public void Remove(RepositoryItem item) { List.Remove(item); }
    }

}

namespace DevExpress.XtraEditors.Controls
{
    public class CheckedListBoxItemCollection : CollectionBase
    {
        public event EventHandler CollectionChanged;
        public CheckedListBoxItem this[int index] { get { return (CheckedListBoxItem)List[index]; } }
        public int Add(CheckedListBoxItem item) { return List.Add(item); }
        public int Add(object value) { return List.Add(value as CheckedListBoxItem ?? new CheckedListBoxItem(value)); }
        public int Add(object value, bool isChecked) { return List.Add(new CheckedListBoxItem(value, isChecked)); }
        public int Add(object value, string description) { return List.Add(new CheckedListBoxItem(value, description)); }
        public int Add(object value, CheckState state) { return List.Add(new CheckedListBoxItem(value, state)); }
        public int Add(object value, string description, CheckState state, bool enabled) { return List.Add(new CheckedListBoxItem(value, description, state, enabled)); }
        public void AddRange(CheckedListBoxItem[] items) { foreach (var i in items) List.Add(i); }
        public void AddRange(object[] items) { foreach (var i in items) Add(i); }
        public void Insert(int index, object value) { List.Insert(index, value as CheckedListBoxItem ?? new CheckedListBoxItem(value)); }
        public void Remove(object item) { if (item is CheckedListBoxItem) List.Remove(item); else { int i = IndexOf(item); if (i >= 0) RemoveAt(i); } }
        public int IndexOf(object value) { for (int i = 0; i < Count; i++) if (ReferenceEquals(this[i], value) || Equals(this[i].Value, value)) return i; return -1; }
        public bool Contains(object value) { return IndexOf(value) >= 0; }
        /// <summary>
        /// Empty in this stub, so each Add, Insert or Remove between BeginUpdate and EndUpdate
        /// still raises CollectionChanged, and EndUpdate raises it once more; DevExpress holds back
        /// change notifications until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void OnInsertComplete(int index, object value) { CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void OnRemoveComplete(int index, object value) { CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void OnClearComplete() { CollectionChanged?.Invoke(this, EventArgs.Empty); }
    }
}

namespace DevExpress.XtraEditors.Popup
{
    public class LookUpCustomDrawCellArgs : EventArgs
    {
        public LookUpCustomDrawCellArgs(Graphics g, Rectangle bounds, object row, string displayText) { Graphics = g; Bounds = bounds; Row = row; DisplayText = displayText; }
        public object RowKey { get; set; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public object Row { get; }
        public string DisplayText { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool Handled { get; set; }
        public object Column { get; set; }
    }
    public delegate void LookUpCustomDrawCellEventHandler(object sender, LookUpCustomDrawCellArgs e);
}
