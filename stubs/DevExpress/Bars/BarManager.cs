// Stand-in for DevExpress WinForms (XtraBars: BarManager, Bar, dock controls, popup menus), written from the suite's callers.
// A bar manager puts a MenuStrip/ToolStrip/StatusStrip per bar into the bar dock control of the bar's side of its form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Builds WinForms strips for a manager's bars once its Form is set and no BeginInit or
    /// BeginUpdate is pending, puts each strip in a dock control it creates on that form for the
    /// bar's side, and stacks the strips in rows ordered by DockRow and then DockCol. Changes to a
    /// bar's links rebuild only that bar's strip. Key presses pass through one process-wide message
    /// filter shared by every manager that has a form. Right clicks reach popup menus through
    /// MouseUp handlers on the registered controls and their children. Each time a popup menu
    /// opens, it fills a new ContextMenuStrip from its links.
    /// </summary>
    public class BarManager : Component, ISupportInitialize
    {
        Control form;
        int initCount, lastId = -1;
        readonly Dictionary<Control, PopupMenuBase> contextMenus = new Dictionary<Control, PopupMenuBase>();
        public BarManager() { Bars = new Bars(this); Items = new BarManagerItems(this); DockControls = new BarDockControls(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }
        public Bars Bars { get; }
        public BarManagerItems Items { get; }
        public BarDockControls DockControls { get; }
        public Control Form { get => form; set { if (form == value) return; form = value; managers.Remove(this); if (form != null) { managers.Add(this); Application.RemoveMessageFilter(shortcuts); Application.AddMessageFilter(shortcuts); } if (initCount == 0) Build(); } }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public int MaxItemId { get => Math.Max(lastId + 1, maxItemId); set => maxItemId = value; }
        int maxItemId;
        public int GetNewItemId() { int id = MaxItemId; lastId = id; maxItemId = id + 1; return id; }
        public object Images { get; set; }
        public object DockManager { get; set; }
        public BarAndDockingController Controller { get; set; }
        public DevExpress.Utils.ToolTipController ToolTipController { get; set; }
        public bool ShowScreenTipsInMenus { get; set; }
        /// <summary>
        /// These four flags are only stored and change nothing in this stub: no bar can be dragged,
        /// docked elsewhere or customized by the user, while DevExpress turns bar docking and user
        /// customization on or off with them.
        /// </summary>
        public bool DockingEnabled { get; set; } = true;
        public bool AllowCustomization { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;
        public bool ShowCloseButton { get; set; }
        public bool IsLoading => initCount > 0;
        public DevExpress.XtraEditors.Repository.RepositoryItemCollection RepositoryItems { get; } = new DevExpress.XtraEditors.Repository.RepositoryItemCollection();
        public event ItemClickEventHandler ItemClick, ItemPress;
        public event QueryShowPopupMenuEventHandler QueryShowPopupMenu;
        public event ShortcutItemClickEventHandler ShortcutItemClick;
        public void BeginInit() { initCount++; }
        public void EndInit() { if (initCount > 0 && --initCount == 0) Build(); }
        public void BeginUpdate() { initCount++; }
        public void EndUpdate() { EndInit(); }
        public void ForceInitialize() { Build(); }
        public void RefreshBars() { Build(); }
        /// <summary>
        /// These four do nothing in this stub, so no layout is ever written or read back, while
        /// DevExpress saves and restores the bars' layout through them.
        /// </summary>
        public void SaveLayoutToXml(string file) { }
        public void RestoreLayoutFromXml(string file) { }
        public void SaveLayoutToStream(System.IO.Stream s) { }
        public void RestoreLayoutFromStream(System.IO.Stream s) { }
        public void SetPopupContextMenu(Control control, PopupMenuBase menu)
        {
            if (control == null) return;
            if (menu == null) contextMenus.Remove(control); else { contextMenus[control] = menu; Hook(control); }
        }
        // a right click on a child control, also one added later, opens the menu of the nearest control that has one; a text box
        // or text editor keeps its own menu (a grid's open cell editor does not), a form inside (a layout's panel frame) its own menus
        void Hook(Control c) { c.MouseUp -= Control_MouseUp; c.MouseUp += Control_MouseUp; c.ControlAdded -= Control_Added; c.ControlAdded += Control_Added; foreach (Control child in c.Controls) Control_Added(c, new ControlEventArgs(child)); }
        void Control_Added(object sender, ControlEventArgs e) { var c = e.Control; if (!(c is Form || (c is TextBoxBase || c is DevExpress.XtraEditors.TextEdit) && !(c.Parent is DevExpress.XtraGrid.GridDataGridView))) Hook(c); }
        Point lastPos; int lastTick;
        void Control_MouseUp(object sender, MouseEventArgs e)
        {
            var c = sender as Control;
            while (c != null && !contextMenus.ContainsKey(c)) c = c.Parent;
            if (e.Button != MouseButtons.Right || c == null) return;
            var menu = contextMenus[c];
            var pos = ((Control)sender).PointToScreen(e.Location);
            // a control that passes its parts' clicks on as its own gets the one click twice
            if (pos == lastPos && Environment.TickCount - lastTick < 100) return;
            // the clicked control: a part of a stand-in control (the grid's table) is that control
            var clicked = (Control)sender;
            while (!clicked.GetType().IsVisible && clicked != c) clicked = clicked.Parent;
            if (clicked is DevExpress.XtraGrid.GridControl g && g.Grid.MenuTaken) return;   // the grid's own menu took the click
            var a = new QueryShowPopupMenuEventArgs(menu as PopupMenu, clicked, pos);
            QueryShowPopupMenu?.Invoke(this, a);
            if (!a.Cancel) menu.ShowPopup(pos);
            lastPos = pos; lastTick = Environment.TickCount;
        }
        // a bar item's shortcut acts while the focus is anywhere inside the manager's control, ahead of that control, and the
        // key goes no further (the nearest manager first); a cancelled ShortcutItemClick hands the key on to the focused control;
        // an exception in the item's handler goes to Application.ThreadException, as one in a clicked item's handler does
        static readonly List<BarManager> managers = new List<BarManager>();
        static readonly ShortcutFilter shortcuts = new ShortcutFilter();
        class ShortcutFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg != 0x100 && m.Msg != 0x104) return false; // WM_KEYDOWN, WM_SYSKEYDOWN
                var keys = (Keys)(int)m.WParam | Control.ModifierKeys;
                for (var c = Control.FromChildHandle(m.HWnd); c != null; c = c.Parent)
                    foreach (var bm in managers.ToArray()) if (bm.form == c && bm.ClickShortcut(keys)) return true;
                return false;
            }
        }
        bool ClickShortcut(Keys keys)
        {
            var item = Items.FirstOrDefault(i => i.ItemShortcut.IsExist && i.ItemShortcut.Key == keys && i.Enabled && i.Visibility != BarItemVisibility.Never);
            if (item == null) return false;
            var a = new ShortcutItemClickEventArgs(item, item.ItemShortcut);
            ShortcutItemClick?.Invoke(this, a);
            if (!a.Cancel) try { item.PerformClick(); } catch (Exception e) { Application.OnThreadException(e); }
            return !a.Cancel;
        }
        protected override void Dispose(bool disposing) { managers.Remove(this); base.Dispose(disposing); }
        internal void RaiseItemClick(ItemClickEventArgs e) { ItemPress?.Invoke(this, e); ItemClick?.Invoke(this, e); }

        internal void Build()
        {
            if (initCount > 0 || form == null) return;
            foreach (Bar b in Bars) b.Rebuild();
            foreach (var side in new[] { BarDockStyle.Top, BarDockStyle.Bottom, BarDockStyle.Left, BarDockStyle.Right })
            {
                var dc = DockControlFor(side, false);
                dc?.LayoutBars();
            }
        }
        internal BarDockControl DockControlFor(BarDockStyle side, bool create)
        {
            foreach (BarDockControl d in DockControls) if (!(d is StandaloneBarDockControl) && d.DockStyle == side) return d;
            if (!create || form == null) return null;
            var dc = new BarDockControl { Manager = this, Dock = side == BarDockStyle.Top ? DockStyle.Top : side == BarDockStyle.Bottom ? DockStyle.Bottom : side == BarDockStyle.Left ? DockStyle.Left : DockStyle.Right };
            DockControls.Add(dc);
            form.Controls.Add(dc);
            return dc;
        }
    }
    public class BarAndDockingController : Component, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public BarAndDockingController() { }
        public BarAndDockingController(IContainer c) { c?.Add(this); }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel(null);
    }

    public class BarManagerItems : IEnumerable<BarItem>
    {
        readonly List<BarItem> list = new List<BarItem>();
        readonly BarManager manager;
        internal BarManagerItems(BarManager manager) { this.manager = manager; }
        public int Count => list.Count;
        public BarItem this[int index] => list[index];
        public BarItem this[string name] => list.Find(i => i.Name == name);
        public int Add(BarItem item) { if (!list.Contains(item)) { list.Add(item); item.Manager = manager; if (item.Id < 0) item.Id = manager.GetNewItemId(); } return list.IndexOf(item); }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        public BarCheckItem CreateCheckItem(string caption, bool check) { var i = new BarCheckItem(manager, check) { Caption = caption }; Add(i); return i; }
        public void Remove(BarItem item) { list.Remove(item); }
        public bool Contains(BarItem item) => list.Contains(item);
        public int IndexOf(BarItem item) => list.IndexOf(item);
        public BarItem[] ToArray() => list.ToArray();
        public IEnumerator<BarItem> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
    public class Bars : IEnumerable<Bar>
    {
        readonly List<Bar> list = new List<Bar>();
        readonly BarManager manager;
        internal Bars(BarManager manager) { this.manager = manager; }
        public int Count => list.Count;
        public Bar this[int index] => list[index];
        public Bar this[string barName] => list.Find(b => b.BarName == barName);
        public int Add(Bar bar) { if (!list.Contains(bar)) { list.Add(bar); bar.Manager = manager; } return list.IndexOf(bar); }
        public Bar Add(string name) { var b = new Bar(manager, name); return b; }
        public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
        public void Remove(Bar bar) { if (list.Remove(bar)) bar.RemoveStrip(); }
        public bool Contains(Bar bar) => list.Contains(bar);
        public IEnumerator<Bar> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
    public class BarDockControls : CollectionBase
    {
        readonly BarManager manager;
        internal BarDockControls(BarManager manager) { this.manager = manager; }
        public BarDockControl this[int index] => (BarDockControl)List[index];
        public BarDockControl this[BarDockStyle side] => manager.DockControlFor(side, false);
        public int Add(BarDockControl dc) { if (List.Contains(dc)) return List.IndexOf(dc); int i = List.Add(dc); dc.Manager = manager; return i; }
        public void AddRange(BarDockControl[] dcs) { foreach (var d in dcs) Add(d); }
        public bool Contains(BarDockControl dc) => List.Contains(dc);
    }

    public class BarOptions
    {
        public bool UseWholeRow { get; set; }
        public bool DrawDragBorder { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool MultiLine { get; set; }
        public bool DrawBorder { get; set; } = true;
        public bool Hidden { get; set; }
    }

    public class Bar : Component, IBarLinksHolder
    {
        BarManager manager;
        ToolStrip strip;
        bool visible = true;
        BarDockStyle dockStyle = BarDockStyle.Top;
        public Bar() { ItemLinks = new BarItemLinkCollection(this); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public Bar(BarManager manager) : this() { manager?.Bars.Add(this); }
        public Bar(BarManager manager, string name) : this(manager) { BarName = name; Text = name; }
        public BarManager Manager { get => manager; set { manager = value; if (value != null && !value.Bars.Contains(this)) value.Bars.Add(this); } }
        public string BarName { get; set; } = "";
        public string Text { get; set; } = "";
        public int BarItemHorzIndent { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get => dockStyle; set { dockStyle = value; Relayout(); } }
        /// <summary>
        /// CanDockStyle and FloatSize are only stored: a bar here never floats and stays on the
        /// side set by DockStyle, while DevExpress lets the user move or float a bar within
        /// CanDockStyle.
        /// </summary>
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public Size FloatSize { get; set; }
        public bool Visible { get => visible; set { visible = value; if (strip != null) strip.Visible = value; Relayout(); } }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public bool IsMainMenu => manager != null && manager.MainMenu == this;
        public bool IsStatusBar => manager != null && manager.StatusBar == this;
        public BarDockControl DockControl => StandaloneBarDockControl ?? manager?.DockControlFor(dockStyle, false);
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }
        public BarItemLink InsertItem(BarItemLink before, BarItem item) => ItemLinks.Insert(before, item);
        public void RemoveLink(BarItemLink link) => ItemLinks.Remove(link);
        public void ClearLinks() => ItemLinks.Clear();
        public void Reset() { }
        void IBarLinksHolder.LinksChanged() { if (strip != null) Rebuild(); }
        void Relayout() { DockControl?.LayoutBars(); }
        internal ToolStrip Strip => strip;
        internal void RemoveStrip() { if (strip != null) { strip.Parent?.Controls.Remove(strip); strip.Dispose(); strip = null; } }
        internal void Rebuild()
        {
            if (manager == null || manager.IsLoading || manager.Form == null) return;
            var host = StandaloneBarDockControl ?? manager.DockControlFor(dockStyle == BarDockStyle.None || dockStyle == BarDockStyle.Standalone ? BarDockStyle.Top : dockStyle, true);
            if (strip == null)
            {
                strip = IsMainMenu ? new MenuStrip() : IsStatusBar ? new StatusStrip { SizingGrip = false } : new ToolStrip { GripStyle = OptionsBar.DrawDragBorder ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden };
                strip.Dock = System.Windows.Forms.DockStyle.None;
                strip.AutoSize = true;
                strip.CanOverflow = !OptionsBar.MultiLine;
                if (OptionsBar.MultiLine) strip.LayoutStyle = ToolStripLayoutStyle.Flow;
                if (dockStyle == BarDockStyle.Left || dockStyle == BarDockStyle.Right) strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                strip.Visible = visible;
                if (Appearance.Options.UseFont) strip.Font = Appearance.Font;
                if (Appearance.Options.UseBackColor) strip.BackColor = Appearance.BackColor;
                // a status bar shows the items that fit; Mono's StatusStrip leaves the editor of one that does not where it stood
                if (strip is StatusStrip) strip.LayoutCompleted += (s, e) => { foreach (var h in ((ToolStrip)s).Items.OfType<ToolStripControlHost>()) h.Control.Visible = h.Available && h.Placement == ToolStripItemPlacement.Main; };
            }
            if (strip.Parent != host) { strip.Parent?.Controls.Remove(strip); host.Controls.Add(strip); }
            strip.SuspendLayout();
            foreach (ToolStripItem old in new ArrayList(strip.Items)) old.Dispose();
            strip.Items.Clear();
            BarLinksBuilder.Fill(strip.Items, ItemLinks, IsMainMenu);
            strip.ResumeLayout(true);
            host.LayoutBars();
        }
    }

    public class BarDockControl : Control
    {
        BarManager manager;
        public BarDockControl() { SetStyle(ControlStyles.SupportsTransparentBackColor, true); Height = 0; }
        public BarManager Manager { get => manager; set { manager = value; if (value != null && !value.DockControls.Contains(this)) value.DockControls.Add(this); } }
        public BarDockStyle DockStyle => Dock == System.Windows.Forms.DockStyle.Top ? BarDockStyle.Top : Dock == System.Windows.Forms.DockStyle.Bottom ? BarDockStyle.Bottom : Dock == System.Windows.Forms.DockStyle.Left ? BarDockStyle.Left : Dock == System.Windows.Forms.DockStyle.Right ? BarDockStyle.Right : BarDockStyle.Standalone;
        protected override void OnResize(EventArgs e) { base.OnResize(e); if (!inLayout) LayoutBars(); }
        bool inLayout;
        internal virtual void LayoutBars()
        {
            if (manager == null || inLayout) return;
            inLayout = true;
            try
            {
                var bars = manager.Bars.Where(b => b.Strip != null && b.Strip.Parent == this && b.Visible).OrderBy(b => b.IsMainMenu ? -1 : b.DockRow).ThenBy(b => b.DockCol).ToList();
                bool vertical = DockStyle == BarDockStyle.Left || DockStyle == BarDockStyle.Right;
                int pos = 0, row = int.MinValue, rowX = 0, rowSize = 0;
                foreach (var b in bars)
                {
                    var s = b.Strip;
                    var pref = s.GetPreferredSize(Size.Empty);
                    // a status strip keeps one line's height itself: it takes its tallest item's (two-line captions)
                    if (b.IsStatusBar) pref.Height = Math.Max(pref.Height, s.Items.Cast<ToolStripItem>().Select(i => i.GetPreferredSize(Size.Empty).Height + i.Margin.Vertical).DefaultIfEmpty(0).Max() + s.Padding.Vertical);
                    int r = b.IsMainMenu || b.OptionsBar.UseWholeRow || b.IsStatusBar ? int.MinValue + 1 + pos : b.DockRow;
                    if (r != row) { pos += rowSize; row = r; rowX = 0; rowSize = 0; }
                    if (vertical) { s.Location = new Point(pos, rowX); s.Height = Math.Max(pref.Height, 10); rowX += s.Height; rowSize = Math.Max(rowSize, s.Width); }
                    else
                    {
                        s.Location = new Point(rowX, pos);
                        if (b.IsMainMenu || b.IsStatusBar || b.OptionsBar.UseWholeRow || b.OptionsBar.MultiLine) { s.AutoSize = false; s.Width = Math.Max(Width - rowX, 50); s.Height = b.OptionsBar.MultiLine ? s.GetPreferredSize(new Size(s.Width, 0)).Height : pref.Height; }
                        rowX += s.Width; rowSize = Math.Max(rowSize, s.Height);
                    }
                }
                pos += rowSize;
                if (!(this is StandaloneBarDockControl) || AutoSize)
                {
                    if (vertical) Width = pos; else Height = pos;
                }
            }
            finally { inLayout = false; }
        }
    }
    public class StandaloneBarDockControl : BarDockControl
    {
        public StandaloneBarDockControl() { Height = 25; }
        /// <summary>
        /// IsVertical is only stored and plays no part in LayoutBars in this stub, while DevExpress
        /// arranges a standalone dock control's bars vertically when it is set.
        /// </summary>
        public bool IsVertical { get; set; }
        public override bool AutoSize { get; set; }
    }

    /// <summary>Anything that drops down under a button (popup menus, popup containers).</summary>
    public class PopupControl : Component
    {
        public BarManager Manager { get; set; }
    }
    public class PopupMenuBase : PopupControl, IBarLinksHolder
    {
        public PopupMenuBase() { ItemLinks = new BarItemLinkCollection(this); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public string Name { get; set; } = "";
        public string MenuCaption { get; set; }
        public bool ShowCaption { get; set; }
        /// <summary>
        /// MenuDrawMode and MinWidth are only stored: Fill never sets the menu's draw mode or
        /// width, while DevExpress applies both to the popup it shows.
        /// </summary>
        public MenuDrawMode MenuDrawMode { get; set; }
        public int MinWidth { get; set; }
        public BarMenuAppearance MenuAppearance { get; } = new BarMenuAppearance();
        public bool Visible => shown != null && shown.Visible;
        public event CancelEventHandler BeforePopup;
        public event EventHandler Popup, CloseUp;
        ContextMenuStrip shown;
        static PopupMenuBase open;
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }
        public BarItemLink InsertItem(BarItemLink before, BarItem item) => ItemLinks.Insert(before, item);
        public void RemoveLink(BarItemLink link) => ItemLinks.Remove(link);
        public void ClearLinks() => ItemLinks.Clear();
        void IBarLinksHolder.LinksChanged() { }
        internal ContextMenuStrip CreateDropDown()
        {
            var cms = new ContextMenuStrip();
            cms.Opening += (s, e) => { var a = new CancelEventArgs(); BeforePopup?.Invoke(this, a); if (a.Cancel) { e.Cancel = true; return; } Fill(cms); Popup?.Invoke(this, EventArgs.Empty); };
            cms.Closed += (s, e) => OnClosed(e);
            cms.Items.Add(new ToolStripMenuItem("") { Visible = false });
            return cms;
        }
        // a menu closed by a click on its item raises CloseUp after the item's ItemClick
        static PopupMenuBase closedByItem;
        void OnClosed(ToolStripDropDownClosedEventArgs e) { if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked) closedByItem = this; else CloseUp?.Invoke(this, EventArgs.Empty); }
        internal static void RaiseClosedByItem() { var p = closedByItem; closedByItem = null; p?.CloseUp?.Invoke(p, EventArgs.Empty); }
        void Fill(ContextMenuStrip cms)
        {
            foreach (ToolStripItem old in new ArrayList(cms.Items)) old.Dispose();
            cms.Items.Clear();
            if (ShowCaption && !string.IsNullOrEmpty(MenuCaption)) { cms.Items.Add(new ToolStripLabel(MenuCaption) { Font = new Font(cms.Font, FontStyle.Bold) }); cms.Items.Add(new ToolStripSeparator()); }
            BarLinksBuilder.Fill(cms.Items, ItemLinks, true);
        }
        public void ShowPopup(Point screenPoint)
        {
            var a = new CancelEventArgs();
            BeforePopup?.Invoke(this, a);
            if (a.Cancel) return;
            HidePopup();
            // one popup menu at a time: the one that opens closes the one open
            if (open != this) open?.HidePopup();
            open = this;
            shown?.Dispose();
            shown = new ContextMenuStrip();
            Fill(shown);
            var m = shown;
            m.Closed += (s, e) => OnClosed(e);
            Popup?.Invoke(this, EventArgs.Empty);
            m.Show(screenPoint);
        }
        public void ShowPopup(BarManager manager, Point screenPoint) { if (manager != null) Manager = manager; ShowPopup(screenPoint); }
        public void HidePopup() { if (shown != null && shown.Visible) shown.Close(); }
    }
    public class BarMenuAppearance { public StateAppearances AppearanceMenu { get; } = new StateAppearances(); public AppearanceObject HeaderItemAppearance { get; } = new AppearanceObject(); public AppearanceObject MenuBar { get; } = new AppearanceObject(); public AppearanceObject SideStrip { get; } = new AppearanceObject(); public AppearanceObject MenuCaption { get; } = new AppearanceObject(); }
    public class PopupMenu : PopupMenuBase, ISupportInitialize
    {
        public PopupMenu() { }
        public PopupMenu(IContainer container) { container?.Add(this); }
        public PopupMenu(BarManager manager) { Manager = manager; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
