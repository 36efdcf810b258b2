// Stand-in for DevExpress WinForms (XtraTab: XtraTabControl, XtraTabPage; XtraTabbedMdi), written from the suite's callers.
// The tab control is a TabControl; a page that is not PageVisible is kept in the collection but taken off the strip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTab.Buttons;
using DevExpress.XtraTab.ViewInfo;
using BorderStyles = DevExpress.XtraEditors.Controls.BorderStyles;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// Imitates DevExpress tab controls on a WinForms TabControl. The page collection holds every
    /// page in order, and after each change SyncPages rebuilds the base strip in that order, keeps
    /// the selection where it can and raises SelectedPageChanged when the selected page differs.
    /// Pages added straight to Controls join the collection, and SelectedPageChanging can cancel a
    /// selection made outside SyncPages. XtraTabbedMdiManager follows its parent's child
    /// activation, maximizing each new child, and mirrors the children on a strip docked above;
    /// selecting a tab activates its child.
    /// </summary>
    public enum TabHeaderLocation { Top, Bottom, Left, Right }
    public enum ClosePageButtonShowMode { Default, InActiveTabPageHeader, InAllTabPageHeaders, InAllTabPagesAndTabControlHeader, InTabControlHeader, InActiveTabPageAndTabControlHeader, InActiveTabPageHeaderAndOnMouseHover }
    public enum TabPageImagePosition { Near, Center, Far }
    public enum TabOrientation { Default, Horizontal, Vertical }
    public enum XtraTabHitTest { None, PageHeader, PageHeaderButtons, PageClient }
    public class PageAppearance
    {
        public AppearanceObject Header { get; } = new AppearanceObject();
        public AppearanceObject HeaderActive { get; } = new AppearanceObject();
        public AppearanceObject PageClient { get; } = new AppearanceObject();
    }
    /// <summary>The appearance of a tab control, with the header appearances of its pages.</summary>
    public class TabControlAppearance : AppearanceObject
    {
        public AppearanceObject Header { get; } = new AppearanceObject();
        public AppearanceObject HeaderActive { get; } = new AppearanceObject();
        public AppearanceObject PageClient { get; } = new AppearanceObject();
    }
    public class XtraTabPage : TabPage
    {
        bool visible = true;
        internal XtraTabControl owner;
        public XtraTabPage() { UseVisualStyleBackColor = true; }
        public bool PageVisible { get => visible; set { if (visible == value) return; visible = value; owner?.SyncPages(); } }
        public string Tooltip { get => ToolTipText; set => ToolTipText = value; }
        /// <summary>
        /// The image is only stored and never drawn on the header, unlike DevExpress, which shows
        /// it beside the page text.
        /// </summary>
        public Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public XtraTabPageImageOptions ImageOptions { get; } = new XtraTabPageImageOptions();
        public PageAppearance Appearance { get; } = new PageAppearance();
        public DefaultBoolean ShowCloseButton { get; set; }
        public XtraTabControl TabControl => owner;
        // a disposed page leaves its tab control's pages
        protected override void Dispose(bool disposing) { if (disposing) owner?.TabPages.Remove(this); base.Dispose(disposing); }
    }
    public class XtraTabPageImageOptions { public Image Image { get; set; } public int ImageIndex { get; set; } = -1; public TabPageImagePosition Position { get; set; } }
    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        readonly XtraTabControl owner;
        internal readonly List<XtraTabPage> list = new List<XtraTabPage>();
        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }
        public int Count => list.Count;
        public XtraTabPage this[int index] => list[index];
        public XtraTabPage Add(string text) { var p = new XtraTabPage { Text = text }; Add(p); return p; }
        public void Add(XtraTabPage page) => Insert(list.Count, page);
        public void AddRange(XtraTabPage[] pages) { foreach (var p in pages) Add(p); }
        public void Insert(int index, XtraTabPage page)
        {
            if (list.Contains(page)) return;
            page.owner = owner;
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), page);
            owner.SyncPages();
            owner.RaiseControlChanged();
        }
        public void Remove(XtraTabPage page) { if (list.Remove(page)) { page.owner = null; owner.SyncPages(); } }
        public void RemoveAt(int index) => Remove(list[index]);
        public void Clear() { foreach (var p in list) p.owner = null; list.Clear(); owner.SyncPages(); }
        public bool Contains(XtraTabPage page) => list.Contains(page);
        public int IndexOf(XtraTabPage page) => list.IndexOf(page);
        public void Move(int newPosition, XtraTabPage page) { if (!list.Remove(page)) return; list.Insert(Math.Max(0, Math.Min(newPosition, list.Count)), page); owner.SyncPages(); }
        public IEnumerator<XtraTabPage> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        bool syncing;
        XtraTabPage prev;
        public XtraTabControl() { TabPages = new XtraTabPageCollection(this); }
        public new XtraTabPageCollection TabPages { get; }
        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set { if (value == null) return; if (!value.PageVisible) return; SelectedTab = value; }
        }
        public int SelectedTabPageIndex { get => TabPages.IndexOf(SelectedTabPage); set { if (value >= 0 && value < TabPages.Count) SelectedTabPage = TabPages[value]; } }
        public TabControlAppearance Appearance { get; } = new TabControlAppearance();
        public TabHeaderLocation HeaderLocation { get => Alignment == TabAlignment.Bottom ? TabHeaderLocation.Bottom : Alignment == TabAlignment.Left ? TabHeaderLocation.Left : Alignment == TabAlignment.Right ? TabHeaderLocation.Right : TabHeaderLocation.Top; set => Alignment = value == TabHeaderLocation.Bottom ? TabAlignment.Bottom : value == TabHeaderLocation.Left ? TabAlignment.Left : value == TabHeaderLocation.Right ? TabAlignment.Right : TabAlignment.Top; }
        /// <summary>
        /// Only False changes the strip, by flattening the headers; setting True or Default
        /// afterwards leaves them flattened, whereas DevExpress shows the header again.
        /// </summary>
        public DefaultBoolean ShowTabHeader { get => showHeader; set { showHeader = value; if (value == DefaultBoolean.False) { Appearance_ = TabAppearance.FlatButtons; ItemSize = new Size(0, 1); SizeMode = TabSizeMode.Fixed; } } }
        DefaultBoolean showHeader;
        TabAppearance Appearance_ { set => base.Appearance = value; }
        public TabOrientation HeaderOrientation { get; set; }
        public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public object Images { get; set; }
        public CustomHeaderButtonCollection CustomHeaderButtons { get; } = new CustomHeaderButtonCollection();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel(null);
        public event TabPageChangedEventHandler SelectedPageChanged;
        public event TabPageChangingEventHandler SelectedPageChanging;
        /// <summary>
        /// No header buttons are drawn, so this is never raised, while DevExpress raises it when a
        /// custom header button is clicked.
        /// </summary>
        public event CustomHeaderButtonEventHandler CustomHeaderButtonClick;
        /// <summary>
        /// Raised only by a middle click on a header or the client area when
        /// ClosePageButtonShowMode is not Default; no close buttons are drawn, unlike DevExpress.
        /// </summary>
        public event EventHandler CloseButtonClick;
        public void BeginInit() { }
        public void EndInit() { }
        public void BeginUpdate() { SuspendLayout(); }
        public void EndUpdate() { ResumeLayout(true); }
        public XtraTabHitInfo CalcHitInfo(Point pt)
        {
            var hi = new XtraTabHitInfo { HitPoint = pt };
            for (int i = 0; i < base.TabPages.Count; i++)
                if (GetTabRect(i).Contains(pt)) { hi.HitTest = XtraTabHitTest.PageHeader; hi.Page = base.TabPages[i] as XtraTabPage; return hi; }
            if (DisplayRectangle.Contains(pt)) { hi.HitTest = XtraTabHitTest.PageClient; hi.Page = SelectedTabPage; }
            return hi;
        }
        internal void RaiseControlChanged() { }
        internal void SyncPages()
        {
            if (syncing) return;
            syncing = true;
            try
            {
                var sel = SelectedTab;
                var want = TabPages.list.Where(p => p.PageVisible).ToList();
                var have = base.TabPages.Cast<TabPage>().ToList();
                if (!want.SequenceEqual(have.OfType<XtraTabPage>()) || have.Count != want.Count)
                {
                    SuspendLayout();
                    // a page that has the focus hands it to the tab control before it leaves: Mono, moving the focus on as the
                    // page goes, asks the tab control for its selected page at an index already past its pages' end; and it is
                    // hidden as it leaves, or Mono would still draw it from an invalidation asked for before
                    foreach (var p in have) if (!want.Contains(p as XtraTabPage)) { if (p.ContainsFocus) Focus(); p.Hide(); base.TabPages.Remove(p); }
                    for (int i = 0; i < want.Count; i++)
                    {
                        int at = base.TabPages.IndexOf(want[i]);
                        if (at == i) continue;
                        if (at >= 0) base.TabPages.Remove(want[i]);
                        base.TabPages.Insert(i, want[i]);
                    }
                    ResumeLayout(true);
                    if (sel != null && base.TabPages.Contains(sel)) SelectedTab = sel;
                    // the page selected is shown: Mono, taking out the selected page where a page follows, selects that one unshown
                    SelectedTab?.Show();
                }
            }
            finally { syncing = false; }
            if (prev != SelectedTab) OnSelectedIndexChanged(EventArgs.Empty);
        }
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (!syncing && e.Control is XtraTabPage p && !TabPages.Contains(p)) { p.owner = this; TabPages.list.Add(p); }
        }
        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (syncing || SelectedPageChanging == null) return;
            var a = new TabPageChangingEventArgs(prev, e.TabPage as XtraTabPage);
            SelectedPageChanging(this, a);
            if (a.Cancel) e.Cancel = true;
        }
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var now = SelectedTab as XtraTabPage;
            if (now == prev) return;
            var old = prev; prev = now;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(old, now));
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Middle && ClosePageButtonShowMode != ClosePageButtonShowMode.Default) { var hi = CalcHitInfo(e.Location); if (hi.Page != null) CloseButtonClick?.Invoke(this, new ClosePageButtonEventArgs(hi.Page, hi.Page)); }
        }
    }
    public class XtraTabHitInfo
    {
        public XtraTabHitTest HitTest { get; set; }
        public XtraTabPage Page { get; set; }
        public Point HitPoint { get; set; }
        public bool IsValid => HitTest != XtraTabHitTest.None;
    }
    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
    public class TabPageChangingEventArgs : TabPageChangedEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) : base(prevPage, page) { }
        public bool Cancel { get; set; }
    }
    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);
    public class ClosePageButtonEventArgs : EventArgs
    {
        public ClosePageButtonEventArgs(object prevPage, object page) { PrevPage = prevPage; Page = page; }
        public object PrevPage { get; }
        public object Page { get; }
    }
}

namespace DevExpress.XtraTab.Buttons
{
    public class CustomHeaderButton : DevExpress.XtraEditors.ButtonPanel.BaseButton
    {
        public CustomHeaderButton() { }
        public CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines kind) { Kind = kind; }
        public DevExpress.XtraEditors.Controls.ButtonPredefines Kind { get; set; }
        public Image Image { get; set; }
    }
    public class CustomHeaderButtonCollection : List<CustomHeaderButton> { public void AddRange(CustomHeaderButton[] b) { base.AddRange(b); } }
}

namespace DevExpress.XtraTab.ViewInfo
{
    public class CustomHeaderButtonEventArgs : EventArgs
    {
        public CustomHeaderButtonEventArgs(CustomHeaderButton button, XtraTabPage activePage) { Button = button; ActivePage = activePage; }
        public CustomHeaderButton Button { get; }
        public XtraTabPage ActivePage { get; }
    }
    public delegate void CustomHeaderButtonEventHandler(object sender, CustomHeaderButtonEventArgs e);
}

namespace DevExpress.XtraTabbedMdi
{
    public class XtraMdiTabPage
    {
        internal XtraMdiTabPage(Form child) { MdiChild = child; }
        public XtraMdiTabPage(XtraTabbedMdiManager manager, Form child) { MdiChild = child; }
        public Form MdiChild { get; }
        public string Text { get => MdiChild.Text; set => MdiChild.Text = value; }
        public Image Image { get; set; }
        public string Tooltip { get; set; }
        public bool PageVisible { get; set; } = true;
        public object Tag { get; set; }
        public DefaultBoolean ShowCloseButton { get; set; }
        public DevExpress.XtraTab.PageAppearance Appearance { get; } = new DevExpress.XtraTab.PageAppearance();
    }
    /// <summary>Shows the MDI children of its form as tabs above the MDI area; a tab activates its child.</summary>
    public class XtraTabbedMdiManager : Component, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        Form mdiParent;
        TabControl strip;
        int update;
        bool syncing;
        readonly XtraMdiTabPageCollection pages = new XtraMdiTabPageCollection();
        public XtraTabbedMdiManager() { }
        public XtraTabbedMdiManager(IContainer container) { container?.Add(this); }
        public Form MdiParent { get => mdiParent; set { if (mdiParent != null) mdiParent.MdiChildActivate -= Parent_MdiChildActivate; mdiParent = value; if (value != null) { value.MdiChildActivate += Parent_MdiChildActivate; EnsureStrip(); } } }
        public XtraMdiTabPageCollection Pages => pages;
        public XtraMdiTabPage SelectedPage { get => mdiParent?.ActiveMdiChild == null ? null : pages.FirstOrDefault(p => p.MdiChild == mdiParent.ActiveMdiChild); set => value?.MdiChild.Activate(); }
        public object MenuManager { get; set; }
        public object Controller { get; set; }
        public DevExpress.XtraTab.ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }
        /// <summary>
        /// Only stored: the strip is always docked at the top, while DevExpress places the tabs by
        /// this setting.
        /// </summary>
        public DevExpress.XtraTab.TabHeaderLocation HeaderLocation { get; set; }
        public event EventHandler SelectedPageChanged;
        public void BeginUpdate() { update++; }
        public void EndUpdate() { if (update > 0 && --update == 0) Sync(); }
        void EnsureStrip()
        {
            if (strip != null || mdiParent == null) return;
            strip = new TabControl { Dock = DockStyle.Top, Height = 24 };
            strip.SelectedIndexChanged += (s, e) => { if (!syncing && strip.SelectedTab?.Tag is XtraMdiTabPage p && mdiParent.ActiveMdiChild != p.MdiChild) p.MdiChild.Activate(); };
            mdiParent.Controls.Add(strip);
        }
        void Parent_MdiChildActivate(object sender, EventArgs e)
        {
            var child = mdiParent.ActiveMdiChild;
            if (child != null && !pages.Any(p => p.MdiChild == child))
            {
                var page = new XtraMdiTabPage(child);
                pages.Add(page);
                child.WindowState = FormWindowState.Maximized;
                child.TextChanged += (s2, e2) => { foreach (TabPage t in strip.TabPages) if (t.Tag == page) t.Text = page.Text; };   // renames its tab only: a tab selected by Sync takes the focus (Mono)
                child.FormClosed += (s2, e2) => { pages.Remove(page); Sync(); };
            }
            Sync();
            SelectedPageChanged?.Invoke(this, EventArgs.Empty);
        }
        void Sync()
        {
            if (strip == null || update > 0) return;
            syncing = true;   // re-adding the tabs selects the first: that activates no child
            strip.TabPages.Clear();
            foreach (var p in pages) strip.TabPages.Add(new TabPage(p.Text) { Tag = p });
            syncing = false;
            var sel = SelectedPage;
            foreach (TabPage t in strip.TabPages) if (t.Tag == sel) strip.SelectedTab = t;
            strip.Visible = pages.Count > 0;
        }
    }
    public class XtraMdiTabPageCollection : List<XtraMdiTabPage> { public XtraMdiTabPage this[Form child] => Find(p => p.MdiChild == child); }
}
