// Stand-in for DevExpress WinForms (DevExpress.Utils: images, tool tips, menus, shortcuts), written from the suite's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>A list of images (and the stream that the designer stores them in).</summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }
        public ImageCollectionImages Images { get; } = new ImageCollectionImages();
        public Size ImageSize { get; set; } = new Size(16, 16);
        public Color TransparentColor { get; set; }
        public ImageCollectionStreamer ImageStream
        {
            get { return new ImageCollectionStreamer(this); }
            set { if (value != null) foreach (var i in value.Images) Images.Add(i); }
        }
        public void AddImage(Image image) { Images.Add(image); }
        public void AddImage(Image image, string name) { Images.Add(image, name); }
        /// <summary>
        /// The index, the type and the resource name are ignored in this stub, and the image is
        /// always appended at the end. The library's InsertImage places the image at the given
        /// index.
        /// </summary>
        public void InsertImage(Image image, string name, Type t, string resName, int index) { Images.Add(image, name); }
        /// <summary>
        /// As with the overload above, the index is ignored here and the image is appended at the
        /// end. The library inserts it at that position.
        /// </summary>
        public void InsertImage(Image image, string name, Type t, int index) { Images.Add(image, name); }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ImageCollectionImages : List<Image>
    {
        readonly List<string> keys = new List<string>();
        public new void Add(Image image) { Add(image, ""); }
        public void Add(Image image, string name) { base.Add(image); keys.Add(name ?? ""); }
        public Image this[string name] { get { int i = keys.IndexOf(name); return i < 0 ? null : this[i]; } }
        public new Image this[int index] { get { return index >= 0 && index < Count ? base[index] : null; } set { base[index] = value; } }
        public string[] Keys { get { return keys.ToArray(); } }
        public void SetKeyName(int index, string name) { while (keys.Count <= index) keys.Add(""); keys[index] = name ?? ""; }
    }

    /// <summary>Serialized image list of a designer resource: holds a plain list of images.</summary>
    [Serializable]
    /// <summary>Made from a resource text: the number of blank images it holds (the images are art the suite does not ship).</summary>
    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (!(value is string s)) return base.ConvertFrom(context, culture, value);
            var st = new ImageCollectionStreamer(null);
            for (int i = 0, n = int.Parse(s.Trim()); i < n; i++) st.Images.Add(new Bitmap(16, 16));
            return st;
        }
    }

    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        public ImageCollectionStreamer(ImageCollection owner) { if (owner != null) Images.AddRange(owner.Images); }
        [NonSerialized] List<Image> images;
        public List<Image> Images { get { return images ?? (images = new List<Image>()); } }
    }

    public class KeyShortcut
    {
        public static readonly KeyShortcut Empty = new KeyShortcut(Keys.None);
        public KeyShortcut() : this(Keys.None) { }
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
        public bool IsExist { get { return Key != Keys.None; } }
        public override string ToString() { return Key == Keys.None ? "" : new KeysConverter().ConvertToString(Key); }
    }

    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
        public bool Handled { get; set; }
        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e) { return e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta); }
        public static DXMouseEventArgs GetMouseArgs(Control c, EventArgs e)
        {
            var me = e as MouseEventArgs;
            if (me != null) return GetMouseArgs(me);
            var p = c != null ? c.PointToClient(Control.MousePosition) : Control.MousePosition;
            return new DXMouseEventArgs(Control.MouseButtons, 1, p.X, p.Y, 0);
        }
    }

    public class HideException : Exception { }

    public static class MouseButtonsExtensions
    {
        public static bool IsLeft(this MouseButtons buttons) { return (buttons & MouseButtons.Left) != 0; }
    }

    public class ImageOptions
    {
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
        public object SvgImage { get; set; }
        public int ImageIndex { get; set; } = -1;
        public object Images { get; set; }
        public void Reset() { Image = LargeImage = null; SvgImage = null; ImageIndex = -1; Images = null; }
    }

    // ---- tool tips ----
    public enum ToolTipType { Default, Standard, SuperTip, Flyout }
    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning, WindLogo }
    public enum ToolTipLocation { Default, BottomLeft, BottomCenter, BottomRight, TopLeft, TopCenter, TopRight, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, Fixed }

    public abstract class BaseToolTipItem
    {
        public string Text { get; set; }
        public Image Image { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool AllowHtmlText { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
    }
    public class ToolTipItem : BaseToolTipItem { }
    public class ToolTipTitleItem : BaseToolTipItem { }

    public class ToolTipSetupArgs
    {
        public ToolTipTitleItemInfo Title { get; } = new ToolTipTitleItemInfo();
        public ToolTipTitleItemInfo Contents { get; } = new ToolTipTitleItemInfo();
        public ToolTipTitleItemInfo Footer { get; } = new ToolTipTitleItemInfo();
    }
    public class ToolTipTitleItemInfo { public string Text { get; set; } public Image Image { get; set; } }

    /// <summary>Rich tool tip: a list of title/text items; shown as the joined text.</summary>
    public class SuperToolTip
    {
        public List<BaseToolTipItem> Items { get; } = new List<BaseToolTipItem>();
        public bool AllowHtmlText { get; set; }
        public int MaxWidth { get; set; }
        public void Setup(ToolTipSetupArgs args)
        {
            Items.Clear();
            if (!string.IsNullOrEmpty(args.Title.Text)) Items.Add(new ToolTipTitleItem { Text = args.Title.Text, Image = args.Title.Image });
            if (!string.IsNullOrEmpty(args.Contents.Text)) Items.Add(new ToolTipItem { Text = args.Contents.Text, Image = args.Contents.Image });
            if (!string.IsNullOrEmpty(args.Footer.Text)) Items.Add(new ToolTipItem { Text = args.Footer.Text });
        }
        public string ToolTipText { get { var parts = new List<string>(); foreach (var i in Items) if (!string.IsNullOrEmpty(i.Text)) parts.Add(i.Text); return string.Join(Environment.NewLine, parts); } }
        public override string ToString() { return ToolTipText; }
    }

    public class ToolTipControlInfo
    {
        public ToolTipControlInfo() { }
        public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
        public ToolTipControlInfo(object obj, string text, string title) : this(obj, text) { Title = title; }
        public ToolTipControlInfo(object obj, string text, string title, ToolTipIconType icon) : this(obj, text, title) { IconType = icon; }
        public object Object { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public ToolTipIconType IconType { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public bool Interval { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, object selectedObject, ToolTipControlInfo info, Point controlMousePosition)
        { SelectedControl = control; SelectedObject = selectedObject; Info = info; ControlMousePosition = controlMousePosition; }
        public Control SelectedControl { get; }
        public object SelectedObject { get; set; }
        public ToolTipControlInfo Info { get; set; }
        public Point ControlMousePosition { get; }
    }
    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public ToolTipControllerShowEventArgs() { }
        public Control SelectedControl { get; set; }
        public object SelectedObject { get; set; }
        public string ToolTip { get; set; }
        public string Title { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipIconType IconType { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
        public bool Show { get; set; } = true;
    }
    public delegate void ToolTipControllerBeforeShowEventHandler(object sender, ToolTipControllerShowEventArgs e);

    /// <summary>Tool tips for controls, over a WinForms ToolTip. Controls that ask for GetActiveObjectInfo get their text on mouse move.</summary>
    public class ToolTipController : Component
    {
        readonly ToolTip tip = new ToolTip();
        readonly HashSet<Control> hooked = new HashSet<Control>();
        public ToolTipController() { }
        public ToolTipController(IContainer container) { container?.Add(this); }
        static ToolTipController defaultController;
        public bool Active { get { return tip.Active; } set { tip.Active = value; } }
        public ToolTipType ToolTipType { get; set; }
        public int InitialDelay { get { return tip.InitialDelay; } set { tip.InitialDelay = value; } }
        public int AutoPopDelay { get { return tip.AutoPopDelay; } set { tip.AutoPopDelay = value; } }
        public int ReshowDelay { get { return tip.ReshowDelay; } set { tip.ReshowDelay = value; } }
        public bool AllowHtmlText { get; set; }
        public ToolTipIconType IconType { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        ToolTipControllerGetActiveObjectInfoEventHandler getActiveObjectInfo;
        /// <summary>Asks for the tip of the point under the mouse. Controls that only keep this controller in a
        /// ToolTipController property (grids, tree lists...) are found by watching the mouse while there are handlers.</summary>
        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo
        {
            // The first handler starts a 300 ms timer that polls the mouse through Watch, and
            // removing the last handler disposes that timer. The library raises this event from
            // its own hover tracking and uses no such polling timer.
            add { getActiveObjectInfo += value; if (watch == null) { watch = new Timer { Interval = 300 }; watch.Tick += (s, e) => Watch(); watch.Start(); } }
            remove { getActiveObjectInfo -= value; if (getActiveObjectInfo == null && watch != null) { watch.Dispose(); watch = null; } }
        }
        Timer watch; Point lastMouse; Control lastOwner; string lastText;
        /// <summary>Finds the control under the mouse whose ToolTipController is this one and shows the tip its handlers give.</summary>
        void Watch()
        {
            var screen = Control.MousePosition;
            var f = Form.ActiveForm;
            if (f == null || !f.Bounds.Contains(screen))
                for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                    if (Application.OpenForms[i].Visible && Application.OpenForms[i].Bounds.Contains(screen)) { f = Application.OpenForms[i]; break; }
            if (f == null || screen == lastMouse) return;
            lastMouse = screen;
            Control c = f, owner = null;
            while (true)
            {
                if (c != f && UsesThis(c)) owner = c;
                var child = c.GetChildAtPoint(c.PointToClient(screen), GetChildAtPointSkip.Invisible);
                if (child == null) break;
                c = child;
            }
            for (var p = c; owner == null && p != null; p = p.Parent) if (UsesThis(p)) owner = p;
            if (owner == null || hooked.Contains(owner)) { if (lastOwner != null) { tip.Hide(lastOwner); lastOwner = null; lastText = null; } return; }
            var pt = owner.PointToClient(screen);
            var args = new ToolTipControllerGetActiveObjectInfoEventArgs(owner, null, null, pt);
            getActiveObjectInfo?.Invoke(this, args);
            string text = args.Info == null ? null : (args.Info.SuperTip?.ToolTipText ?? args.Info.Text);
            if (text != null)
            {
                var sa = new ToolTipControllerShowEventArgs { SelectedControl = owner, ToolTip = text, Title = args.Info.Title, SelectedObject = args.Info.Object };
                BeforeShow?.Invoke(this, sa); text = sa.Show ? sa.ToolTip : null;
            }
            if (text == lastText && owner == lastOwner) return;
            if (lastOwner != null && lastOwner != owner) tip.Hide(lastOwner);
            lastOwner = owner; lastText = text;
            if (text == null) tip.Hide(owner); else tip.Show(text, owner, pt.X + 12, pt.Y + 16, tip.AutoPopDelay > 0 ? tip.AutoPopDelay : 5000);
        }
        bool UsesThis(Control c)
        {
            foreach (var p in c.GetType().GetProperties())
                if (p.Name == "ToolTipController" && p.PropertyType == typeof(ToolTipController) && p.GetIndexParameters().Length == 0 && ReferenceEquals(p.GetValue(c, null), this)) return true;
            return false;
        }
        public event ToolTipControllerBeforeShowEventHandler BeforeShow;

        public void SetToolTip(Control c, string text) { if (c != null) tip.SetToolTip(c, text); }
        /// <summary>
        /// This has an empty body in this stub, so the title is dropped. The library's SetTitle
        /// sets the title shown in the control's tip.
        /// </summary>
        public void SetTitle(Control c, string title) { }
        public void ShowHint(string text) { ShowHint(text, Control.MousePosition); }
        public void ShowHint(string text, Point screenPoint)
        {
            var f = Form.ActiveForm; if (f == null || string.IsNullOrEmpty(text)) return;
            hooked.Add(f); tip.Show(text, f, f.PointToClient(screenPoint + new Size(12, 16)), tip.AutoPopDelay > 0 ? tip.AutoPopDelay : 5000);
        }
        public void ShowHint(ToolTipControlInfo info) { if (info != null) ShowHint(info.SuperTip?.ToolTipText ?? info.Text); }
        public void ShowHint(ToolTipControllerShowEventArgs args) { if (args != null) ShowHint(args.SuperTip?.ToolTipText ?? args.ToolTip); }
        /// <summary>
        /// The title is ignored in this stub and only the text is shown. The library shows the
        /// title in the hint's heading.
        /// </summary>
        public void ShowHint(string text, string title) { ShowHint(text); }

        /// <summary>Hooks a control so that GetActiveObjectInfo decides its tip on mouse move (called by the controls that take a controller).</summary>
        public void AddClientControl(Control c)
        {
            if (c == null || !hooked.Add(c)) return;
            string last = null;
            c.MouseMove += (s, e) =>
            {
                if (getActiveObjectInfo == null) return;
                var args = new ToolTipControllerGetActiveObjectInfoEventArgs(c, null, null, e.Location);
                getActiveObjectInfo(this, args);
                string text = args.Info == null ? null : (args.Info.SuperTip?.ToolTipText ?? args.Info.Text);
                if (text != null)
                {
                    var sa = new ToolTipControllerShowEventArgs { SelectedControl = c, ToolTip = text, Title = args.Info.Title, SelectedObject = args.Info.Object };
                    BeforeShow?.Invoke(this, sa); text = sa.Show ? sa.ToolTip : null;
                }
                if (text != last) { last = text; if (text == null) tip.Hide(c); else tip.Show(text, c, e.X + 12, e.Y + 16, tip.AutoPopDelay > 0 ? tip.AutoPopDelay : 5000); }
            };
            c.MouseLeave += (s, e) => { last = null; tip.Hide(c); };
        }
        protected override void Dispose(bool disposing) { if (disposing) { tip.Dispose(); watch?.Dispose(); watch = null; } base.Dispose(disposing); }
    }


    /// <summary>
    /// This class has no members in this stub. The library's helper creates images from embedded
    /// resources.
    /// </summary>
    public static class ResourceImageHelper
    {
    }
}

namespace DevExpress.Utils.Menu
{
    public enum DXMenuItemPriority { Normal, Low, High }

    /// <summary>A menu item of an editor's/grid's context menu; turned into a ToolStripMenuItem when shown.</summary>
    public class DXMenuItem
    {
        public DXMenuItem() { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }
        public DXMenuItem(string caption, EventHandler click, Image image) : this(caption, click) { Image = image; }
        public DXMenuItem(string caption, EventHandler click, Image image, Image largeImage) : this(caption, click, image) { }
        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }
        public Image Image { get; set; }
        public Keys Shortcut { get; set; }
        public DXMenuItemPriority Priority { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public DevExpress.Utils.ImageOptions ImageOptions { get; } = new DevExpress.Utils.ImageOptions();
        public DXSubMenuItem Collection { get; internal set; }
        public event EventHandler Click;
        protected virtual void OnClick() { Click?.Invoke(this, EventArgs.Empty); }

        internal virtual ToolStripItem ToToolStripItem()
        {
            var mi = new ToolStripMenuItem(Caption, Image ?? ImageOptions.Image) { Enabled = Enabled, Visible = Visible, Tag = Tag };
            mi.Click += (s, e) => OnClick();
            return mi;
        }
    }



    public class DXMenuItemCollection : List<DXMenuItem>
    {
        public new void Add(DXMenuItem item) { base.Add(item); }
        public void AddRange(IEnumerable<DXMenuItem> items) { base.AddRange(items); }
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { }
        public DXSubMenuItem(string caption) : base(caption) { }
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
        public event EventHandler BeforePopup;
        internal override ToolStripItem ToToolStripItem()
        {
            var mi = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Visible = Visible };
            BeforePopup?.Invoke(this, EventArgs.Empty);
            DXPopupMenu.Fill(mi.DropDownItems, Items);
            return mi;
        }
    }

    public enum MenuViewType { Menu, RibbonMiniToolbar, Toolbar }

    /// <summary>A context menu made of DXMenuItems, shown as a ContextMenuStrip.</summary>
    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu() { }
        public DXPopupMenu(EventHandler beforePopup) { if (beforePopup != null) BeforePopup += beforePopup; }
        public MenuViewType MenuViewType { get; set; }
        internal static void Fill(ToolStripItemCollection target, IEnumerable<DXMenuItem> items)
        {
            foreach (var it in items)
            {
                if (!it.Visible) continue;
                if (it.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(it.ToToolStripItem());
            }
        }
        public void ShowPopup(Control control, Point pos)
        {
            var cms = new ContextMenuStrip();
            Fill(cms.Items, Items);
            if (cms.Items.Count > 0) cms.Show(control, pos);
        }
    }

    public static class MenuManagerHelper
    {
    }
}
