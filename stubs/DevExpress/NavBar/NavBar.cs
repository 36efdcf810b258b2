// Stand-in for DevExpress WinForms (XtraNavBar: NavBarControl, groups, items, links), written from the suite's callers.
// The control draws each group's caption and, when expanded, its item links below; a click selects the link.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraNavBar.ViewInfo;

namespace DevExpress.XtraNavBar
{
    public enum LinkSelectionModeType { None, OneInGroup, OneInControl, OneInGroupAndAllowAutoSelect }
    [Flags] public enum NavBarDragDrop { None = 0, AllowDrag = 1, AllowDrop = 2, AllowOuterDrop = 4, Default = 8 }
    public enum NavBarHitTest { None, GroupCaption, Link, LinkCaption, LinkImage, GroupClient, ContentButton }
    public class NavBarAppearances
    {
        public AppearanceObject GroupHeader { get; } = new AppearanceObject();
        public AppearanceObject Item { get; } = new AppearanceObject();
        public AppearanceObject ItemActive { get; } = new AppearanceObject();
        public AppearanceObject ItemDisabled { get; } = new AppearanceObject();
        public AppearanceObject ItemHotTracked { get; } = new AppearanceObject();
        public AppearanceObject ItemPressed { get; } = new AppearanceObject();
        public AppearanceObject Background { get; } = new AppearanceObject();
        public AppearanceObject Hint { get; } = new AppearanceObject();
    }
    public class OptionsNavPane { public int ExpandedWidth { get; set; } public bool ShowExpandButton { get; set; } = true; public bool ShowOverflowPanel { get; set; } = true; }
    public class NavBarItem : Component
    {
        string caption = "";
        public NavBarItem() { Links = new List<NavBarItemLink>(); }
        public NavBarItem(string caption) : this() { this.caption = caption ?? ""; }
        public string Caption { get => caption; set { caption = value ?? ""; foreach (var l in Links) l.Group?.NavBar?.Invalidate(); } }
        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public string Hint { get; set; }
        public List<NavBarItemLink> Links { get; }
        public event NavBarLinkEventHandler LinkClicked, LinkPressed;
        internal void RaiseClicked(NavBarItemLink l) { LinkPressed?.Invoke(this, new NavBarLinkEventArgs(l)); LinkClicked?.Invoke(this, new NavBarLinkEventArgs(l)); }
    }
    public class NavBarItemLink
    {
        public NavBarItemLink(NavBarItem item) { Item = item; }
        public NavBarItem Item { get; }
        public NavBarGroup Group { get; internal set; }
        public NavBarControl NavBar => Group?.NavBar;
        public string Caption => Item.Caption;
        public bool Visible => Item.Visible;
        public bool Enabled => Item.Enabled;
        public int Index => Group?.ItemLinks.IndexOf(this) ?? -1;
    }
    public class NavLinkCollection : IEnumerable<NavBarItemLink>
    {
        readonly List<NavBarItemLink> list = new List<NavBarItemLink>();
        readonly NavBarGroup group;
        internal NavLinkCollection(NavBarGroup group) { this.group = group; }
        public int Count => list.Count;
        public NavBarItemLink this[int index] => list[index];
        public NavBarItemLink Add(NavBarItem item) { var l = new NavBarItemLink(item); return Add(l); }
        public NavBarItemLink Add(NavBarItemLink link)
        {
            if (link.Group != null && link.Group != group) link.Group.ItemLinks.Remove(link);
            link.Group = group; list.Add(link); if (!link.Item.Links.Contains(link)) link.Item.Links.Add(link);
            group.NavBar?.Changed(); return link;
        }
        public void AddRange(NavBarItemLink[] links) { foreach (var l in links) Add(l); }
        public void Remove(NavBarItemLink link) { if (list.Remove(link)) { link.Item.Links.Remove(link); if (group.NavBar?.SelectedLink == link) group.NavBar.SelectedLink = null; link.Group = null; group.NavBar?.Changed(); } }
        public void Remove(NavBarItem item) { foreach (var l in list.Where(x => x.Item == item).ToList()) Remove(l); }
        public void RemoveAt(int index) => Remove(list[index]);
        public void Clear() { foreach (var l in list.ToList()) Remove(l); }
        public int IndexOf(NavBarItemLink link) => list.IndexOf(link);
        public IEnumerator<NavBarItemLink> GetEnumerator() => list.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public class NavBarGroup : Component
    {
        bool expanded;
        string caption = "";
        public NavBarGroup() { ItemLinks = new NavLinkCollection(this); }
        public NavBarGroup(string caption) : this() { this.caption = caption ?? ""; }
        public string Caption { get => caption; set { caption = value ?? ""; NavBar?.Changed(); } }
        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public bool Expanded { get => expanded; set { expanded = value; NavBar?.Changed(); } }
        public NavLinkCollection ItemLinks { get; }
        public NavBarControl NavBar { get; internal set; }
        /// <summary>
        /// Reads the control's single selected link, so only one group at a time reports a
        /// selection, even under OneInGroup, where DevExpress keeps a selected link in each group.
        /// </summary>
        public NavBarItemLink SelectedLink { get => NavBar?.SelectedLink?.Group == this ? NavBar.SelectedLink : null; set { if (NavBar != null) NavBar.SelectedLink = value; } }
        public int SelectedLinkIndex { get => SelectedLink?.Index ?? -1; set { if (value >= 0 && value < ItemLinks.Count) SelectedLink = ItemLinks[value]; } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public NavBarItemLink AddItem() { var i = new NavBarItem(); return ItemLinks.Add(i); }
    }
    public class NavGroupCollection : IEnumerable<NavBarGroup>
    {
        readonly List<NavBarGroup> list = new List<NavBarGroup>();
        readonly NavBarControl owner;
        internal NavGroupCollection(NavBarControl owner) { this.owner = owner; }
        public int Count => list.Count;
        public NavBarGroup this[int index] => list[index];
        public NavBarGroup this[string caption] => list.Find(g => g.Caption == caption);
        public NavBarGroup Add(NavBarGroup g) { g.NavBar = owner; list.Add(g); owner.Changed(); return g; }
        public NavBarGroup Add() => Add(new NavBarGroup());
        public void AddRange(NavBarGroup[] gs) { foreach (var g in gs) Add(g); }
        public void Remove(NavBarGroup g) { if (list.Remove(g)) { if (owner.SelectedLink?.Group == g) owner.SelectedLink = null; g.NavBar = null; owner.Changed(); } }
        public void Clear() { foreach (var g in list.ToList()) Remove(g); }
        public int IndexOf(NavBarGroup g) => list.IndexOf(g);
        public IEnumerator<NavBarGroup> GetEnumerator() => list.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public class NavItemCollection : List<NavBarItem> { public void AddRange(NavBarItem[] items) { base.AddRange(items); } }
    public class NavBarLinkEventArgs : EventArgs { public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; } public NavBarItemLink Link { get; } }
    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);
    public class NavBarGroupEventArgs : EventArgs { public NavBarGroupEventArgs(NavBarGroup group) { Group = group; } public NavBarGroup Group { get; } }
    public class NavBarGroupCancelEventArgs : NavBarGroupEventArgs { public NavBarGroupCancelEventArgs(NavBarGroup group) : base(group) { } public bool Cancel { get; set; } }
    public delegate void NavBarGroupCancelEventHandler(object sender, NavBarGroupCancelEventArgs e);
    public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);
    public class NavBarDragDropEventArgs : DragEventArgs
    {
        public NavBarDragDropEventArgs(DragEventArgs e, NavBarGroup group, int insertPosition) : base(e.Data, e.KeyState, e.X, e.Y, e.AllowedEffect, e.Effect) { Group = group; InsertPosition = insertPosition; }
        public NavBarGroup Group { get; }
        public int InsertPosition { get; }
    }
    public delegate void NavBarDragDropEventHandler(object sender, NavBarDragDropEventArgs e);
    public class NavBarHitInfo
    {
        public NavBarHitTest HitTest { get; set; }
        public NavBarGroup Group { get; set; }
        public NavBarItemLink Link { get; set; }
        public Point HitPoint { get; set; }
    }
    public class StandardSkinExplorerBarViewInfoRegistrator { public StandardSkinExplorerBarViewInfoRegistrator() { } public StandardSkinExplorerBarViewInfoRegistrator(string skinName) { SkinName = skinName; } public string SkinName { get; } }

    public class NavBarControl : ScrollableControl
    {
        NavBarItemLink selected;
        readonly List<(Rectangle r, NavBarGroup g, NavBarItemLink l)> areas = new List<(Rectangle, NavBarGroup, NavBarItemLink)>();
        public NavBarControl() { Groups = new NavGroupCollection(this); Items = new NavItemCollection(); SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true); AutoScroll = true; BackColor = SystemColors.Window; }
        public NavGroupCollection Groups { get; }
        public NavItemCollection Items { get; }
        public NavBarAppearances Appearance { get; } = new NavBarAppearances();
        public OptionsNavPane OptionsNavPane { get; } = new OptionsNavPane();
        public LinkSelectionModeType LinkSelectionMode { get; set; }
        /// <summary>
        /// Stored only: nothing here supports dragging, and NavDragDrop and NavDragOver are never
        /// raised, unlike DevExpress, where these flags let links be dragged and dropped.
        /// </summary>
        public NavBarDragDrop DragDropFlags { get; set; }
        /// <summary>
        /// Ignored by the stub's painting, unlike DevExpress, where the view object chooses how the
        /// bar is drawn.
        /// </summary>
        public object View { get; set; }
        /// <summary>
        /// Never drawn here: links show only their captions, unlike DevExpress, which draws link
        /// images from this list.
        /// </summary>
        public object SmallImages { get; set; }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel(null);
        public NavBarItemLink SelectedLink
        {
            get => selected;
            set { if (selected == value) return; selected = value; Invalidate(); SelectedLinkChanged?.Invoke(this, new NavBarSelectedLinkChangedEventArgs(value?.Group, value)); }
        }
        public event NavBarLinkEventHandler LinkClicked, LinkPressed;
        public event NavBarGroupEventHandler GroupExpanded, GroupCollapsed;
        public event NavBarGroupCancelEventHandler GroupExpanding, GroupCollapsing;
        public event NavBarSelectedLinkChangedEventHandler SelectedLinkChanged;
        public event CustomDrawNavBarElementEventHandler CustomDrawLink;
        public event NavBarDragDropEventHandler NavDragDrop, NavDragOver;
        public void BeginUpdate() { SuspendLayout(); }
        public void EndUpdate() { ResumeLayout(); Changed(); }
        public void BeginInit() { }
        public void EndInit() { Changed(); }
        internal void Changed() { Layout_(); Invalidate(); }
        public NavBarViewInfo GetViewInfo() => new NavBarViewInfo(this);
        public NavBarHitInfo CalcHitInfo(Point pt)
        {
            var hi = new NavBarHitInfo { HitPoint = pt };
            var p = new Point(pt.X - AutoScrollPosition.X, pt.Y - AutoScrollPosition.Y);
            foreach (var a in areas) if (a.r.Contains(p)) { hi.Group = a.g; hi.Link = a.l; hi.HitTest = a.l != null ? NavBarHitTest.Link : NavBarHitTest.GroupCaption; return hi; }
            return hi;
        }
        internal Rectangle GroupBounds(NavBarGroup g) { var a = areas.FirstOrDefault(x => x.g == g && x.l == null); return a.r; }
        Font F(AppearanceObject a) => a.Options.UseFont ? a.Font : Font;
        void Layout_()
        {
            areas.Clear();
            int y = 0, w = Math.Max(ClientSize.Width, 50);
            foreach (var g in Groups)
            {
                if (!g.Visible) continue;
                int gh = TextRenderer.MeasureText("Ag", F(Appearance.GroupHeader)).Height + 10;
                areas.Add((new Rectangle(0, y, w, gh), g, null)); y += gh;
                if (!g.Expanded) continue;
                foreach (var l in g.ItemLinks)
                {
                    if (!l.Visible) continue;
                    int ih = TextRenderer.MeasureText("Ag", F(Appearance.Item)).Height + 6;
                    areas.Add((new Rectangle(0, y, w, ih), g, l)); y += ih;
                }
                y += 4;
            }
            AutoScrollMinSize = new Size(0, y);
        }
        protected override void OnResize(EventArgs e) { base.OnResize(e); Layout_(); }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var gr = e.Graphics;
            gr.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            foreach (var a in areas)
            {
                if (a.l == null)
                {
                    gr.FillRectangle(SystemBrushes.Control, a.r);
                    TextRenderer.DrawText(gr, (a.g.Expanded ? "\u25BE " : "\u25B8 ") + a.g.Caption, F(Appearance.GroupHeader), new Rectangle(a.r.X + 6, a.r.Y, a.r.Width - 8, a.r.Height), Appearance.GroupHeader.Options.UseForeColor ? Appearance.GroupHeader.ForeColor : SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
                else
                {
                    bool sel = a.l == selected && LinkSelectionMode != LinkSelectionModeType.None;
                    var app = !a.l.Enabled ? Appearance.ItemDisabled : sel ? Appearance.ItemPressed : Appearance.Item;
                    if (sel) gr.FillRectangle(SystemBrushes.ControlLight, a.r);
                    var li = new NavLinkInfoArgs(a.l, a.r, new DevExpress.Utils.Drawing.GraphicsCache(gr)) { CaptionRectangle = new Rectangle(a.r.X + 20, a.r.Y, a.r.Width - 22, a.r.Height) };
                    if (CustomDrawLink != null) { var cd = new CustomDrawNavBarElementEventArgs(li.Cache, li, a.r, app) { Caption = a.l.Caption }; CustomDrawLink(this, cd); if (cd.Handled) continue; }
                    TextRenderer.DrawText(gr, a.l.Caption, F(app), li.CaptionRectangle, app.Options.UseForeColor ? app.ForeColor : a.l.Enabled ? SystemColors.ControlText : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            }
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var hi = CalcHitInfo(e.Location);
            if (hi.Link != null)
            {
                // A left or right click sets SelectedLink whatever LinkSelectionMode holds, so
                // SelectedLinkChanged fires even under None, where DevExpress leaves links
                // unselected.
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right) SelectedLink = hi.Link;
                if (e.Button == MouseButtons.Left && hi.Link.Enabled) { LinkPressed?.Invoke(this, new NavBarLinkEventArgs(hi.Link)); LinkClicked?.Invoke(this, new NavBarLinkEventArgs(hi.Link)); hi.Link.Item.RaiseClicked(hi.Link); }
            }
            else if (hi.Group != null && e.Button == MouseButtons.Left)
            {
                var c = new NavBarGroupCancelEventArgs(hi.Group);
                (hi.Group.Expanded ? GroupCollapsing : GroupExpanding)?.Invoke(this, c);
                if (c.Cancel) return;
                hi.Group.Expanded = !hi.Group.Expanded;
                (hi.Group.Expanded ? GroupExpanded : GroupCollapsed)?.Invoke(this, new NavBarGroupEventArgs(hi.Group));
            }
        }
    }
    public class NavBarSelectedLinkChangedEventArgs : EventArgs { public NavBarSelectedLinkChangedEventArgs(NavBarGroup group, NavBarItemLink link) { Group = group; Link = link; } public NavBarGroup Group { get; } public NavBarItemLink Link { get; } }
    public delegate void NavBarSelectedLinkChangedEventHandler(object sender, NavBarSelectedLinkChangedEventArgs e);
}

namespace DevExpress.XtraNavBar.ViewInfo
{
    public class NavBarViewInfo
    {
        readonly NavBarControl owner;
        internal NavBarViewInfo(NavBarControl owner) { this.owner = owner; }
        public void MakeGroupVisible(NavBarGroup group) { var r = owner.GroupBounds(group); if (!r.IsEmpty) owner.AutoScrollPosition = new Point(0, r.Y); }
    }
    public class NavLinkInfoArgs
    {
        public NavLinkInfoArgs(NavBarItemLink link, Rectangle bounds, DevExpress.Utils.Drawing.GraphicsCache cache) { Link = link; Bounds = bounds; CaptionRectangle = bounds; Cache = cache; }
        public NavBarItemLink Link { get; }
        public NavBarItem Item => Link?.Item;
        public NavBarGroup Group => Link?.Group;
        public Rectangle Bounds { get; }
        public Rectangle CaptionRectangle { get; set; }
        public DevExpress.Utils.Drawing.GraphicsCache Cache { get; }
        public string Caption => Link?.Caption;
    }
    public class CustomDrawNavBarElementEventArgs : EventArgs
    {
        public CustomDrawNavBarElementEventArgs(DevExpress.Utils.Drawing.GraphicsCache cache, object info, Rectangle bounds, AppearanceObject appearance) { Cache = cache; ObjectInfo = info; RealBounds = bounds; Appearance = appearance; }
        public DevExpress.Utils.Drawing.GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public object ObjectInfo { get; }
        public Rectangle RealBounds { get; }
        public AppearanceObject Appearance { get; }
        public string Caption { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawNavBarElementEventHandler(object sender, CustomDrawNavBarElementEventArgs e);
}
