// Stand-in for DevExpress WinForms (XtraBars.Docking: DockManager, DockPanel; XtraBars.Docking2010: button panels),
// written from the suite's callers. A dock panel is a panel docked to its side of the form, with a caption strip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking.Helpers;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
    public enum DockVisibility { Visible, Hidden, AutoHide }
    public class DockPanelOptions
    {
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowMaximizeButton { get; set; } = true;
        public bool ShowAutoHideButton { get; set; } = true;
        public bool FloatOnDblClick { get; set; } = true;
    }

    public class DockingOptions { public bool ShowCaptionImage { get; set; } public bool HideImmediatelyOnAutoHide { get; set; } public bool FloatOnDblClick { get; set; } = true; public bool ShowCloseButton { get; set; } = true; public bool ShowMaximizeButton { get; set; } = true; public bool ShowAutoHideButton { get; set; } = true; }

    public class ControlContainer : Panel
    {
        public ControlContainer() { Dock = System.Windows.Forms.DockStyle.Fill; }
        public DockPanel Panel => Parent as DockPanel;
    }

    public class DockPanel : Panel
    {
        DockingStyle dock = DockingStyle.Left;
        DockManager manager;
        readonly Label caption = new Label { Dock = System.Windows.Forms.DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.ActiveCaption, ForeColor = SystemColors.ActiveCaptionText, Padding = new Padding(4, 0, 0, 0) };
        readonly Button close = new Button { Text = "x", FlatStyle = FlatStyle.Flat, Dock = System.Windows.Forms.DockStyle.Right, Width = 20 };
        public DockPanel() : this(false, DockingStyle.Left, null) { }
        public DockPanel(bool createControlContainer, DockingStyle dock, DockManager dockManager)
        {
            close.FlatAppearance.BorderSize = 0;
            close.Click += (s, e) => Close();
            caption.Controls.Add(close);
            Controls.Add(caption);
            if (createControlContainer) { ControlContainer = new ControlContainer(); Controls.Add(ControlContainer); ControlContainer.BringToFront(); }
            DockLayout = new DockLayout(dock, this);
            manager = dockManager;
            Dock = dock;
            ID = Guid.NewGuid();
        }
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is ControlContainer cc) { ControlContainer = cc; cc.BringToFront(); }
            else if (e.Control != caption && !(e.Control is ControlContainer)) e.Control.BringToFront();
        }
        public ControlContainer ControlContainer { get; private set; }
        protected DockLayout DockLayout { get => layout; set { layout = value; UpdateCaption(); } }
        DockLayout layout;
        internal DockLayout LayoutInfo => layout;
        public DockPanelOptions Options { get; } = new DockPanelOptions();
        public DockManager DockManager { get => manager; internal set => manager = value; }
        public Guid ID { get; set; }
        public Size OriginalSize { get; set; }
        public Size FloatSize { get; set; } = new Size(200, 200);
        public string Hint { get; set; }
        /// <summary>
        /// Tabbed is only stored here, and nested panels still stack by their own dock. In
        /// DevExpress, a tabbed panel shows its child panels as tabs.
        /// </summary>
        public bool Tabbed { get; set; }
        public Image Image { get; set; }
        DockVisibility visibility;
        /// <summary>Its own state (Visible of a form never shown is false); a hidden panel is not shown.</summary>
        public DockVisibility Visibility { get => visibility; set { visibility = value; Visible = value != DockVisibility.Hidden; } }
        public DockPanel ParentPanel => Parent as DockPanel;
        public int Count => Controls.OfType<DockPanel>().Count();
        public DockPanel this[int index] => Controls.OfType<DockPanel>().ElementAt(index);
        public bool IsTab => ParentPanel != null && ParentPanel.Tabbed;
        public int Index => Parent is DockPanel p ? p.Controls.OfType<DockPanel>().ToList().IndexOf(this) : manager?.RootPanels.IndexOf(this) ?? -1;
        public new DockingStyle Dock
        {
            get => dock;
            set
            {
                dock = value;
                // Float maps to DockStyle.None, so a floating panel stays a child of the form at
                // its Location. DevExpress shows a floating panel in its own floating window.
                base.Dock = value == DockingStyle.Top ? System.Windows.Forms.DockStyle.Top : value == DockingStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom : value == DockingStyle.Left ? System.Windows.Forms.DockStyle.Left : value == DockingStyle.Right ? System.Windows.Forms.DockStyle.Right : value == DockingStyle.Fill ? System.Windows.Forms.DockStyle.Fill : System.Windows.Forms.DockStyle.None;
            }
        }
        public override string Text { get => base.Text; set { base.Text = value; UpdateCaption(); } }
        internal void UpdateCaption()
        {
            caption.Text = Text;
            caption.Visible = layout == null || layout.HasCaptionInternal;
            close.Visible = Options.ShowCloseButton;
        }
        public void Close() { var a = new DockPanelCancelEventArgs(this); manager?.RaiseClosing(a); if (a.Cancel) return; Visibility = DockVisibility.Hidden; manager?.RaiseClosed(this); }
        public void Show() { Visibility = DockVisibility.Visible; }
        public void Restore() { Visibility = DockVisibility.Visible; }
        public DockPanel AddPanel() { var p = manager != null ? manager.CreatePanel(DockingStyle.Fill, true) : new DockPanel(true, DockingStyle.Fill, null); Controls.Add(p); p.BringToFront(); return p; }
        protected override void OnVisibleChanged(EventArgs e) { base.OnVisibleChanged(e); UpdateCaption(); }
    }

    public class DockPanelCollection : CollectionBase, IEnumerable<DockPanel>
    {
        public DockPanel this[int index] => (DockPanel)List[index];
        public DockPanel this[string name] { get { foreach (DockPanel p in List) if (p.Name == name) return p; return null; } }
        public DockPanel this[Guid id] { get { foreach (DockPanel p in List) if (p.ID == id) return p; return null; } }
        public int Add(DockPanel p) => List.Contains(p) ? List.IndexOf(p) : List.Add(p);
        public void AddRange(DockPanel[] ps) { foreach (var p in ps) Add(p); }
        public void Remove(DockPanel p) { if (List.Contains(p)) List.Remove(p); }
        public int IndexOf(DockPanel p) => List.IndexOf(p);
        public bool Contains(DockPanel p) => List.Contains(p);
        public new IEnumerator<DockPanel> GetEnumerator() { foreach (DockPanel p in List) yield return p; }
    }
    public class TopZIndexControlCollection : List<string> { public void AddRange(string[] names) { base.AddRange(names); } }

    public class DockManager : Component, ISupportInitialize
    {
        Control form;
        public DockManager() { }
        public DockManager(IContainer container) { container?.Add(this); }
        public Control Form { get => form; set { form = value; } }
        public DockPanelCollection RootPanels { get; } = new DockPanelCollection();
        public DockPanelCollection Panels { get { var c = new DockPanelCollection(); foreach (var p in RootPanels) AddAll(c, p); return c; } }
        static void AddAll(DockPanelCollection c, DockPanel p) { c.Add(p); foreach (var ch in p.Controls.OfType<DockPanel>()) AddAll(c, ch); }
        public TopZIndexControlCollection TopZIndexControls { get; } = new TopZIndexControlCollection();
        public object MenuManager { get; set; }
        public BarAndDockingController Controller { get; set; }
        public DockingOptions DockingOptions { get; } = new DockingOptions();
        public object Images { get; set; }
        public DockPanel this[string name] => Panels[name];
        /// <summary>
        /// StartSizing, EndSizing and StartDocking are never raised here, since the stub has no
        /// splitters or dragging. DevExpress raises StartSizing and EndSizing around a user's
        /// resize of a panel, and StartDocking when a panel is dragged to dock.
        /// </summary>
        public event EndSizingEventHandler EndSizing;
        public event StartSizingEventHandler StartSizing;
        public event DockPanelCancelEventHandler StartDocking, ClosingPanel;
        public event DockPanelEventHandler ClosedPanel;
        public void BeginInit() { }
        public void EndInit() { foreach (var p in RootPanels) { p.DockManager = this; if (p.Parent == null && form != null) Attach(p); } }
        /// <summary>
        /// BeginUpdate and EndUpdate do nothing here. In DevExpress, BeginUpdate stops the
        /// manager's visual updates until the matching EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void ForceInitialize() { EndInit(); }
        // Layout XML: <XtraSerializer><property name="Panels"><property name="ItemN"> with child properties
        // ID, Name, Text, Dock, XtraBounds ("@1,X=0@2,Y=24@3,Width=900@2,Height=64": each value after the length of its
        // number) and Visibility, one element a panel.
        public void SaveLayoutToXml(string file) { using (var s = System.IO.File.Create(file)) SaveLayoutToStream(s); }
        public void RestoreLayoutFromXml(string file) { using (var s = System.IO.File.OpenRead(file)) RestoreLayoutFromStream(s); }
        public void SaveToXml(string file) => SaveLayoutToXml(file);
        /// <summary>
        /// Only root panels are written here, without their nested child panels, and each with just
        /// ID, name, text, dock, bounds and visibility. A DevExpress layout holds the whole panel
        /// tree.
        /// </summary>
        public void SaveLayoutToStream(System.IO.Stream stream)
        {
            var doc = new System.Xml.XmlDocument();
            var root = doc.AppendChild(doc.CreateElement("XtraSerializer"));
            ((System.Xml.XmlElement)root).SetAttribute("version", "1.0");
            ((System.Xml.XmlElement)root).SetAttribute("application", "DockManager");
            var panels = (System.Xml.XmlElement)root.AppendChild(doc.CreateElement("property"));
            panels.SetAttribute("name", "Panels");
            int i = 0;
            foreach (var p in RootPanels)
            {
                var item = (System.Xml.XmlElement)panels.AppendChild(doc.CreateElement("property"));
                item.SetAttribute("name", "Item" + (++i));
                void Prop(string n, string v) { var e = (System.Xml.XmlElement)item.AppendChild(doc.CreateElement("property")); e.SetAttribute("name", n); e.InnerText = v; }
                Prop("ID", p.ID.ToString());
                Prop("Name", p.Name);
                Prop("Text", p.Text);
                Prop("Dock", p.Dock.ToString());
                string N(string k, int v) => "@" + v.ToString().Length + "," + k + "=" + v;
                Prop("XtraBounds", N("X", p.Left) + N("Y", p.Top) + N("Width", p.Width) + N("Height", p.Height));
                Prop("Visibility", p.Visibility.ToString());
            }
            panels.SetAttribute("value", i.ToString());
            doc.Save(stream);
        }
        public void RestoreLayoutFromStream(System.IO.Stream stream)
        {
            var doc = new System.Xml.XmlDocument();
            doc.Load(stream);
            var panels = doc.SelectSingleNode("//XtraSerializer/property[@name='Panels']") ?? doc.SelectSingleNode("//property[@name='Panels']");
            if (panels == null) return;
            foreach (System.Xml.XmlNode item in panels.SelectNodes("property"))
            {
                string Get(string n) => item.SelectSingleNode($"property[@name='{n}']")?.InnerText;
                if (!Guid.TryParse(Get("ID") ?? "", out var id)) continue;
                var dock = Enum.TryParse<DockingStyle>(Get("Dock") ?? "", out var d) ? d : DockingStyle.Float;
                var p = Panels[id];
                if (p == null)
                {
                    p = CreateDockPanel(dock, true);
                    p.DockManager = this;
                    p.ID = id;
                    RootPanels.Add(p);
                    Attach(p);
                }
                p.Dock = dock;
                if (Get("Name") != null) p.Name = Get("Name");
                if (Get("Text") != null) p.Text = Get("Text");
                var b = Get("XtraBounds");
                if (b != null)
                {
                    int Num(string key) { int k = b.IndexOf(key + "=", StringComparison.Ordinal); if (k < 0) return -1; k += key.Length + 1; int e = b.IndexOf('@', k); return int.TryParse(e < 0 ? b.Substring(k) : b.Substring(k, e - k), out var v) ? v : -1; }
                    int x = Num("X"), y = Num("Y"), w = Num("Width"), h = Num("Height");
                    if (w > 0 && h > 0) { p.Size = new Size(w, h); p.OriginalSize = p.Size; }
                    if (x >= 0 && y >= 0 && dock == DockingStyle.Float) p.Location = new Point(x, y);
                }
                if (Enum.TryParse<DockVisibility>(Get("Visibility") ?? "", out var vis)) p.Visibility = vis;
            }
        }
        protected virtual DockPanel CreateDockPanel(DockingStyle dock, bool createControlContainer) => new DockPanel(createControlContainer, dock, this);
        internal DockPanel CreatePanel(DockingStyle dock, bool cc) => CreateDockPanel(dock, cc);
        public DockPanel AddPanel(DockingStyle dock)
        {
            var p = CreateDockPanel(dock, true);
            p.DockManager = this;
            if (p.Width < 50 && (dock == DockingStyle.Left || dock == DockingStyle.Right)) p.Width = 200;
            if (p.Height < 50 && (dock == DockingStyle.Top || dock == DockingStyle.Bottom)) p.Height = 200;
            RootPanels.Add(p);
            Attach(p);
            return p;
        }
        public DockPanel AddPanel(Point floatLocation) { var p = AddPanel(DockingStyle.Float); p.Location = floatLocation; return p; }
        public DockPanel AddPanel(DockingStyle dock, DockPanel panel) { return AddPanel(dock); }
        public void RemovePanel(DockPanel panel)
        {
            RootPanels.Remove(panel);
            panel.Parent?.Controls.Remove(panel);
            panel.Dispose();
        }
        public void Clear() { foreach (var p in RootPanels.ToArray()) RemovePanel(p); }
        void Attach(DockPanel p)
        {
            if (form == null) return;
            form.Controls.Add(p);
            // docked inside the bar dock controls (the top z-index controls) and outside everything else
            int min = int.MaxValue;
            foreach (Control c in form.Controls) if (c is BarDockControl || TopZIndexControls.Contains(c.GetType().FullName)) min = Math.Min(min, form.Controls.GetChildIndex(c));
            if (min != int.MaxValue) form.Controls.SetChildIndex(p, min);
        }
        internal void RaiseClosing(DockPanelCancelEventArgs e) => ClosingPanel?.Invoke(this, e);
        internal void RaiseClosed(DockPanel p) => ClosedPanel?.Invoke(this, new DockPanelEventArgs(p));
    }
    internal static class DockPanelCollectionExt { public static DockPanel[] ToArray(this DockPanelCollection c) { var l = new List<DockPanel>(); foreach (var p in c) l.Add(p); return l.ToArray(); } }

    public class DockPanelEventArgs : EventArgs { public DockPanelEventArgs(DockPanel panel) { Panel = panel; } public DockPanel Panel { get; } }
    public delegate void DockPanelEventHandler(object sender, DockPanelEventArgs e);
    public class DockPanelCancelEventArgs : DockPanelEventArgs { public DockPanelCancelEventArgs(DockPanel panel) : base(panel) { } public bool Cancel { get; set; } }
    public delegate void DockPanelCancelEventHandler(object sender, DockPanelCancelEventArgs e);
    public class StartSizingEventArgs : DockPanelCancelEventArgs { public StartSizingEventArgs(DockPanel panel) : base(panel) { } }
    public delegate void StartSizingEventHandler(object sender, StartSizingEventArgs e);
    public class EndSizingEventArgs : DockPanelEventArgs { public EndSizingEventArgs(DockPanel panel) : base(panel) { } }
    public delegate void EndSizingEventHandler(object sender, EndSizingEventArgs e);
}

namespace DevExpress.XtraBars.Docking.Helpers
{
    /// <summary>The layout of a dock panel: caption and tab strip sizes.</summary>
    public class DockLayout
    {
        public DockLayout(DockingStyle dock, DockPanel panel) { Dock = dock; Panel = panel; }
        public DockLayout(DockingStyle dock, Size size, DockPanel panel) : this(dock, panel) { Size = size; }
        public DockingStyle Dock { get; }
        public DockPanel Panel { get; }
        public Size Size { get; set; }
        protected virtual int TabPanelHeight => 22;
        protected virtual bool HasCaption => true;
        internal bool HasCaptionInternal => HasCaption;
        public void UpdateLayoutOnResize() { Panel?.UpdateCaption(); Panel?.PerformLayout(); }
        public bool IsTab => Panel?.ParentPanel != null && Panel.ParentPanel.Tabbed;
        public bool IsVisible => Panel != null && Panel.Visible && (Panel.Parent == null || Panel.Parent.Visible);
        public DockLayout ActiveChild => Panel?.Controls.OfType<DockPanel>().FirstOrDefault(p => p.Visible)?.LayoutInfo;
    }
}
