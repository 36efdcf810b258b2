// Stand-in for DevExpress WinForms (XtraBars: bar items, links and their events), written from the suite's callers.
// Each link of an item becomes a ToolStrip item (button, menu item, label, drop-down or hosted editor) in the bar,
// menu or popup that holds it; item settings go to every such ToolStrip item, and a click raises ItemClick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime, OnlyInMenus = OnlyInRuntime + 10 }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    [Flags] public enum BarLinkUserDefines { None = 0, Caption = 1, Glyph = 2, PaintStyle = 4, Width = 8, KeyTip = 16 }
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }
    public enum BarStaticItemSize { None, Content, Spring }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    [Flags] public enum BarCanDockStyle { Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }
    public enum MenuDrawMode { Default, LargeImagesText, LargeImagesTextDescription, SmallImagesText }

    public class BarShortcut
    {
        public BarShortcut() { }
        public BarShortcut(Keys key) { Key = key; }
        /// <summary>
        /// The second key is kept but never bound to anything, so a two-key shortcut does not work
        /// in this stub, unlike DevExpress, where key1 followed by key2 triggers the item.
        /// </summary>
        public BarShortcut(Keys key1, Keys key2) { Key = key1; SecondKey = key2; }
        public BarShortcut(Shortcut shortcut) { Key = (Keys)shortcut; }
        public Keys Key { get; }
        public Keys SecondKey { get; }
        public bool IsExist => Key != Keys.None;
        public static readonly BarShortcut Empty = new BarShortcut();
        public override string ToString() => IsExist ? new KeysConverter().ConvertToString(Key) : "";
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
    public class ShortcutItemClickEventArgs : CancelEventArgs
    {
        public ShortcutItemClickEventArgs(BarItem item, BarShortcut shortcut) { Item = item; Shortcut = shortcut; }
        public BarItem Item { get; }
        public BarShortcut Shortcut { get; }
    }
    public delegate void ShortcutItemClickEventHandler(object sender, ShortcutItemClickEventArgs e);
    public class QueryShowPopupMenuEventArgs : CancelEventArgs
    {
        public QueryShowPopupMenuEventArgs(PopupMenu menu, Control control, Point position) { Menu = menu; Control = control; Position = position; }
        public PopupMenu Menu { get; }
        public Control Control { get; }
        public Point Position { get; }
    }
    public delegate void QueryShowPopupMenuEventHandler(object sender, QueryShowPopupMenuEventArgs e);

    public class BarItemImageOptions
    {
        internal BarItem owner;
        Image image, largeImage;
        int imageIndex = -1;
        public Image Image { get => image; set { image = value; owner?.UpdateLinks(); } }
        public Image LargeImage { get => largeImage; set { largeImage = value; owner?.UpdateLinks(); } }
        public int ImageIndex { get => imageIndex; set { imageIndex = value; owner?.UpdateLinks(); } }
        /// <summary>
        /// LargeImageIndex, SvgImage and SvgImageSize are stored but never drawn in this stub,
        /// unlike DevExpress, which renders the large and SVG images.
        /// </summary>
        public int LargeImageIndex { get; set; } = -1;
        public object Images { get; set; }
        public object SvgImage { get; set; }
        public Size SvgImageSize { get; set; }
        public bool AllowGlyphSkinning { get; set; }
    }
    public class BarItemAppearance : AppearanceObject
    {
        public TextOptions GetTextOptions() => TextOptions;
    }
    public class BarItemAppearances : StateAppearances
    {
        public AppearanceObject GetAppearance(ViewInfo.BarLinkState state) => state == ViewInfo.BarLinkState.Highlighted ? Hovered : state == ViewInfo.BarLinkState.Pressed ? Pressed : state == ViewInfo.BarLinkState.Disabled ? Disabled : Normal;
    }

    public abstract class BarItem : Component
    {
        string caption = "";
        bool enabled = true;
        BarItemVisibility visibility;
        BarManager manager;
        internal readonly List<ToolStripItem> parts = new List<ToolStripItem>();
        protected BarItem() { ImageOptions = new BarItemImageOptions { owner = this }; }
        public BarManager Manager { get => manager; set { if (manager == value) return; manager = value; if (value != null && !value.Items.Contains(this)) value.Items.Add(this); } }
        public string Name { get; set; } = "";
        public int Id { get; set; } = -1;
        public virtual string Caption { get => caption; set { caption = value ?? ""; UpdateLinks(); } }
        public bool Enabled { get => enabled; set { enabled = value; UpdateLinks(); } }
        public BarItemVisibility Visibility { get => visibility; set { visibility = value; UpdateLinks(); } }
        public object Tag { get; set; }
        public string Hint { get; set; } = "";
        public string Description { get; set; } = "";
        public SuperToolTip SuperTip { get; set; }
        public BarItemImageOptions ImageOptions { get; }
        public Image Glyph { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public int ImageIndex { get => ImageOptions.ImageIndex; set => ImageOptions.ImageIndex = value; }
        public int LargeImageIndex { get => ImageOptions.LargeImageIndex; set => ImageOptions.LargeImageIndex = value; }
        public BarShortcut ItemShortcut { get; set; } = BarShortcut.Empty;
        public string ShortcutKeyDisplayString { get; set; }
        public DefaultBoolean ShowItemShortcut { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public BarItemAppearance Appearance { get; } = new BarItemAppearance();
        /// <summary>
        /// The stub never applies ItemAppearance to any ToolStrip item, so hovered, pressed and
        /// disabled appearances have no effect. Only Appearance is used, in ApplyTo.
        /// </summary>
        public BarItemAppearances ItemAppearance { get; } = new BarItemAppearances();
        public DevExpress.XtraEditors.Controls.BorderStyles Border { get; set; }
        public DefaultBoolean AllowHtmlText { get; set; }
        public StringAlignment TextAlignment { get; set; }
        public BarItemLinkCollection Links { get; } = new BarItemLinkCollection(null);
        public bool IsLinkInMenu(BarItemLink link) => link?.holder is PopupMenu || link?.holder is BarSubItem || link?.holder is Bar b && b.IsMainMenu;
        public event ItemClickEventHandler ItemClick, ItemPress;
        public void PerformClick() => OnClick(Links.Count > 0 ? Links[0] : null);
        public void Refresh() => UpdateLinks();
        public virtual void Reset() { }
        internal virtual void OnClick(BarItemLink link)
        {
            var e = new ItemClickEventArgs(this, link);
            ItemPress?.Invoke(this, e);
            ItemClick?.Invoke(this, e);
            manager?.RaiseItemClick(e);
            PopupMenuBase.RaiseClosedByItem();
        }
        internal bool IsVisibleIn(bool menu) => visibility == BarItemVisibility.Always || visibility == BarItemVisibility.OnlyInRuntime || visibility == BarItemVisibility.OnlyInMenus && menu;

        // ---- the ToolStrip items that show this item ----
        internal virtual ToolStripItem CreatePart(BarItemLink link, bool inMenu)
        {
            ToolStripItem t = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            t.Click += (s, e) => OnClick(link);
            return t;
        }
        internal ToolStripItem MakePart(BarItemLink link, bool inMenu)
        {
            var t = CreatePart(link, inMenu);
            t.Tag = link;
            parts.Add(t);
            t.Disposed += (s, e) => parts.Remove(t);
            link.part = t;
            ApplyTo(t, link);
            return t;
        }
        internal static string PlainText(string s, DefaultBoolean html)
        {
            if (string.IsNullOrEmpty(s)) return "";
            // This stub turns HTML-formatted captions into plain text by replacing <br> with a
            // newline and stripping every tag, whereas DevExpress renders the bold text and line
            // breaks.
            if (html == DefaultBoolean.True || s.Contains("<br>") || s.Contains("<b>")) s = Regex.Replace(Regex.Replace(s, "<br>", "\n", RegexOptions.IgnoreCase), "<[^>]*>", "");
            return s;
        }
        internal virtual void ApplyTo(ToolStripItem t, BarItemLink link)
        {
            bool inMenu = t.Owner is ToolStripDropDown || t is ToolStripMenuItem;
            t.Text = PlainText(link?.UserCaption ?? caption, AllowHtmlText);
            t.Enabled = enabled;
            t.Visible = IsVisibleIn(inMenu) && (link?.Visible ?? true);
            t.Image = ImageOptions.Image ?? ImageOptions.LargeImage ?? ImageFromList();
            t.ToolTipText = SuperTip?.ToString() ?? Hint;
            if (!inMenu && t.Image != null && (PaintStyle == BarItemPaintStyle.Standard && link?.UserPaintStyle == null || link?.UserPaintStyle == BarItemPaintStyle.Standard))
                t.DisplayStyle = ToolStripItemDisplayStyle.Image;
            else if (t.Image != null) t.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            t.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            if (Appearance.Options.UseFont) t.Font = Appearance.Font;
            if (Appearance.Options.UseForeColor) t.ForeColor = Appearance.ForeColor;
            if (Appearance.Options.UseBackColor) t.BackColor = Appearance.BackColor;
            // A shortcut is bound only when the item shows as a menu item, so the shortcut of an
            // item that sits only on a toolbar never fires in this stub, unlike DevExpress, whose
            // BarManager handles item shortcuts wherever the item is linked.
            if (t is ToolStripMenuItem mi && ItemShortcut.IsExist && ToolStripManager.IsValidShortcut(ItemShortcut.Key))
            {
                try { mi.ShortcutKeys = ItemShortcut.Key; } catch (InvalidEnumArgumentException) { }
                if (ShortcutKeyDisplayString != null) mi.ShortcutKeyDisplayString = ShortcutKeyDisplayString;
            }
        }
        Image ImageFromList()
        {
            int i = ImageOptions.ImageIndex;
            var list = ImageOptions.Images ?? manager?.Images;
            if (i < 0 || list == null) return null;
            if (list is ImageList il) return i < il.Images.Count ? il.Images[i] : null;
            if (list is ImageCollection ic) return i < ic.Images.Count ? ic.Images[i] : null;
            return null;
        }
        internal void UpdateLinks()
        {
            foreach (var t in parts.ToArray()) ApplyTo(t, t.Tag as BarItemLink);
        }
    }

    /// <summary>The common base of button-like items.</summary>
    public class BarBaseButtonItem : BarItem { }
    public class BarButtonItem : BarBaseButtonItem
    {
        bool down;
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) { Manager = manager; Caption = caption; }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : this(manager, caption) { ImageIndex = imageIndex; }
        public BarButtonStyle ButtonStyle { get; set; }
        public int GroupIndex { get; set; }
        public bool AllowAllUp { get; set; }
        public bool ActAsDropDown { get; set; }
        public PopupControl DropDownControl { get; set; }
        public bool Down { get => down; set { if (down == value) return; down = value; if (value && GroupIndex != 0 && Manager != null) foreach (var o in Manager.Items) if (o is BarButtonItem b && b != this && b.GroupIndex == GroupIndex) b.Down = false; UpdateLinks(); } }
        internal override ToolStripItem CreatePart(BarItemLink link, bool inMenu)
        {
            // Only a PopupMenu gives a drop-down, and only with ButtonStyle.DropDown or
            // ActAsDropDown. A PopupControlContainer, or ButtonStyle.CheckDropDown, gives a plain
            // button here, where DevExpress shows the drop-down.
            if (DropDownControl is PopupMenu pm && (ButtonStyle == BarButtonStyle.DropDown || ActAsDropDown))
            {
                ToolStripDropDownItem dd = inMenu ? new ToolStripMenuItem() : ActAsDropDown ? (ToolStripDropDownItem)new ToolStripDropDownButton() : new ToolStripSplitButton();
                dd.DropDown = pm.CreateDropDown();
                if (dd is ToolStripSplitButton sb) sb.ButtonClick += (s, e) => OnClick(link); else if (!ActAsDropDown) dd.Click += (s, e) => OnClick(link);
                return dd;
            }
            return base.CreatePart(link, inMenu);
        }
        internal override void OnClick(BarItemLink link)
        {
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown) Down = GroupIndex != 0 && !AllowAllUp ? true : !Down;
            base.OnClick(link);
        }
        internal override void ApplyTo(ToolStripItem t, BarItemLink link)
        {
            base.ApplyTo(t, link);
            if (t is ToolStripButton b) b.Checked = down; else if (t is ToolStripMenuItem m && ButtonStyle == BarButtonStyle.Check) m.Checked = down;
        }
    }
    public class BarCheckItem : BarBaseButtonItem
    {
        bool check;
        public BarCheckItem() { }
        public BarCheckItem(BarManager manager, bool check) { Manager = manager; this.check = check; }
        public BarCheckItem(BarManager manager) { Manager = manager; }
        public bool Checked { get => check; set { if (check == value) return; check = value; UpdateLinks(); CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null)); } }
        public int GroupIndex { get; set; }
        public CheckBoxVisibility CheckBoxVisibility { get; set; }
        public CheckStyles CheckStyle { get; set; }
        public event ItemClickEventHandler CheckedChanged;
        internal override void OnClick(BarItemLink link)
        {
            if (GroupIndex != 0) { Checked = true; if (Manager != null) foreach (var o in Manager.Items) if (o is BarCheckItem c && c != this && c.GroupIndex == GroupIndex) c.Checked = false; }
            else Checked = !Checked;
            base.OnClick(link);
        }
        internal override void ApplyTo(ToolStripItem t, BarItemLink link)
        {
            base.ApplyTo(t, link);
            if (t is ToolStripButton b) b.Checked = check; else if (t is ToolStripMenuItem m) m.Checked = check;
        }
    }
    public enum CheckBoxVisibility { None, BeforeText, AfterText }
    public enum CheckStyles { Standard, Radio }
    /// <summary>
    /// Shown as a checked button or menu item, like its base, where DevExpress draws a toggle
    /// switch.
    /// </summary>
    public class BarToggleSwitchItem : BarCheckItem { }
    public class BarStaticItem : BarItem
    {
        public BarStaticItem() { }
        public BarStaticItemSize AutoSize { get; set; } = BarStaticItemSize.Content;
        public int Width { get; set; }
        public Font Font { get => Appearance.Font; set => Appearance.Font = value; }
        internal override ToolStripItem CreatePart(BarItemLink link, bool inMenu)
        {
            var l = new ToolStripStatusLabel();
            l.Click += (s, e) => OnClick(link);
            return l;
        }
        internal override void ApplyTo(ToolStripItem t, BarItemLink link)
        {
            base.ApplyTo(t, link);
            t.DisplayStyle = t.Image != null ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text;
            t.TextAlign = TextAlignment == StringAlignment.Center ? ContentAlignment.MiddleCenter : TextAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            if (AutoSize == BarStaticItemSize.None && Width > 0) { t.AutoSize = false; t.Width = Width; }
            if (AutoSize == BarStaticItemSize.Spring && t is ToolStripStatusLabel sl) sl.Spring = true;
            if (t.Owner is StatusStrip ss && ss.Parent is BarDockControl dc && t.GetPreferredSize(Size.Empty).Height + t.Margin.Vertical > ss.Height) dc.LayoutBars();
        }
    }
    public class BarSubItem : BarItem, IBarLinksHolder
    {
        public BarSubItem() { ItemLinks = new BarItemLinkCollection(this); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public BarSubItem(BarManager manager, string caption) : this() { Manager = manager; Caption = caption; }
        public BarSubItem(BarManager manager, string caption, BarItem[] items) : this(manager, caption) { AddItems(items); }
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        /// <summary>
        /// MenuDrawMode is never read, and Description is not shown, so sub-menus always show small
        /// images with text, unlike DevExpress, where these modes show large images and
        /// descriptions.
        /// </summary>
        public MenuDrawMode MenuDrawMode { get; set; }
        public string MenuCaption { get; set; }
        public event EventHandler Popup, CloseUp;
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }
        public BarItemLink InsertItem(BarItemLink before, BarItem item) => ItemLinks.Insert(before, item);
        public void RemoveLink(BarItemLink link) => ItemLinks.Remove(link);
        public void ClearLinks() => ItemLinks.Clear();
        // the links added at run time go; the designer's (LinksPersistInfo) stay
        public override void Reset() { foreach (var l in new List<BarItemLink>(ItemLinks)) if (!l.persisted) RemoveLink(l); }
        void IBarLinksHolder.LinksChanged() { foreach (var t in parts.ToArray()) if (t is ToolStripDropDownItem d) Fill(d, t.Tag as BarItemLink); }
        internal override ToolStripItem CreatePart(BarItemLink link, bool inMenu)
        {
            ToolStripDropDownItem d = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            d.DropDownOpening += (s, e) => { Popup?.Invoke(this, EventArgs.Empty); Fill(d, link); };
            d.DropDownClosed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            Fill(d, link);
            return d;
        }
        void Fill(ToolStripDropDownItem d, BarItemLink link)
        {
            foreach (ToolStripItem old in new ArrayList(d.DropDownItems)) old.Dispose();
            d.DropDownItems.Clear();
            BarLinksBuilder.Fill(d.DropDownItems, ItemLinks, true);
            if (d.DropDownItems.Count == 0) d.DropDownItems.Add(new ToolStripMenuItem("") { Visible = false });
        }
    }
    /// <summary>
    /// It acts as an empty sub-menu in this stub, unlike DevExpress, where it lists the dock
    /// panels.
    /// </summary>
    public class BarDockingMenuItem : BarSubItem { }
    public class BarMdiChildrenListItem : BarSubItem
    {
        internal override ToolStripItem CreatePart(BarItemLink link, bool inMenu)
        {
            var d = new ToolStripMenuItem();
            d.DropDownOpening += (s, e) =>
            {
                d.DropDownItems.Clear();
                var f = Manager?.Form as Form;
                if (f == null) return;
                foreach (var c in f.MdiChildren)
                {
                    var child = c;
                    var mi = new ToolStripMenuItem(child.Text) { Checked = child == f.ActiveMdiChild };
                    mi.Click += (s2, e2) => child.Activate();
                    d.DropDownItems.Add(mi);
                }
            };
            d.DropDownItems.Add(new ToolStripMenuItem("") { Visible = false });
            return d;
        }
    }
    public class BarEditItem : BarItem
    {
        object editValue;
        RepositoryItem edit;
        public BarEditItem() { }
        public BarEditItem(BarManager manager, RepositoryItem edit) { Manager = manager; Edit = edit; }
        /// <summary>
        /// Editors already created keep the old repository item, because only CreatePart reads
        /// edit, whereas DevExpress updates the editor that is shown.
        /// </summary>
        public RepositoryItem Edit { get => edit; set { edit = value; } }
        public object EditValue { get => editValue; set { if (Equals(editValue, value)) return; editValue = value; foreach (var t in parts) if (t is ToolStripControlHost h && h.Control is DevExpress.XtraEditors.BaseEdit be && !Equals(be.EditValue, value)) be.EditValue = value; EditValueChanged?.Invoke(this, EventArgs.Empty); } }
        public int EditWidth { get; set; } = -1;
        public event EventHandler EditValueChanged;
        public event ItemClickEventHandler ShownEditor, HiddenEditor;
        internal override ToolStripItem CreatePart(BarItemLink link, bool inMenu)
        {
            var ed = (edit ?? new RepositoryItemTextEdit()).CreateEditor();
            ed.EditValue = editValue;
            ed.Width = EditWidth > 0 ? EditWidth : 100;
            ed.EditValueChanged += (s, e) => EditValue = ed.EditValue;
            ed.Enter += (s, e) => ShownEditor?.Invoke(this, new ItemClickEventArgs(this, link));
            ed.Leave += (s, e) => HiddenEditor?.Invoke(this, new ItemClickEventArgs(this, link));
            return new ToolStripControlHost(ed) { AutoSize = false, Width = ed.Width, Height = ed.Height };
        }
        internal override void ApplyTo(ToolStripItem t, BarItemLink link)
        {
            t.Enabled = Enabled;
            t.Visible = IsVisibleIn(false) && (link?.Visible ?? true);
            t.ToolTipText = Caption;
        }
    }

    public class BarItemLink
    {
        internal IBarLinksHolder holder;
        internal ToolStripItem part;
        bool visible = true;
        internal bool beginGroup, persisted;
        internal BarItemLinkCollection owner;
        internal BarItemLink(BarItem item) { Item = item; }
        public BarItem Item { get; }
        public bool Visible { get => visible; set { visible = value; if (part != null) part.Visible = value && Item.IsVisibleIn(part is ToolStripMenuItem); } }
        public bool BeginGroup { get => beginGroup; set { beginGroup = value; holder?.LinksChanged(); } }
        public string Caption { get => UserCaption ?? Item.Caption; set { UserCaption = value; Item.UpdateLinks(); } }
        internal string UserCaption;
        internal BarItemPaintStyle? UserPaintStyle;
        public BarItemPaintStyle PaintStyle { get => UserPaintStyle ?? Item.PaintStyle; set => UserPaintStyle = value; }
        /// <summary>
        /// Width is stored but never applied to the ToolStrip item, so a link keeps its item's
        /// size.
        /// </summary>
        public int Width { get; set; }
        public bool Enabled => Item.Enabled;
        public object Data { get; set; }
        public BarItemLinkCollection Links => (holder as BarSubItem)?.ItemLinks;
        public Rectangle Bounds => part?.Bounds ?? Rectangle.Empty;
        public bool IsLinkInMenu => Item.IsLinkInMenu(this);
        public void Focus() { part?.Select(); }
        public void ShowPopup() { (part as ToolStripDropDownItem)?.ShowDropDown(); }
        public void Dispose() { owner?.Remove(this); }
    }
    internal interface IBarLinksHolder { void LinksChanged(); }

    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        readonly List<BarItemLink> list = new List<BarItemLink>();
        readonly IBarLinksHolder holder;
        internal BarItemLinkCollection(IBarLinksHolder holder) { this.holder = holder; }
        public int Count => list.Count;
        public BarItemLink this[int index] => list[index];
        public BarItemLink Add(BarItem item) => Insert(list.Count, item, false);
        public BarItemLink Add(BarItem item, bool beginGroup) => Insert(list.Count, item, beginGroup);
        internal BarItemLink Insert(int index, BarItem item, bool beginGroup)
        {
            var l = new BarItemLink(item) { holder = holder, owner = this, beginGroup = beginGroup };
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), l);
            if (holder != null) item.Links.list.Add(l);
            holder?.LinksChanged();
            return l;
        }
        public BarItemLink Insert(BarItemLink before, BarItem item) => Insert(before == null ? list.Count : list.IndexOf(before), item, false);
        public void Remove(BarItemLink link) { if (list.Remove(link)) { link.Item.Links.list.Remove(link); holder?.LinksChanged(); } }
        public void RemoveAt(int index) => Remove(list[index]);
        public void Clear() { foreach (var l in list) l.Item.Links.list.Remove(l); list.Clear(); holder?.LinksChanged(); }
        public int IndexOf(BarItemLink link) => list.IndexOf(link);
        public bool Contains(BarItemLink link) => list.Contains(link);
        public IEnumerator<BarItemLink> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) { Item = item; UserDefine = userDefine; PaintStyle = paintStyle; }
        /// <summary>
        /// mostRecentlyUsed is ignored, and in the longest overload userGlyph, userWidth and glyph
        /// are dropped, so a persisted link keeps its item's image and width.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, bool mostRecentlyUsed, BarItem item, bool beginGroup) { UserDefine = userDefine; Item = item; BeginGroup = beginGroup; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, bool beginGroup, BarItemPaintStyle paintStyle) : this(userDefine, item, paintStyle) { BeginGroup = beginGroup; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string userCaption, bool beginGroup, bool visible, bool userGlyph, int userWidth, Image glyph, BarItemPaintStyle paintStyle)
            : this(userDefine, item, paintStyle) { BeginGroup = beginGroup; Visible = visible; if ((userDefine & BarLinkUserDefines.Caption) != 0) UserCaption = userCaption; }
        public BarItem Item { get; set; }
        public bool BeginGroup { get; set; }
        public bool Visible { get; set; } = true;
        public string UserCaption { get; set; }
        public BarLinkUserDefines UserDefine { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
    }
    /// <summary>The designer's view of a holder's links: adding an info adds the link.</summary>
    public class LinksInfo : IEnumerable<LinkPersistInfo>
    {
        readonly BarItemLinkCollection links;
        internal LinksInfo(BarItemLinkCollection links) { this.links = links; }
        public int Count => links.Count;
        /// <summary>
        /// Each read builds a new info that holds only Item and BeginGroup, so a link's caption,
        /// visibility and paint style are not returned, and changes to the returned info reach no
        /// link. DevExpress instead keeps the infos that were added.
        /// </summary>
        public LinkPersistInfo this[int index] => new LinkPersistInfo(links[index].Item, links[index].BeginGroup);
        public int Add(LinkPersistInfo info) { Insert(links.Count, info); return links.Count - 1; }
        public void AddRange(LinkPersistInfo[] infos) { foreach (var i in infos) Add(i); }
        public void Insert(int index, LinkPersistInfo info)
        {
            if (info?.Item == null) return;
            var l = links.Insert(index, info.Item, info.BeginGroup);
            l.persisted = true;
            l.Visible = info.Visible;
            if (info.UserCaption != null) l.UserCaption = info.UserCaption;
            if ((info.UserDefine & BarLinkUserDefines.PaintStyle) != 0) l.UserPaintStyle = info.PaintStyle;
        }
        public void Clear() => links.Clear();
        public void RemoveAt(int index) => links.RemoveAt(index);
        public IEnumerator<LinkPersistInfo> GetEnumerator() { for (int i = 0; i < links.Count; i++) yield return this[i]; }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    internal static class BarLinksBuilder
    {
        public static void Fill(ToolStripItemCollection target, BarItemLinkCollection links, bool inMenu)
        {
            foreach (var l in links)
            {
                if (l.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(l.Item.MakePart(l, inMenu));
            }
        }
    }
}

namespace DevExpress.XtraBars.ViewInfo
{
    public enum BarLinkState { Normal, Highlighted, Pressed, Disabled, Checked }
}
