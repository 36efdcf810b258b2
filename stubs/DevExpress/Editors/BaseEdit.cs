// Stand-in for DevExpress WinForms (DevExpress.XtraEditors: BaseControl, BaseEdit and the text/button editors), written from the suite's callers.
// An editor is a Control that hosts the nearest WinForms control (TextBox, ComboBox, NumericUpDown, ...) and keeps EditValue in step with it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public interface IStyleController { AppearanceObject Appearance { get; } UserLookAndFeel LookAndFeel { get; } }

    /// <summary>Base of the stand-in's controls: look and feel, tool tips.</summary>
    public class BaseControl : Control
    {
        string toolTip; SuperToolTip superTip; ToolTipController controller;
        static readonly ToolTip sharedTip = new ToolTip();
        public BaseControl() { LookAndFeel = new UserLookAndFeel(this); }
        public UserLookAndFeel LookAndFeel { get; }
        public object StyleController { get; set; }
        public string ToolTip { get { return toolTip; } set { toolTip = value; UpdateTip(); } }
        public string ToolTipTitle { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }
        public SuperToolTip SuperTip { get { return superTip; } set { superTip = value; UpdateTip(); } }
        public ToolTipController ToolTipController { get { return controller; } set { controller = value; controller?.AddClientControl(this); } }
        /// <summary>
        /// ToolTipTitle, ToolTipIconType and AllowHtmlTextInToolTip are only stored in this stub:
        /// the shared WinForms ToolTip shows plain text with no title or icon. DevExpress uses
        /// these settings when it shows the hint.
        /// </summary>
        public bool AllowHtmlTextInToolTip { get; set; }
        public bool ShowToolTips { get; set; } = true;
        /// <summary>The bar manager whose menus the control uses (kept, not used: the stand-in shows its own context menus).</summary>
        public object MenuManager { get; set; }
        /// <summary>Size that shows the whole content: the preferred size of the hosted control.</summary>
        public virtual Size CalcBestSize()
        {
            if (Controls.Count == 0) return Size;
            var s = Controls[0].GetPreferredSize(Size.Empty);
            var t = TextRenderer.MeasureText(Text ?? "", Font);
            return new Size(Math.Max(s.Width, t.Width + 8), Math.Max(Height, s.Height));
        }
        void UpdateTip()
        {
            string t = superTip != null ? superTip.ToolTipText : toolTip;
            sharedTip.SetToolTip(this, t);
            foreach (Control c in Controls) sharedTip.SetToolTip(c, t);
        }
        protected override void OnControlAdded(ControlEventArgs e) { base.OnControlAdded(e); if (toolTip != null || superTip != null) UpdateTip(); }
    }

    /// <summary>Base of all editors: EditValue, its events (held by Properties), validation.</summary>
    public class BaseEdit : BaseControl, ISupportInitialize
    {
        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, so settings made between them take effect
        /// at once; in DevExpress they hold back property updates until EndInit.
        /// </summary>
        public virtual void BeginInit() { }
        public virtual void EndInit() { }
        RepositoryItem properties;
        object editValue, oldEditValue;
        string errorText;
        ErrorProvider errorProvider;
        protected Control Inner;
        protected bool updatingDisplay;

        public BaseEdit()
        {
            SetProperties(CreateRepositoryItem());
            Inner = CreateInner();
            if (Inner != null)
            {
                Inner.Dock = DockStyle.Fill;
                Controls.Add(Inner);
                HookInner(Inner);
                SetStyle(ControlStyles.Selectable, false);
            }
            ApplyProperties();
            UpdateDisplay();
        }
        protected override Size DefaultSize { get { return new Size(100, 20); } }
        protected virtual RepositoryItem CreateRepositoryItem() { return new RepositoryItem(); }
        protected virtual Control CreateInner() { return null; }
        public RepositoryItem Properties { get { return properties; } }
        public virtual string EditorTypeName { get { return GetType().Name; } }

        /// <summary>Makes this editor work on the given item (in-place editors share the column's item).</summary>
        public void SetProperties(RepositoryItem item)
        {
            if (item == null || item == properties) return;
            if (properties != null) properties.PropertiesChanged -= OnItemChanged;
            properties = item;
            if (item.OwnerEdit == null) item.OwnerEdit = this;
            item.PropertiesChanged += OnItemChanged;
            if (Inner != null) { ApplyProperties(); UpdateDisplay(); }
        }
        void OnItemChanged(object sender, EventArgs e) { if (!IsDisposed) { ApplyProperties(); UpdateDisplay(); } }

        /// <summary>Copies the item's settings onto the hosted control.</summary>
        protected virtual void ApplyProperties()
        {
            var ap = properties.Appearance;
            if (Inner != null)
            {
                if (ap.Options.UseBackColor && !ap.BackColor.IsEmpty && ap.BackColor.A == 255) Inner.BackColor = ap.BackColor;
                if (ap.Options.UseForeColor && !ap.ForeColor.IsEmpty) Inner.ForeColor = ap.ForeColor;
                if (ap.HasFont) Inner.Font = ap.Font;
                Inner.Enabled = properties.Enabled;
            }
        }

        void HookInner(Control c)
        {
            c.KeyDown += (s, e) => OnKeyDown(e);
            c.KeyUp += (s, e) => OnKeyUp(e);
            c.KeyPress += (s, e) => OnKeyPress(e);
            c.MouseDown += (s, e) => OnMouseDown(Translate(s, e));
            c.MouseUp += (s, e) => OnMouseUp(Translate(s, e));
            c.MouseMove += (s, e) => OnMouseMove(Translate(s, e));
            c.MouseWheel += (s, e) => OnMouseWheel(Translate(s, e));
            c.MouseEnter += (s, e) => OnMouseEnter(e);
            c.MouseLeave += (s, e) => OnMouseLeave(e);
            c.Click += (s, e) => OnClick(e);
            c.DoubleClick += (s, e) => OnDoubleClick(e);
            c.ControlAdded += (s, e) => HookInner(e.Control);
            foreach (Control ch in c.Controls) HookInner(ch);
        }
        MouseEventArgs Translate(object sender, MouseEventArgs e)
        {
            var c = sender as Control;
            if (c == null || c == this) return e;
            var p = PointToClient(c.PointToScreen(e.Location));
            return new DXMouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e); properties.RaiseKeyDown(this, e);
            if (!e.Handled && EnterMoveNextControl && e.KeyCode == Keys.Enter && !e.Control && !e.Alt) { var f = FindForm(); f?.SelectNextControl(this, !e.Shift, true, true, true); e.Handled = true; }
        }
        protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); properties.RaiseKeyUp(this, e); }
        protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); properties.RaiseKeyPress(this, e); }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); properties.RaiseMouseDown(this, e); }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); properties.RaiseMouseUp(this, e); }
        protected override void OnClick(EventArgs e) { base.OnClick(e); properties.RaiseClick(this); }
        protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); properties.RaiseDoubleClick(this); }
        protected override void OnEnter(EventArgs e) { base.OnEnter(e); properties.RaiseEnter(this); }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); properties.RaiseLeave(this); }
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (!e.Cancel) properties.RaiseValidating(this, e);
            // When a Validating handler cancels, only NoAction and Ignore change the outcome here:
            // NoAction keeps the focus and Ignore lets it go. DisplayError and ThrowException
            // leave e.Cancel as the handler set it, with no message box and no exception.
            // DevExpress shows a message for DisplayError and throws for ThrowException.
            if (e.Cancel && InvalidValue != null)
            {
                var a = new InvalidValueExceptionEventArgs(ErrorText, null, EditValue);
                InvalidValue(this, a);
                if (a.ExceptionMode == ExceptionMode.NoAction || a.ExceptionMode == ExceptionMode.Ignore) e.Cancel = a.ExceptionMode == ExceptionMode.NoAction;
            }
        }
        /// <summary>Focuses the hosted control.</summary>
        public new bool Focus() { return Inner != null && Inner.CanFocus ? Inner.Focus() : base.Focus(); }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); if (Inner != null && Inner.CanFocus) Inner.Focus(); }
        protected override void OnBackColorChanged(EventArgs e) { base.OnBackColorChanged(e); if (Inner != null && BackColor.A == 255) Inner.BackColor = BackColor; }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); }

        // ---- EditValue ----
        [Bindable(true)]
        public virtual object EditValue { get { return editValue; } set { SetEditValue(value, false); } }
        public object OldEditValue { get { return oldEditValue; } }
        public bool IsModified { get; set; }
        public bool IsEditorActive { get { return ContainsFocus; } }

        /// <summary>Sets the value; raises EditValueChanging (may cancel) then EditValueChanged. byUser: it came from the hosted control.</summary>
        protected bool SetEditValue(object value, bool byUser)
        {
            if (Equals(value, editValue) && (value == null || value.GetType() == editValue.GetType())) return true;
            var a = new ChangingEventArgs(editValue, value);
            properties.RaiseEditValueChanging(this, a);
            if (a.Cancel) { UpdateDisplay(); return false; }
            oldEditValue = editValue;
            editValue = a.NewValue;
            if (byUser) { IsModified = true; properties.RaiseModified(this); }
            if (!byUser || !Equals(a.NewValue, value)) UpdateDisplay();
            OnEditValueChanged();
            return true;
        }
        protected virtual void OnEditValueChanged() { properties.RaiseEditValueChanged(this); }
        /// <summary>Shows EditValue in the hosted control.</summary>
        protected virtual void UpdateDisplay() { }
        public virtual string DisplayText { get { return properties.GetDisplayText(properties.DisplayFormat, properties.RaiseFormatEditValue(this, editValue)); } }
        public virtual void Reset() { EditValue = null; }
        public virtual void SelectAll() { }
        public virtual void DeselectAll() { }
        public bool DoValidate() { var a = new CancelEventArgs(); OnValidating(a); if (!a.Cancel) OnValidated(EventArgs.Empty); return !a.Cancel; }
        public bool DoValidate(PopupCloseMode mode) { return DoValidate(); }
        public bool EnterMoveNextControl { get; set; }
        public bool ReadOnly { get { return properties.ReadOnly; } set { properties.ReadOnly = value; } }

        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                if (errorProvider == null && !string.IsNullOrEmpty(value)) errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
                errorProvider?.SetError(this, value ?? "");
            }
        }
        /// <summary>
        /// ErrorImageOptions and ErrorIconAlignment are stored but never passed to the
        /// ErrorProvider, which keeps its own icon and placement. DevExpress draws and places the
        /// error icon by these settings.
        /// </summary>
        public DevExpress.Utils.ImageOptions ErrorImageOptions { get; } = new DevExpress.Utils.ImageOptions();
        public ErrorIconAlignment ErrorIconAlignment { get; set; }

        public event EventHandler EditValueChanged { add { properties.EditValueChanged += value; } remove { properties.EditValueChanged -= value; } }
        public event ChangingEventHandler EditValueChanging { add { properties.EditValueChanging += value; } remove { properties.EditValueChanging -= value; } }
        public event EventHandler Modified { add { properties.Modified += value; } remove { properties.Modified -= value; } }
        public event CustomDisplayTextEventHandler CustomDisplayText { add { properties.CustomDisplayText += value; } remove { properties.CustomDisplayText -= value; } }
        public event ConvertEditValueEventHandler ParseEditValue { add { properties.ParseEditValue += value; } remove { properties.ParseEditValue -= value; } }
        public event ConvertEditValueEventHandler FormatEditValue { add { properties.FormatEditValue += value; } remove { properties.FormatEditValue -= value; } }
        public event InvalidValueExceptionEventHandler InvalidValue;
    }

    /// <summary>The text box of a TextEdit.</summary>
    public class TextBoxMaskBox : TextBox
    {
        public TextBoxMaskBox() { }
        public TextBoxMaskBox(TextEdit owner) { OwnerEdit = owner; }
        public TextEdit OwnerEdit { get; }
        public object EditValue { get { return OwnerEdit?.EditValue; } }
    }

    /// <summary>Single-line text editor over a TextBox; EditValue is the typed text (or a number for numeric values).</summary>
    public class TextEdit : BaseEdit
    {
        protected TextBoxMaskBox box;
        public TextEdit() { }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemTextEdit(); }
        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }
        protected override Control CreateInner() { return textPart = HookMenu(CreateTextPart()); }
        Control textPart;
        /// <summary>The control that shows and takes the text.</summary>
        protected virtual Control CreateTextPart()
        {
            box = new TextBoxMaskBox(this);
            box.TextChanged += (s, e) => OnTextPartChanged();
            box.KeyPress += (s, e) => FilterKey(e);
            box.Leave += (s, e) => { if (!updatingDisplay) UpdateDisplay(); };
            box.LostFocus += (s, e) => OnLostFocus(e);
            return box;
        }
        TextBoxMaskBox settingsBox;
        /// <summary>The text box; where the text part is a combo box, a box of its own that holds the settings made on it.</summary>
        public TextBoxMaskBox MaskBox { get { return box ?? (settingsBox ??= new TextBoxMaskBox(this)); } }
        protected Control TextPart { get { return textPart ?? Inner; } }
        protected void SetTextPart(Control c) { textPart = HookMenu(c); }

        // ---- context menu: standard text commands plus what BeforeShowMenu handlers add (kept between openings) ----
        DevExpress.Utils.Menu.DXPopupMenu menu;
        Control HookMenu(Control c)
        {
            if (c is TextBoxBase || c is ComboBox)
            {
                c.ContextMenu = new ContextMenu();
                // an editor open in a grid's cell leaves its right click to the grid (the grid's menu)
                c.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right && !(Parent is DevExpress.XtraGrid.GridDataGridView)) ShowTextMenu(c, e.Location); };
            }
            return c;
        }
        void ShowTextMenu(Control c, Point location)
        {
            if (menu == null)
            {
                menu = new DevExpress.Utils.Menu.DXPopupMenu();
                menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Undo", (s, e) => Undo()) { Tag = "Undo" });
                menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Cut", (s, e) => Cut()) { Tag = "Cut", BeginGroup = true });
                menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Copy", (s, e) => Copy()) { Tag = "Copy" });
                menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Paste", (s, e) => Paste()) { Tag = "Paste" });
                menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Delete", (s, e) => SelectedText = "") { Tag = "Delete" });
                menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Select All", (s, e) => SelectAll()) { Tag = "SelectAll", BeginGroup = true });
            }
            bool editable = !Properties.ReadOnly && (!(Properties is RepositoryItemButtonEdit b) || b.TextEditStyle == TextEditStyles.Standard);
            foreach (var it in menu.Items)
                switch (it.Tag as string)
                {
                    case "Undo": case "Paste": it.Enabled = editable; break;
                    case "Cut": case "Delete": it.Enabled = editable && SelectionLength > 0; break;
                    case "Copy": it.Enabled = SelectionLength > 0; break;
                }
            var a = new BeforeShowMenuEventArgs(menu, location);
            Properties.RaiseBeforeShowMenu(this, a);
            menu.ShowPopup(c, location);
        }

        protected virtual string PartText
        {
            get { return box != null ? box.Text : ""; }
            set { if (box != null && box.Text != value) box.Text = value; }
        }
        void FilterKey(KeyPressEventArgs e)
        {
            if (e.Handled || char.IsControl(e.KeyChar) || box == null) return;
            var m = Properties.Mask;
            if (m.MaskType == MaskType.None) return;
            string t = box.Text.Substring(0, box.SelectionStart) + e.KeyChar + box.Text.Substring(box.SelectionStart + box.SelectionLength);
            if (!m.IsPartialMatch(t)) e.Handled = true;
        }
        /// <summary>The user changed the text: it becomes EditValue.</summary>
        protected virtual void OnTextPartChanged()
        {
            if (updatingDisplay) return;
            SetEditValue(ParseText(PartText), true);
            OnTextChanged(EventArgs.Empty);
        }
        protected object ParseText(string text)
        {
            object v = Properties.RaiseParseEditValue(this, text);
            if (!(v is string s)) return v;
            object old = EditValue;
            bool numericMask = Properties.Mask.MaskType == MaskType.Numeric;
            if (old != null && !(old is string) && !(old is DBNull) && old is IConvertible)
            {
                if (s.Length == 0) return numericMask ? (object)null : s;
                try { return Convert.ChangeType(decimal.Parse(s, NumberStyles.Any, Properties.Mask.Culture), old.GetType(), CultureInfo.CurrentCulture); }
                catch (Exception) { if (old is DateTime) { DateTime d; if (DateTime.TryParse(s, out d)) return d; } return s; }
            }
            // a numeric mask keeps a string value a string (a cell that holds text gets text back)
            if (numericMask && !(old is string)) { decimal d; if (s.Length == 0) return null; if (decimal.TryParse(s, NumberStyles.Any, Properties.Mask.Culture, out d)) return d; }
            return s;
        }
        protected override void UpdateDisplay()
        {
            updatingDisplay = true;
            try { PartText = DisplayText; }
            finally { updatingDisplay = false; }
        }
        public override string DisplayText
        {
            get
            {
                object v = Properties.RaiseFormatEditValue(this, EditValue);
                var f = Properties.DisplayFormat;
                if (Properties.Mask.MaskType == MaskType.Numeric && f.FormatType == FormatType.None && v is IFormattable n && !(v is DateTime) && !string.IsNullOrEmpty(Properties.Mask.EditMask) && ContainsFocus == false && Properties.Mask.UseMaskAsDisplayFormat)
                    return n.ToString(Properties.Mask.EditMask, Properties.Mask.Culture);
                return Properties.GetDisplayText(f, v);
            }
        }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            var p = Properties;
            if (box != null)
            {
                box.ReadOnly = p.ReadOnly;
                box.UseSystemPasswordChar = p.UseSystemPasswordChar;
                box.PasswordChar = p.PasswordChar;
                box.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
                box.CharacterCasing = p.CharacterCasing;
                box.HideSelection = p.HideSelection;
                box.BorderStyle = p.BorderStyle == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.Fixed3D;
                var h = p.Appearance.TextOptions.HAlignment;
                box.TextAlign = h == HorzAlignment.Center ? HorizontalAlignment.Center : h == HorzAlignment.Far ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            }
        }
        public override string Text { get { return PartText; } set { EditValue = value; } }
        ComboBox PartCombo { get { return TextPart as ComboBox; } }
        public int SelectionStart { get { return box != null ? box.SelectionStart : PartCombo?.SelectionStart ?? 0; } set { if (box != null) box.SelectionStart = value; else if (PartCombo != null) PartCombo.SelectionStart = value; } }
        public int SelectionLength { get { return box != null ? box.SelectionLength : PartCombo?.SelectionLength ?? 0; } set { if (box != null) box.SelectionLength = value; else if (PartCombo != null) PartCombo.SelectionLength = value; } }
        public string SelectedText { get { return box != null ? box.SelectedText : PartCombo?.SelectedText ?? ""; } set { if (box != null) box.SelectedText = value; else if (PartCombo != null) PartCombo.SelectedText = value; } }
        public override void SelectAll() { if (box != null) box.SelectAll(); else PartCombo?.SelectAll(); }
        public override void DeselectAll() { box?.DeselectAll(); }
        public void Select(int start, int length) { box?.Select(start, length); }
        public void ScrollToCaret() { box?.ScrollToCaret(); }
        public void Copy() { if (box != null) box.Copy(); else if (SelectionLength > 0) Clipboard.SetText(SelectedText); }
        public void Cut() { if (box != null) box.Cut(); else if (SelectionLength > 0) { Clipboard.SetText(SelectedText); SelectedText = ""; } }
        public void Paste() { if (box != null) box.Paste(); else if (Clipboard.ContainsText()) SelectedText = Clipboard.GetText(); }
        public void Undo() { box?.Undo(); }
        public void AppendText(string text) { EditValue = PartText + text; }
        public new event EventHandler TextChanged { add { base.TextChanged += value; } remove { base.TextChanged -= value; } }
    }

    /// <summary>Multi-line text editor.</summary>
    public class MemoEdit : TextEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemMemoEdit(); }
        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }
        protected override Control CreateTextPart() { var c = base.CreateTextPart(); box.Multiline = true; return c; }
        protected override Size DefaultSize { get { return new Size(100, 96); } }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (box == null) return;
            var p = Properties; box.Multiline = true; box.ScrollBars = p.ScrollBars; box.WordWrap = p.WordWrap; box.AcceptsTab = p.AcceptsTab; box.AcceptsReturn = p.AcceptsReturn;
        }
        public string[] Lines { get { return box.Lines; } set { EditValue = string.Join(Environment.NewLine, value); } }
    }

    /// <summary>Text editor with buttons on its right; a click raises ButtonPressed then ButtonClick.</summary>
    public class ButtonEdit : TextEdit
    {
        Panel host; Panel buttonBar;
        readonly List<Button> shown = new List<Button>();
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemButtonEdit(); }
        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }
        protected override Control CreateInner()
        {
            host = new Panel();
            var part = CreateTextPart();
            SetTextPart(part);
            part.Dock = DockStyle.Fill;
            buttonBar = new Panel { Dock = DockStyle.Right, Width = 0 };
            host.Controls.Add(part);
            host.Controls.Add(buttonBar);
            host.GotFocus += (s, e) => { if (TextPart.CanFocus) TextPart.Focus(); };  // focus on the editor goes to its text, as in the real one
            return host;
        }
        protected override Control CreateTextPart() { return base.CreateTextPart(); }
        /// <summary>True for button kinds that the text part already draws itself (a combo's arrow).</summary>
        protected virtual bool IsBuiltInButton(EditorButton b) { return false; }
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (buttonBar == null) return;
            var p = Properties;
            foreach (var b in shown) b.Dispose();
            shown.Clear();
            buttonBar.Controls.Clear();
            int w = 0; bool combo = false;
            for (int i = p.Buttons.Count - 1; i >= 0; i--)
            {
                var eb = p.Buttons[i];
                if (!eb.Visible || IsBuiltInButton(eb)) continue;
                // Only the first visible Combo-kind button gets a WinForms Button here, so two
                // such buttons on one item show as one. DevExpress draws every button in the
                // collection.
                if (eb.Kind == ButtonPredefines.Combo) { if (combo) continue; combo = true; }  // the item's own drop button and the designer's are one
                var img = eb.Image ?? eb.ImageOptions.Image;
                var btn = new Button { Text = img == null ? eb.DisplayText : "", Image = img, Dock = DockStyle.Right, Enabled = eb.Enabled && p.Enabled, FlatStyle = FlatStyle.System, TabStop = false, Tag = eb };
                int bw = eb.Width > 0 ? eb.Width : Math.Max(18, TextRenderer.MeasureText(btn.Text, Font).Width + 8);
                btn.Width = bw; w += bw;
                if (!string.IsNullOrEmpty(eb.ToolTip)) new ToolTip().SetToolTip(btn, eb.ToolTip);
                btn.Click += (s, e) => PerformClick(eb);
                shown.Add(btn);
                buttonBar.Controls.Add(btn);
            }
            // HideTextEditor hides the text box and lets the button bar fill the editor.
            // DevExpress keeps the text area visible and blocks only typing in it.
            bool hideText = p.TextEditStyle == TextEditStyles.HideTextEditor && !(TextPart is ComboBox);  // a combo's box stays: it shows the value and opens the list, pick-only
            TextPart.Visible = !hideText;
            buttonBar.Dock = hideText ? DockStyle.Fill : DockStyle.Right;
            buttonBar.Width = w;
            if (box != null) box.ReadOnly = p.ReadOnly || p.TextEditStyle != TextEditStyles.Standard;
        }
        /// <summary>Clicks an editor button as the user would.</summary>
        public void PerformClick(EditorButton button)
        {
            if (button == null) return;
            var a = new ButtonPressedEventArgs(button);
            Properties.RaiseButtonPressed(this, a);
            Properties.RaiseButtonClick(this, a);
            OnClickButton(button);
        }
        protected virtual void OnClickButton(EditorButton button) { }
        public event ButtonPressedEventHandler ButtonClick { add { Properties.ButtonClick += value; } remove { Properties.ButtonClick -= value; } }
        public event ButtonPressedEventHandler ButtonPressed { add { Properties.ButtonPressed += value; } remove { Properties.ButtonPressed -= value; } }
    }

    /// <summary>Base of the drop-down editors.</summary>
    public class PopupBaseEdit : ButtonEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPopupBase(); }
        public new RepositoryItemPopupBase Properties { get { return (RepositoryItemPopupBase)base.Properties; } }
        /// <summary>
        /// Popup editors never open anything in this stub: IsPopupOpen is always false, and
        /// ShowPopup and ClosePopup have empty bodies. Popup, QueryPopUp, CloseUp and Closed are
        /// therefore raised only by derived code. In DevExpress, ShowPopup opens the drop-down and
        /// raises these events.
        /// </summary>
        public virtual bool IsPopupOpen { get { return false; } }
        public virtual void ShowPopup() { }
        public virtual void ClosePopup() { }
        public event EventHandler Popup { add { Properties.Popup += value; } remove { Properties.Popup -= value; } }
        public event CancelEventHandler QueryPopUp { add { Properties.QueryPopUp += value; } remove { Properties.QueryPopUp -= value; } }
        public event CloseUpEventHandler CloseUp { add { Properties.CloseUp += value; } remove { Properties.CloseUp -= value; } }
        public event ClosedEventHandler Closed { add { Properties.Closed += value; } remove { Properties.Closed -= value; } }
    }
}
