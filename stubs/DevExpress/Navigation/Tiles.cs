// Stand-in for DevExpress WinForms (tile control and XtraBars.Navigation: tile bar, drop-down containers, tab pane),
// written from the suite's callers. Tiles are shown as flat buttons in a row; a click raises ItemClick with the
// tile, and a tile with a drop-down container opens that container below itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Navigation;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Imitates the DevExpress tile control, tile bar and tab pane with WinForms controls. A
    /// TileControl rebuilds one Button per tile of its visible groups whenever a group or tile is
    /// added, inserted or removed, unless a BeginUpdate is pending. A tile's setters redraw only
    /// its own buttons through ApplyItem. A click runs the tile's handlers, then the control's, and
    /// selects the tile when AllowSelectedItem is set. ShowDropDown moves the container into a
    /// ToolStripDropDown as wide as the form. TabPane wraps a TabControl and reports each change
    /// together with the page selected before.
    /// </summary>
    public enum TileControlScrollMode { Default, None, ScrollBar, ScrollButtons }
    public enum TileItemImageScaleMode { Default, NoScale, Stretch, StretchHorizontal, StretchVertical, ZoomInside, ZoomOutside, Squeeze }
    public enum TileItemContentAlignment { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight, Manual }
    public class TileItemEventArgs : EventArgs
    {
        public TileItemEventArgs(TileItem item) { Item = item; }
        public TileItem Item { get; }
    }
    public delegate void TileItemClickEventHandler(object sender, TileItemEventArgs e);
    public class TileItemAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
        public AppearanceObject Hovered { get; } = new AppearanceObject();
        public AppearanceObject Pressed { get; } = new AppearanceObject();
        public AppearanceObject Selected { get; } = new AppearanceObject();
        public AppearanceObject Disabled { get; } = new AppearanceObject();
        public void Assign(TileItemAppearances source) { Normal.Assign(source.Normal); Hovered.Assign(source.Hovered); Pressed.Assign(source.Pressed); Selected.Assign(source.Selected); Disabled.Assign(source.Disabled); }
    }
    public class TileItemImageOptions
    {
        public Image Image { get; set; }
        public TileItemContentAlignment ImageAlignment { get; set; }
        public Size ImageSize { get; set; }
        public int ImageIndex { get; set; } = -1;
    }
    public class TileItemElement
    {
        internal TileItem owner;
        string text;
        public string Text { get => text; set { text = value; owner?.Changed(); } }
        public Image Image { get => ImageOptions.Image; set { ImageOptions.Image = value; owner?.Changed(); } }
        public TileItemImageOptions ImageOptions { get; } = new TileItemImageOptions();
        public TileItemContentAlignment TextAlignment { get; set; }
        public TileItemContentAlignment ImageAlignment { get => ImageOptions.ImageAlignment; set => ImageOptions.ImageAlignment = value; }
        public TileItemAppearances Appearance { get; } = new TileItemAppearances();
        public Point TextLocation { get; set; }
        public Point ImageLocation { get; set; }
        public int Column { get; set; }
        public int Row { get; set; }
    }
    public class TileItemElementCollection : CollectionBase
    {
        readonly TileItem owner;
        internal TileItemElementCollection(TileItem owner) { this.owner = owner; }
        public TileItemElement this[int index] => (TileItemElement)List[index];
        public int Add(TileItemElement e) { e.owner = owner; int i = List.Add(e); owner.Changed(); return i; }
        public void AddRange(TileItemElement[] es) { foreach (var e in es) Add(e); }
    }
    public class TileItem : Component
    {
        bool visible = true, enabled = true, isChecked;
        internal readonly List<Button> views = new List<Button>();
        public TileItem() { Elements = new TileItemElementCollection(this); }
        public int Id { get; set; }
        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public string Text { get => Elements.Count > 0 ? Elements[0].Text : text; set { if (Elements.Count > 0) Elements[0].Text = value; else { text = value; Changed(); } } }
        string text;
        public TileItemElementCollection Elements { get; }
        public TileItemAppearances AppearanceItem { get; } = new TileItemAppearances();
        public TileItemImageOptions ImageOptions { get; } = new TileItemImageOptions();
        public TileItemContentAlignment TextAlignment { get; set; }
        public TileItemContentAlignment ImageAlignment { get => ImageOptions.ImageAlignment; set => ImageOptions.ImageAlignment = value; }
        public TileItemImageScaleMode ImageScaleMode { get; set; }
        public Image Image { get => ImageOptions.Image; set { ImageOptions.Image = value; Changed(); } }
        public DefaultBoolean AllowGlyphSkinning { get; set; }
        public DefaultBoolean ShowItemShadow { get; set; }
        public bool Visible { get => visible; set { visible = value; Changed(); } }
        public bool Enabled { get => enabled; set { enabled = value; Changed(); } }
        /// <summary>
        /// Setting Checked only redraws the tile's border and never raises CheckedChanged, which
        /// DevExpress raises when the checked state changes.
        /// </summary>
        public bool Checked { get => isChecked; set { isChecked = value; Changed(); } }
        public TileGroup Group { get; internal set; }
        public TileControl Control => Group?.Control;
        /// <summary>
        /// SuperTip is only stored and no tooltip appears on hover, unlike DevExpress, which shows
        /// the super tooltip over the tile.
        /// </summary>
        public SuperToolTip SuperTip { get; set; }
        public event TileItemClickEventHandler ItemClick, ItemPress, RightItemClick;
        public event TileItemClickEventHandler CheckedChanged;
        public void PerformItemClick() => OnItemClick();
        internal virtual void OnItemClick()
        {
            if (!enabled) return;
            var e = new TileItemEventArgs(this);
            ItemPress?.Invoke(this, e);
            ItemClick?.Invoke(this, e);
            Control?.RaiseItemClick(e);
        }
        internal void RaiseRightClick() => RightItemClick?.Invoke(this, new TileItemEventArgs(this));
        internal void Changed() { foreach (var b in views.ToArray()) Control?.ApplyItem(this, b); }
    }
    public class TileGroup : Component
    {
        public TileGroup() { Items = new TileItemCollection(this); }
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public TileItemCollection Items { get; }
        public TileControl Control { get; internal set; }
    }
    public class TileItemCollection : CollectionBase, IEnumerable<TileItem>
    {
        readonly TileGroup owner;
        internal TileItemCollection(TileGroup owner) { this.owner = owner; }
        public TileItem this[int index] => (TileItem)List[index];
        public int Add(TileItem item) { item.Group = owner; int i = List.Add(item); owner.Control?.Rebuild(); return i; }
        public void AddRange(TileItem[] items) { foreach (var i in items) Add(i); }
        public void Insert(int index, TileItem item) { item.Group = owner; List.Insert(Math.Min(index, Count), item); owner.Control?.Rebuild(); }
        public void Remove(TileItem item) { if (List.Contains(item)) { List.Remove(item); owner.Control?.Rebuild(); } }
        public int IndexOf(TileItem item) => List.IndexOf(item);
        public bool Contains(TileItem item) => List.Contains(item);
        public new IEnumerator<TileItem> GetEnumerator() { foreach (TileItem i in List) yield return i; }
    }
    public class TileGroupCollection : CollectionBase, IEnumerable<TileGroup>
    {
        readonly TileControl owner;
        internal TileGroupCollection(TileControl owner) { this.owner = owner; }
        public TileGroup this[int index] => (TileGroup)List[index];
        public int Add(TileGroup g) { g.Control = owner; int i = List.Add(g); owner.Rebuild(); return i; }
        public void AddRange(TileGroup[] gs) { foreach (var g in gs) Add(g); }
        public void Remove(TileGroup g) { if (List.Contains(g)) { List.Remove(g); owner.Rebuild(); } }
        public new IEnumerator<TileGroup> GetEnumerator() { foreach (TileGroup g in List) yield return g; }
    }

    /// <summary>Shows its groups' tiles as a row of flat buttons.</summary>
    public class TileControl : Panel
    {
        readonly FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true, BackColor = Color.Transparent };
        TileItem selected;
        public TileControl() { Groups = new TileGroupCollection(this); Controls.Add(flow); }
        public TileGroupCollection Groups { get; }
        public int MaxId { get; set; }
        public bool AllowSelectedItem { get; set; }
        public TileItem SelectedItem { get => selected; set { var old = selected; selected = value; old?.Changed(); value?.Changed(); } }
        public Color SelectionColor { get; set; } = SystemColors.Highlight;
        public int SelectionBorderWidth { get; set; } = 2;
        /// <summary>
        /// ScrollMode, Orientation and ShowText are only stored: tiles always sit in one horizontal
        /// row that scrolls by scroll bars, and no group text is shown, while DevExpress lays out,
        /// scrolls and captions groups by these settings.
        /// </summary>
        public TileControlScrollMode ScrollMode { get; set; }
        public int IndentBetweenGroups { get; set; } = 16;
        public int IndentBetweenItems { get; set; } = 8;
        public int ItemSize { get; set; } = 60;
        public int WideTileWidth { get; set; } = 150;
        public int Position { get; set; }
        public Orientation Orientation { get; set; }
        public bool ShowText { get; set; }
        public bool AllowDrag { get; set; }
        public bool AllowGlyphSkinning { get; set; }
        public TileItemAppearances AppearanceItem { get; } = new TileItemAppearances();
        public AppearanceObject AppearanceGroupText { get; } = new AppearanceObject();
        public AppearanceObject AppearanceText { get; } = new AppearanceObject();
        public object Images { get; set; }
        public event TileItemClickEventHandler ItemClick, ItemPress, RightItemClick;
        public void BeginUpdate() { updating++; }
        public void EndUpdate() { if (updating > 0 && --updating == 0) Rebuild(); }
        int updating;
        internal void RaiseItemClick(TileItemEventArgs e)
        {
            if (AllowSelectedItem) SelectedItem = e.Item;
            ItemPress?.Invoke(this, e);
            ItemClick?.Invoke(this, e);
        }
        internal virtual int ItemWidth(TileItem i) => WideTileWidth;
        internal void Rebuild()
        {
            if (updating > 0) return;
            flow.SuspendLayout();
            foreach (Control c in flow.Controls.Cast<Control>().ToArray()) c.Dispose();
            flow.Controls.Clear();
            bool first = true;
            foreach (var g in Groups)
            {
                if (!g.Visible) continue;
                foreach (var it in g.Items)
                {
                    it.views.RemoveAll(b => b.IsDisposed);
                    var b = new Button { FlatStyle = FlatStyle.Flat, Margin = new Padding(first ? 0 : IndentBetweenItems / 2, 4, IndentBetweenItems / 2, 4), Tag = it, TextImageRelation = TextImageRelation.ImageAboveText, UseVisualStyleBackColor = false };
                    b.FlatAppearance.BorderSize = 0;
                    var item = it;
                    b.Click += (s, e) => item.OnItemClick();
                    b.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) { item.RaiseRightClick(); RightItemClick?.Invoke(this, new TileItemEventArgs(item)); } };
                    it.views.Add(b);
                    ApplyItem(it, b);
                    flow.Controls.Add(b);
                    first = false;
                }
            }
            flow.ResumeLayout(true);
        }
        internal void ApplyItem(TileItem it, Button b)
        {
            b.Visible = it.Visible;
            b.Enabled = it.Enabled;
            b.Text = it.Elements.Count > 0 ? it.Elements[0].Text : it.Text;
            var img = it.Elements.Cast<TileItemElement>().Select(e => e.Image).FirstOrDefault(i => i != null) ?? it.ImageOptions.Image;
            b.Image = img;
            b.Size = new Size(ItemWidth(it), Math.Max(Height - 8 - Padding.Vertical, 24));
            var n = it.AppearanceItem.Normal.Options.UseBackColor ? it.AppearanceItem.Normal : AppearanceItem.Normal;
            b.BackColor = n.Options.UseBackColor ? n.BackColor : SystemColors.Highlight;
            b.ForeColor = n.Options.UseForeColor ? n.ForeColor : Color.White;
            if (it.AppearanceItem.Normal.Options.UseFont) b.Font = it.AppearanceItem.Normal.Font;
            b.FlatAppearance.BorderSize = AllowSelectedItem && selected == it || it.Checked ? SelectionBorderWidth : 0;
            b.FlatAppearance.BorderColor = SelectionColor;
        }
        protected override void OnResize(EventArgs eventargs) { base.OnResize(eventargs); foreach (Control c in flow.Controls) if (c is Button b && b.Tag is TileItem ti) b.Height = Math.Max(Height - 8 - Padding.Vertical, 24); }
    }
}

namespace DevExpress.XtraBars.Navigation
{
    using DevExpress.XtraEditors;
    public enum TileBarItemSize { Default, Medium, Wide }
    /// <summary>
    /// BeakColor and Height are only stored: the drop-down draws no beak and takes its height from
    /// the container, whereas DevExpress colours the beak and sizes the drop-down from these
    /// options.
    /// </summary>
    public class TileBarDropDownOptions { public Color BeakColor { get; set; } public int Height { get; set; } public bool CloseOnOuterClick { get; set; } = true; }
    public class TileBar : TileControl
    {
        public TileBar() { Height = 85; }
        public TileBarDropDownOptions DropDownOptions { get; } = new TileBarDropDownOptions();
        public bool ShowItemShadow { get; set; }
        internal ToolStripDropDown openDropDown;
        public void HideDropDownWindow() { HideDropDownWindow(false); }
        public void HideDropDownWindow(bool immediate) { if (openDropDown != null && openDropDown.Visible) openDropDown.Close(); }
        internal override int ItemWidth(TileItem i) => i is TileBarItem t && t.ItemSize == TileBarItemSize.Medium ? ItemSize + 30 : i is TileBarItem t2 && t2.ItemSize == TileBarItemSize.Default ? ItemSize : WideTileWidth;
    }
    public class TileBarGroup : TileGroup { }
    public class TileBarItem : TileItem
    {
        public TileBarItemSize ItemSize { get; set; }
        TileBarDropDownContainer dropDown;
        public TileBarDropDownContainer DropDownControl { get => dropDown; set { dropDown = value; if (value != null) value.OwnerItem = this; } }
        public TileBarDropDownOptions DropDownOptions { get; } = new TileBarDropDownOptions();
        public bool IsDropDownOpened => DropDownControl?.host != null && DropDownControl.host.Visible;
        public void ShowDropDown()
        {
            var dd = DropDownControl;
            var bar = Control as TileBar;
            var b = views.FirstOrDefault(v => !v.IsDisposed && v.Visible);
            if (dd == null || b == null) return;
            if (IsDropDownOpened) { dd.host.Close(); return; }
            bar?.HideDropDownWindow();
            dd.ShowUnder(b, bar);
        }
    }
    public class TileBarDropDownContainer : Panel, ISupportInitialize
    {
        internal ToolStripDropDown host;
        public TileBarDropDownContainer() { Visible = false; }
        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>The tile whose drop-down this is.</summary>
        internal TileBarItem OwnerItem { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        internal void ShowUnder(Control anchor, TileBar bar)
        {
            if (host == null)
            {
                Parent?.Controls.Remove(this);
                Visible = true;
                if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
                host = new ToolStripDropDown { Padding = Padding.Empty, AutoClose = true };
                // Mono's drop-down takes the keyboard as it opens and keeps it after Close() (only its own
                // item clicks hand it back), dropping every key for the form: it is handed back as it closes
                host.Closed += (s, e) => typeof(ToolStrip).GetProperty("KeyboardActive", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.SetValue(host, false, null);
                host.Items.Add(new ToolStripControlHost(this) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty });
            }
            var top = bar ?? anchor;
            var form = top.FindForm();
            int w = form != null ? form.ClientSize.Width : Width;
            var h = (ToolStripControlHost)host.Items[0];
            h.Size = new Size(w, Height);
            if (bar != null) bar.openDropDown = host;
            var origin = form != null ? form.PointToScreen(new Point(0, form.PointToClient(top.PointToScreen(new Point(0, top.Height))).Y)) : top.PointToScreen(new Point(0, top.Height));
            host.Show(origin);
        }
    }

    // ---- tab pane ----
    public class NavigationPageBase : TabPage
    {
        string caption; internal string pageText;
        public string Caption { get => caption ?? Text; set { caption = value; ShowText(); } }
        public Image Image { get; set; }
        public NavigationPageProperties Properties { get; } = new NavigationPageProperties();
        /// <summary>The header shows the page text, or the caption where the page text is empty.</summary>
        internal void ShowText() { Text = string.IsNullOrEmpty(pageText) ? caption : pageText; }
    }
    public class NavigationPageProperties { public bool AllowBorderColorBlending { get; set; } }
    public class TabNavigationPage : NavigationPageBase { public string PageText { get => pageText ?? ""; set { pageText = value; ShowText(); } } }
    public class TabPane : TabControl, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public TabPane() { Pages = new NavigationPageCollection(this); }
        public NavigationPageCollection Pages { get; }
        public NavigationPageBase SelectedPage { get => SelectedTab as NavigationPageBase; set { if (value != null && !TabPages.Contains(value)) TabPages.Add(value); SelectedTab = value; } }
        public Size RegularSize { get; set; }
        public event SelectedPageChangedEventHandler SelectedPageChanged;
        NavigationPageBase last;
        protected override void OnSelectedIndexChanged(EventArgs e) { base.OnSelectedIndexChanged(e); var p = SelectedPage; SelectedPageChanged?.Invoke(this, new SelectedPageChangedEventArgs(last, p)); last = p; }
    }
    public class NavigationPageCollection : CollectionBase
    {
        readonly TabControl owner;
        internal NavigationPageCollection(TabControl owner) { this.owner = owner; }
        public NavigationPageBase this[int index] => (NavigationPageBase)List[index];
        public int Add(NavigationPageBase p) { if (owner != null && !owner.TabPages.Contains(p)) owner.TabPages.Add(p); return List.Contains(p) ? List.IndexOf(p) : List.Add(p); }
        public void AddRange(NavigationPageBase[] ps) { foreach (var p in ps) Add(p); }
        public void Remove(NavigationPageBase p) { owner?.TabPages.Remove(p); if (List.Contains(p)) List.Remove(p); }
        public bool Contains(NavigationPageBase p) => List.Contains(p);
    }
    public class SelectedPageChangedEventArgs : EventArgs
    {
        public SelectedPageChangedEventArgs(NavigationPageBase old, NavigationPageBase page) { OldPage = old; Page = page; }
        public NavigationPageBase OldPage { get; }
        public NavigationPageBase Page { get; }
    }
    public delegate void SelectedPageChangedEventHandler(object sender, SelectedPageChangedEventArgs e);
    /// <summary>
    /// Both are empty panels here, with none of the DevExpress navigation controls' items, buttons
    /// or events.
    /// </summary>
    public class TileNavPane : Panel { }
    public class OfficeNavigationBar : Panel { }
}
