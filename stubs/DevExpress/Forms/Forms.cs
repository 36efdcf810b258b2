// Stand-in for DevExpress WinForms (DevExpress.XtraEditors forms, panels, labels, buttons, message box), written from the suite's callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{

    /// <summary>Form with a look and feel and an appearance.</summary>
    public class XtraForm : Form
    {
        public XtraForm() { LookAndFeel = new UserLookAndFeel(this); Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
        public UserLookAndFeel LookAndFeel { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public IconOptions IconOptions { get; } = new IconOptions();
        /// <summary>
        /// Only Icon is copied to the form. Image, SvgImage and ShowIcon have no effect in this
        /// stub, while DevExpress can also take the form icon from Image or SvgImage and hides it
        /// when ShowIcon is false.
        /// </summary>
        protected override void OnLoad(EventArgs e) { if (IconOptions.Icon != null) Icon = IconOptions.Icon; base.OnLoad(e); }
        /// <summary>Whether the caption shows a close button; taken when the window is created (class style CS_NOCLOSE).</summary>
        public bool CloseBox { get; set; } = true;
        protected override CreateParams CreateParams { get { var cp = base.CreateParams; if (!CloseBox) cp.ClassStyle |= 0x200; return cp; } }
        /// <summary>Brings the form back from minimized and to the front.</summary>
        public void Restore() { if (WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal; Activate(); }
    }
    public class IconOptions
    {
        public Icon Icon { get; set; }
        public Image Image { get; set; }
        public object SvgImage { get; set; }
        public bool ShowIcon { get; set; } = true;
    }

    /// <summary>User control with a look and feel and an appearance.</summary>
    public class XtraUserControl : UserControl
    {
        public XtraUserControl() { LookAndFeel = new UserLookAndFeel(this); Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
        public UserLookAndFeel LookAndFeel { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>Scrolling container (a Panel that scrolls its content).</summary>
    public class XtraScrollableControl : Panel
    {
        public XtraScrollableControl() { AutoScroll = true; LookAndFeel = new UserLookAndFeel(this); }
        public UserLookAndFeel LookAndFeel { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>Panel with a border style and appearance.</summary>
    public class PanelControl : Panel, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        BorderStyles borderStyle = BorderStyles.Default;
        public PanelControl() { LookAndFeel = new UserLookAndFeel(this); Appearance.Changed += (s, e) => { Appearance.ApplyTo(this); Invalidate(); }; SetStyle(ControlStyles.ResizeRedraw, true); }
        public UserLookAndFeel LookAndFeel { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public new BorderStyles BorderStyle { get { return borderStyle; } set { borderStyle = value; Invalidate(); } }
        public Image ContentImage { get; set; }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ContentImage != null) e.Graphics.DrawImage(ContentImage, (Width - ContentImage.Width) / 2, (Height - ContentImage.Height) / 2);
            if (borderStyle != BorderStyles.NoBorder && DrawBorder)
            {
                var c = Appearance.Options.UseBorderColor && !Appearance.BorderColor.IsEmpty ? Appearance.BorderColor : SystemColors.ControlDark;
                using (var p = new Pen(c)) e.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
            }
        }
        protected virtual bool DrawBorder { get { return true; } }
    }

    /// <summary>Panel with a caption bar on top (and optional header buttons).</summary>
    public partial class GroupControl : PanelControl
    {
        const int CaptionHeight = 20;
        public GroupControl() { AppearanceCaption.Changed += (s, e) => Invalidate(); Padding = new Padding(2, CaptionHeight + 1, 2, 2); }
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public bool ShowCaption { get { return Padding.Top > 2; } set { Padding = new Padding(2, value ? CaptionHeight + 1 : 2, 2, 2); Invalidate(); } }
        public DevExpress.Utils.GroupStyle GroupStyle { get; set; }
        public override string Text { get { return base.Text; } set { base.Text = value; Invalidate(); } }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!ShowCaption) return;
            var r = new Rectangle(0, 0, Width, CaptionHeight);
            var bc = AppearanceCaption.Options.UseBackColor && !AppearanceCaption.BackColor.IsEmpty ? AppearanceCaption.BackColor : SystemColors.ControlLight;
            using (var b = new SolidBrush(bc)) e.Graphics.FillRectangle(b, r);
            var font = AppearanceCaption.HasFont ? AppearanceCaption.Font : Font;
            var fc = AppearanceCaption.Options.UseForeColor && !AppearanceCaption.ForeColor.IsEmpty ? AppearanceCaption.ForeColor : ForeColor;
            TextRenderer.DrawText(e.Graphics, Text, font, new Rectangle(4, 0, Width - 8, CaptionHeight), fc, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            PaintHeaderButtons(e.Graphics, r);
        }
        partial void PaintHeaderButtonsCore(Graphics g, Rectangle caption);
        void PaintHeaderButtons(Graphics g, Rectangle caption) { PaintHeaderButtonsCore(g, caption); }
    }

    /// <summary>Label with an appearance (font, colours, text layout).</summary>
    public class LabelControl : Label
    {
        LabelAutoSizeMode autoSizeMode = LabelAutoSizeMode.Default;
        public LabelControl() { AutoSize = true; LookAndFeel = new UserLookAndFeel(this); Appearance.Changed += (s, e) => ApplyAppearance(); }
        public UserLookAndFeel LookAndFeel { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// AppearanceHovered and AppearanceDisabled are stored but never applied in this stub.
        /// DevExpress uses them while the pointer is over the label or while it is disabled.
        /// </summary>
        public AppearanceObject AppearanceHovered { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public bool AllowHtmlString { get; set; }
        public bool LineVisible { get; set; }
        public LabelLineOrientation LineOrientation { get; set; }
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set { autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; if (value == LabelAutoSizeMode.Vertical) FitHeight(); }
        }
        public ImageAlignToText ImageAlignToText { get; set; }
        public LabelImageOptions ImageOptions { get; } = new LabelImageOptions();
        public new BorderStyles BorderStyle { get; set; }
        void ApplyAppearance()
        {
            Appearance.ApplyTo(this);
            var t = Appearance.TextOptions;
            if (t.HAlignment != DevExpress.Utils.HorzAlignment.Default || t.VAlignment != VertAlignment.Default) TextAlign = t.ToContentAlignment();
            if (autoSizeMode == LabelAutoSizeMode.Vertical) FitHeight();
            Invalidate();
        }
        void FitHeight()
        {
            if (Width <= 0) return;
            var s = TextRenderer.MeasureText(Text ?? "", Font, new Size(Width, int.MaxValue), TextFormatFlags.WordBreak);
            Height = s.Height + Padding.Vertical;
        }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); if (autoSizeMode == LabelAutoSizeMode.Vertical) FitHeight(); }
        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); }
        protected override void OnPaint(PaintEventArgs e)
        {
            // The line is drawn across the full width only when the label has no text. DevExpress
            // also draws it beside the text.
            if (LineVisible && string.IsNullOrEmpty(Text)) { using (var p = new Pen(SystemColors.ControlDark)) e.Graphics.DrawLine(p, 0, Height / 2, Width, Height / 2); return; }
            if (AllowHtmlString && (Text ?? "").IndexOf('<') >= 0)
            {
                // the text's markup tags are dropped, line breaks kept
                string t = System.Text.RegularExpressions.Regex.Replace(Text, @"<\s*br\s*/?\s*>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Bold, colour and other formatting tags are lost, and the text is drawn in one
                // font and colour. DevExpress renders those tags as formatting.
                t = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(t, "<[^>]*>", ""));
                var flags = TextFormatFlags.WordBreak;
                int col = ((int)Math.Log((int)TextAlign, 2)) % 4, row = ((int)Math.Log((int)TextAlign, 2)) / 4;
                flags |= col == 1 ? TextFormatFlags.HorizontalCenter : col == 2 ? TextFormatFlags.Right : TextFormatFlags.Left;
                flags |= row == 1 ? TextFormatFlags.VerticalCenter : row == 2 ? TextFormatFlags.Bottom : TextFormatFlags.Top;
                TextRenderer.DrawText(e.Graphics, t, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, flags);
                return;
            }
            base.OnPaint(e);
        }
    }
    public enum LabelLineOrientation { Default, Horizontal, Vertical }
    public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }
    public class LabelImageOptions { public Image Image { get; set; } public ImageCollection Images { get; set; } public int ImageIndex { get; set; } = -1; public ContentAlignment Alignment { get; set; } }

    /// <summary>Options of the image a button shows.</summary>
    public class SimpleButtonImageOptions
    {
        internal Action Changed;
        Image image; ImageLocation location;
        public Image Image { get { return image; } set { image = value; Changed?.Invoke(); } }
        public ImageLocation Location { get { return location; } set { location = value; Changed?.Invoke(); } }
        public object Images { get; set; }
        public int ImageIndex { get; set; } = -1;
        public object SvgImage { get; set; }
        public Size SvgImageSize { get; set; }
    }

    /// <summary>Push button with an appearance and an image.</summary>
    public class SimpleButton : Button
    {
        public SimpleButton() { LookAndFeel = new UserLookAndFeel(this); UseVisualStyleBackColor = true; Appearance.Changed += (s, e) => ApplyAppearance(); ImageOptions.Changed = ApplyImage; }
        public UserLookAndFeel LookAndFeel { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// The hover and disabled appearances, AllowHtmlDraw, AllowGlyphSkinning,
        /// ShowFocusRectangle and StyleController are kept but never read in this stub. DevExpress
        /// applies them when it draws the button.
        /// </summary>
        public AppearanceObject AppearanceHovered { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();
        public new virtual Image Image { get { return ImageOptions.Image; } set { ImageOptions.Image = value; } }
        public DefaultBoolean AllowHtmlDraw { get; set; }
        public bool ShowToolTips { get; set; } = true;
        /// <summary>Lays the button out again after its settings changed.</summary>
        public void LayoutChanged() { ApplyAppearance(); ApplyImage(); PerformLayout(); Invalidate(); }
        public ImageLocation ImageLocation { get { return ImageOptions.Location; } set { ImageOptions.Location = value; } }
        public new int ImageIndex { get { return ImageOptions.ImageIndex; } set { ImageOptions.ImageIndex = value; ApplyImage(); } }
        public new object ImageList { get { return ImageOptions.Images; } set { ImageOptions.Images = value; ApplyImage(); } }
        public bool AllowFocus { get { return GetStyle(ControlStyles.Selectable); } set { SetStyle(ControlStyles.Selectable, value); TabStop = value; } }
        public DefaultBoolean AllowGlyphSkinning { get; set; }
        public DefaultBoolean ShowFocusRectangle { get; set; }
        public object StyleController { get; set; }
        public string ToolTip { get { return tip?.GetToolTip(this) ?? ""; } set { (tip ?? (tip = new ToolTip())).SetToolTip(this, value); } }
        public SuperToolTip SuperTip { get { return superTip; } set { superTip = value; ToolTip = value?.ToolTipText; } }
        public ToolTipController ToolTipController { get { return controller; } set { controller = value; controller?.AddClientControl(this); } }
        ToolTip tip; SuperToolTip superTip; ToolTipController controller;
        public PaintStyles PaintStyle { get; set; }
        public bool AutoWidthInLayoutControl { get; set; }
        BorderStyles buttonStyle = BorderStyles.Default;
        /// <summary>Look of the button's border; NoBorder draws it flat without a frame.</summary>
        public BorderStyles ButtonStyle { get { return buttonStyle; } set { buttonStyle = value; FlatStyle = value == BorderStyles.NoBorder || value == BorderStyles.Flat || value == BorderStyles.HotFlat || value == BorderStyles.UltraFlat ? FlatStyle.Flat : FlatStyle.Standard; if (value == BorderStyles.NoBorder) FlatAppearance.BorderSize = 0; } }
        public BorderStyles BorderStyle { get { return ButtonStyle; } set { ButtonStyle = value; } }
        public Size CalcBestSize() { var s = GetPreferredSize(Size.Empty); return new Size(Math.Max(s.Width, 20), Math.Max(s.Height, Height)); }
        bool applyingAppearance;
        void ApplyAppearance()
        {
            // a BackColor/ForeColor override that writes Appearance back must not come round again
            if (applyingAppearance) return;
            applyingAppearance = true;
            try { ApplyAppearanceCore(); } finally { applyingAppearance = false; }
        }
        void ApplyAppearanceCore()
        {
            var a = Appearance;
            if (a.HasFont) Font = a.Font;
            if (a.Options.UseForeColor && !a.ForeColor.IsEmpty) ForeColor = a.ForeColor;
            if (a.Options.UseBackColor && !a.BackColor.IsEmpty && a.BackColor.A == 255) { BackColor = a.BackColor; UseVisualStyleBackColor = false; }
            var t = a.TextOptions;
            if (t.HAlignment != DevExpress.Utils.HorzAlignment.Default || t.VAlignment != VertAlignment.Default) TextAlign = t.ToContentAlignment();
        }
        void ApplyImage()
        {
            Image img = ImageOptions.Image;
            if (img == null && ImageOptions.ImageIndex >= 0)
            {
                if (ImageOptions.Images is ImageCollection ic) img = ic.Images[ImageOptions.ImageIndex];
                else if (ImageOptions.Images is System.Windows.Forms.ImageList il && ImageOptions.ImageIndex < il.Images.Count) img = il.Images[ImageOptions.ImageIndex];
            }
            base.Image = img;
            switch (ImageOptions.Location)
            {
                case ImageLocation.MiddleCenter: ImageAlign = ContentAlignment.MiddleCenter; TextImageRelation = TextImageRelation.Overlay; break;
                case ImageLocation.TopCenter: ImageAlign = ContentAlignment.TopCenter; TextImageRelation = TextImageRelation.ImageAboveText; break;
                case ImageLocation.MiddleRight: ImageAlign = ContentAlignment.MiddleRight; TextImageRelation = TextImageRelation.TextBeforeImage; break;
                case ImageLocation.BottomCenter: ImageAlign = ContentAlignment.BottomCenter; TextImageRelation = TextImageRelation.TextAboveImage; break;
                default: ImageAlign = ContentAlignment.MiddleLeft; TextImageRelation = img != null && !string.IsNullOrEmpty(Text) ? TextImageRelation.ImageBeforeText : TextImageRelation.Overlay; break;
            }
        }
    }
    public enum PaintStyles { Default, Light }

    /// <summary>Toggle button: a click flips Checked; buttons with the same GroupIndex (>= 0) act as one radio group.</summary>
    public class CheckButton : SimpleButton
    {
        bool isChecked;
        public CheckButton() { }
        public CheckButton(bool check) { isChecked = check; }
        public int GroupIndex { get; set; } = -1;
        public bool AllowAllUnchecked { get; set; }
        public virtual bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (value && GroupIndex >= 0 && Parent != null)
                    foreach (Control c in Parent.Controls) if (c != this && c is CheckButton o && o.GroupIndex == GroupIndex) o.Checked = false;
                UpdateLook();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public event EventHandler CheckedChanged;
        protected override void OnClick(EventArgs e)
        {
            if (GroupIndex >= 0 && isChecked && !AllowAllUnchecked) { base.OnClick(e); return; }
            Checked = !Checked;
            base.OnClick(e);
        }
        void UpdateLook() { FlatStyle = isChecked ? FlatStyle.Flat : FlatStyle.Standard; if (isChecked) FlatAppearance.BorderSize = 2; Invalidate(); }
    }

    /// <summary>Button that opens a drop-down (a popup menu or a DXPopupMenu) from its arrow.</summary>
    public class DropDownButton : SimpleButton
    {
        public object DropDownControl { get; set; }
        public bool ActAsDropDown { get; set; }
        public DropDownArrowStyle DropDownArrowStyle { get; set; }
        public object MenuManager { get; set; }
        public event EventHandler ArrowButtonClick;
        protected override void OnClick(EventArgs e)
        {
            // the arrow part (painted at the right) opens the drop-down unless the arrow is hidden
            if (ActAsDropDown || DropDownArrowStyle == DropDownArrowStyle.Show || DropDownArrowStyle != DropDownArrowStyle.Hide && PointToClient(MousePosition).X >= Width - 16) { ArrowButtonClick?.Invoke(this, e); ShowDropDown(); }
            else base.OnClick(e);
        }
        public void ShowDropDown()
        {
            var p = new Point(0, Height);
            if (DropDownControl is Utils.Menu.DXPopupMenu dx) { dx.ShowPopup(this, p); return; }
            if (DropDownControl is ContextMenuStrip cms) { cms.Show(this, p); return; }
            var m = DropDownControl?.GetType().GetMethod("ShowPopup", new[] { typeof(Point) });
            m?.Invoke(DropDownControl, new object[] { PointToScreen(p) });
        }
        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (DropDownArrowStyle != DropDownArrowStyle.Hide) TextRenderer.DrawText(pevent.Graphics, "\u25BE", Font, new Rectangle(Width - 16, 0, 14, Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
        }
    }

    /// <summary>Message box with the plain WinForms MessageBox behind it.</summary>
    public static class XtraMessageBox
    {
        public static DefaultBoolean AllowHtmlText { get; set; }
        public static DialogResult Show(string text) { return MessageBox.Show(text); }
        public static DialogResult Show(string text, string caption) { return MessageBox.Show(text, caption); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(text, caption, buttons); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(text, caption, buttons, icon); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton def) { return MessageBox.Show(text, caption, buttons, icon, def); }
        /// <summary>
        /// allowHtml is ignored, so markup shows as plain text. DevExpress formats the text when
        /// this argument is True.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, DefaultBoolean allowHtml) { return MessageBox.Show(text, caption, buttons, icon); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton def, DefaultBoolean allowHtml) { return MessageBox.Show(text, caption, buttons, icon, def); }
        public static DialogResult Show(IWin32Window owner, string text) { return MessageBox.Show(owner, text); }
        public static DialogResult Show(IWin32Window owner, string text, string caption) { return MessageBox.Show(owner, text, caption); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(owner, text, caption, buttons); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(owner, text, caption, buttons, icon); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton def) { return MessageBox.Show(owner, text, caption, buttons, icon, def); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, DefaultBoolean allowHtml) { return MessageBox.Show(owner, text, caption, buttons, icon); }
        /// <summary>
        /// The look and feel is ignored and the plain system box appears. DevExpress paints the box
        /// with that skin.
        /// </summary>
        public static DialogResult Show(UserLookAndFeel lookAndFeel, string text) { return MessageBox.Show(text); }
        public static DialogResult Show(UserLookAndFeel lookAndFeel, string text, string caption) { return MessageBox.Show(text, caption); }
        public static DialogResult Show(UserLookAndFeel lookAndFeel, string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(text, caption, buttons); }
        public static DialogResult Show(UserLookAndFeel lookAndFeel, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(text, caption, buttons, icon); }
        public static DialogResult Show(UserLookAndFeel lookAndFeel, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(owner, text, caption, buttons, icon); }
        /// <summary>
        /// Buttons and Icon are internal here and callers can't set them, so this overload always
        /// shows an OK button and no icon. In DevExpress the args carry these choices.
        /// </summary>
        public static DialogResult Show(XtraMessageBoxArgs args) { return MessageBox.Show(args.Owner, args.Text, args.Caption, args.Buttons, args.Icon); }
    }
    public class XtraMessageBoxArgs
    {
        public XtraMessageBoxArgs() { }
        public XtraMessageBoxArgs(IWin32Window owner, string text, string caption) { Owner = owner; Text = text; Caption = caption; }
        public IWin32Window Owner { get; set; }
        public string Text { get; set; }
        public string Caption { get; set; }
        internal MessageBoxButtons Buttons { get; set; }
        internal MessageBoxIcon Icon { get; set; }
    }

    /// <summary>Component that lends its appearance to the editors that name it.</summary>
    public class StyleController : Component, IStyleController, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public StyleController() { }
        public StyleController(IContainer c) { c?.Add(this); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(null);
        public BorderStyles BorderStyle { get; set; }
    }

    /// <summary>A thin line that separates parts of a screen.</summary>
    public class SeparatorControl : Control, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public SeparatorControl() { SetStyle(ControlStyles.ResizeRedraw, true); }
        public Color LineColor { get; set; } = SystemColors.ControlDark;
        public int LineThickness { get; set; } = 1;
        public Orientation LineOrientation { get; set; }
        protected override void OnPaint(PaintEventArgs e)
        {
            using (var p = new Pen(LineColor, LineThickness))
                if (LineOrientation == Orientation.Horizontal) e.Graphics.DrawLine(p, Padding.Left, Height / 2, Width - Padding.Right, Height / 2);
                else e.Graphics.DrawLine(p, Width / 2, Padding.Top, Width / 2, Height - Padding.Bottom);
        }
    }
}
