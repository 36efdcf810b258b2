using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;

namespace Console.Shared
{
    /// <summary>
    /// The base of the Console's panels: the frame (ChildForm) that hosts it, its name, group
    /// and visibility in the layout, selection in design mode, and property change notices that
    /// mark the layout dirty.
    /// </summary>
    public class ConsolePanelBase : XtraUserControl, INotifyPropertyChanged
    {
        private bool _Selected;
        private bool _ParentVisible = true;
        private string _DisplayName = "";

        public event PropertyChangedEventHandler PropertyChanged;

        public ConsolePanelBase() : this(true) { }

        /// <summary>DoubleBuffered false for panels that host native windows (charts, browser, video, camera).</summary>
        public ConsolePanelBase(bool DoubleBuffered)
        {
            this.DoubleBuffered = DoubleBuffered;
        }

        [Browsable(false)]
        public ChildForm ChildForm { get; set; }

        private IConsoleApp _MainFrame;

        /// <summary>The host: set by a host that has no layout (toolbar editor), else the layout's.</summary>
        [Browsable(false)]
        public IConsoleApp MainFrame
        {
            get { return _MainFrame ?? (ChildForm?.ParentLayout)?.MainFrame; }
            set { _MainFrame = value; }
        }

        /// <summary>The undo manager of the host (null outside a host).</summary>
        [Browsable(false)]
        public virtual UndoManager UndoManager { get { return MainFrame?.UndoManager; } }

        [Browsable(false)]
        public bool IsInScratchpad { get; set; }

        [Browsable(false)]
        public virtual string DisplayName
        {
            get { return _DisplayName; }
            set
            {
                if (_DisplayName == value) return;
                _DisplayName = value ?? "";
                if (ChildForm != null) ChildForm.Text = Translate.TranslateString(_DisplayName);
                NotifyPropertyChanged("DisplayName");
            }
        }

        /// <summary>The group the panel belongs to ($SHOWGROUP/$HIDEGROUP).</summary>
        [ConsoleBrowsable(true, false), Category("Behavior")]
        public string GroupID { get; set; } = "";

        /// <summary>Whether the frame is shown (a hidden panel is shown only when the layout shows invisible panels).</summary>
        [ConsoleBrowsable(true, false), Category("Behavior"), DisplayName("Visible")]
        public bool ParentVisible
        {
            get { return _ParentVisible; }
            set
            {
                if (_ParentVisible == value) return;
                _ParentVisible = value;
                if (ChildForm != null)
                    ChildForm.Visible = value || (ChildForm.ParentLayout?.ShowInvisiblePanels ?? false);
                NotifyPropertyChanged("ParentVisible");
            }
        }

        /// <summary>ParentVisible under the name the panels keep in their properties.</summary>
        [Browsable(false)]
        public bool VisibleEx
        {
            get { return ParentVisible; }
            set { ParentVisible = value; }
        }

        /// <summary>Selected in the layout editor (drawn with a selection frame).</summary>
        [Browsable(false)]
        public virtual bool Selected
        {
            get { return _Selected; }
            set
            {
                if (_Selected == value) return;
                _Selected = value;
                Invalidate(true);
                ChildForm?.Parent?.Invalidate(); // the layout draws the mark around the panel's frame
            }
        }

        [Browsable(false)]
        public Point PanelLocation { get { return ChildForm != null ? ChildForm.Location : Location; } }

        [Browsable(false)]
        public Size PanelSize { get { return ChildForm != null ? ChildForm.Size : Size; } }

        /// <summary>True while the panel edits something itself (then the layout keeps its menu away).</summary>
        public virtual bool PanelInEditMode()
        {
            return false;
        }

        /// <summary>Called when the layout is docked or undocked.</summary>
        public virtual void DoDockChanged() { }

        public void NotifyPropertyChanged(string PropertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(PropertyName));
        }

        /// <summary>Raises PropertyChanged and marks the layout dirty.</summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
            var lf = ChildForm?.ParentLayout;
            if (lf != null && e.PropertyName != "PanelLocation" && e.PropertyName != "PanelSize")
                lf.IsDirty = true;
        }

        /// <summary>Asks the layout (or the security stand-in) for a user permission.</summary>
        public bool HasPermission(string Name)
        {
            return ControlHelper.HasPermission(this, Name);
        }

        /// <summary>True when items inside this panel are selected (design mode).</summary>
        [Browsable(false)]
        public bool HasSelection { get { return new SelectionMgr().GetSelection(this).Count > 0; } }

        /// <summary>Channel limits may be edited from this panel's menu (not when it is read-only).</summary>
        [Browsable(false)]
        public bool AllowEditLimits { get { return !((this as IConsolePanel)?.ReadOnly ?? false); } }

        /// <summary>Opens the limits of a channel for editing: the RDB's four limit fields in the property grid, written as edited.</summary>
        public virtual bool EditChannelLimits(string ChannelName)
        {
            PropertiesForm dlg = new PropertiesForm();
            dlg.Text = ChannelName;
            dlg.SelectedObject = new ChannelLimits(ChannelName);
            dlg.ShowDialog();
            return true;
        }

        /// <summary>The limit fields of one channel in the RDB (the fields the solution's limit rows keep).</summary>
        internal class ChannelLimits
        {
            private readonly string _Channel;
            public ChannelLimits(string Channel) { _Channel = Channel; }
            private float Get(string Field) { float v = 0; RDB.RDBGetHandleRead(_Channel, Field, ref v); return v; }
            [ConsoleBrowsable(true, false), DisplayName("Low Limit")]
            public float LowLimit { get { return Get("Low Limit"); } set { RDB.RDBGetHandleWrite(_Channel, "Low Limit", value); } }
            [ConsoleBrowsable(true, false), DisplayName("Low Warning")]
            public float LowWarning { get { return Get("Low Warning"); } set { RDB.RDBGetHandleWrite(_Channel, "Low Warning", value); } }
            [ConsoleBrowsable(true, false), DisplayName("High Warning")]
            public float HighWarning { get { return Get("High Warning"); } set { RDB.RDBGetHandleWrite(_Channel, "High Warning", value); } }
            [ConsoleBrowsable(true, false), DisplayName("High Limit")]
            public float HighLimit { get { return Get("High Limit"); } set { RDB.RDBGetHandleWrite(_Channel, "High Limit", value); } }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Selected && AppInfo.DesignMode)
                DrawingHelper.DrawSelection(e.Graphics, ClientRectangle);
        }
    }

    /// <summary>Selection of the items (tiles, gauges, bars) inside panels in design mode.</summary>
    public class SelectionMgr
    {
        private static readonly HashSet<object> _Selected = new HashSet<object>();

        public static bool IsSelected(object o)
        {
            lock (_Selected) return o != null && _Selected.Contains(o);
        }

        public void Select(Control c, bool Select)
        {
            if (c == null) return;
            lock (_Selected)
            {
                if (Select) _Selected.Add(c);
                else _Selected.Remove(c);
            }
            c.Invalidate();
        }

        /// <summary>The selected items inside Parent, in the parent's order.</summary>
        public List<Control> GetSelection(Control Parent)
        {
            var list = new List<Control>();
            Collect(Parent, list);
            return list;
        }

        private static void Collect(Control p, List<Control> list)
        {
            foreach (Control c in p.Controls)
            {
                if (IsSelected(c)) list.Add(c);
                Collect(c, list);
            }
        }

        /// <summary>At run time the item under the mouse becomes the selection the popup menu acts on.</summary>
        public void HandleQueryShowPopupMenu(Control Parent, object sender, EventArgs e)
        {
            // from the clicked control up to the item that holds it: an IConsolePanelItem or a control in the panel's item table
            Control hit = (e as DevExpress.XtraBars.QueryShowPopupMenuEventArgs)?.Control;
            while (hit != null && hit != Parent && !(hit is IConsolePanelItem) && hit.Parent?.Parent != Parent) hit = hit.Parent;
            foreach (var c in GetSelection(Parent)) Select(c, false);
            if (hit != null && hit != Parent) Select(hit, true);
        }
    }

    /// <summary>A text edit with no inner padding (the value fields of compact panels).</summary>
    public class TextEditUnpadded : TextEdit
    {
        public TextEditUnpadded()
        {
            Padding = new Padding(0);
            Margin = new Padding(0);
        }
    }

    /// <summary>The bar manager of the panels (menus in run and design mode).</summary>
    public class BarManagerEx : DevExpress.XtraBars.BarManager
    {
        public BarManagerEx() { }
        public BarManagerEx(IContainer container) : base(container) { }

        /// <summary>Large menu and tool bar icons (touch screens); the bars take it on RefreshBars.</summary>
        public bool LargeIcons { get; set; }
    }
}

namespace Console
{
    using Console.Shared;

    /// <summary>
    /// The frame that hosts one panel on a layout: a child window that is moved and resized in
    /// design mode (snapping to the layout's grid), shows the panel's name, and tells the layout
    /// when the user starts and ends a move, opens its context menu or activates it.
    /// </summary>
    public class ChildForm : XtraForm, IConsolePanelHost
    {
        /// <summary>Whether panels stick to each other's edges (then the snap grid is not used with borders).</summary>
        public static readonly Lazy<bool> m_bStickyWindows = new Lazy<bool>(() => INI.ReadBOOL("AutomationPanelStickyWindows", false));

        private Control _Panel;
        private bool _Movable = true;
        private bool _CloseBox = true;
        private string _DisplayName = "";

        public ChildForm()
        {
            FormBorderStyle = FormBorderStyle.Sizable;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(200, 150);
            KeyPreview = true;
        }

        /// <summary>The panel this frame hosts.</summary>
        public Control Panel { get { return _Panel; } }

        /// <summary>The layout the frame sits on.</summary>
        public LayoutForm ParentLayout { get { return Parent as LayoutForm; } }

        /// <summary>The handles connectors are joined to (null until the first connection).</summary>
        public ConnectorDraw.CDWindowHandles ConnectorHandles { get; set; }

        /// <summary>Bounds at the start of a move/resize (layout coordinates, set by the layout).</summary>
        public Rectangle DragBoundsStart { get; set; }

        /// <summary>True while the user moves or resizes the frame (or moves it by keys).</summary>
        public bool InteractivelyMovingResizing { get; set; }

        public bool Movable
        {
            get { return _Movable; }
            set { _Movable = value; }
        }

        public bool CloseBox
        {
            get { return _CloseBox; }
            set { _CloseBox = value; ControlBox = value || HelpButton; }
        }

        public bool ReadOnly
        {
            get { return (_Panel as IConsolePanel)?.ReadOnly ?? false; }
            set { var p = _Panel as IConsolePanel; if (p != null) p.ReadOnly = value; }
        }

        public bool IsDirty
        {
            get { return (_Panel as IConsolePanel)?.IsDirty ?? false; }
            set { var p = _Panel as IConsolePanel; if (p != null) p.IsDirty = value; }
        }

        /// <summary>The name of the panel (shown as caption).</summary>
        public string DisplayName
        {
            get
            {
                var cpb = _Panel as ConsolePanelBase;
                return cpb != null ? cpb.DisplayName : _DisplayName;
            }
            set
            {
                var cpb = _Panel as ConsolePanelBase;
                if (cpb != null) cpb.DisplayName = value;
                _DisplayName = value ?? "";
                Text = Translate.TranslateString(_DisplayName);
            }
        }

        /// <summary>Raised when the context menu of the frame is asked for (right click).</summary>
        public new event EventHandler ContextMenu;

        /// <summary>Puts a panel into the frame (the frame takes the panel's size); n is its saved Properties node.</summary>
        public void UpdatePanel(Control uc, XmlNode n)
        {
            if (_Panel != null)
            {
                Controls.Remove(_Panel);
                HookMouseDown(_Panel, false);
                ParentLayout?.RemoveConsolePanel(_Panel as IConsolePanel);
            }
            _Panel = uc;
            if (uc == null) return;
            // the layout updates and messages the panels it has registered (Panel_Closing takes them off again)
            ParentLayout?.AddConsolePanel(uc as IConsolePanel);
            Size size = uc.Size;
            var cpb = uc as ConsolePanelBase;
            if (cpb != null)
            {
                cpb.ChildForm = this;
                XmlNode panelNode = n?.ParentNode;
                if (panelNode != null)
                {
                    cpb.ParentVisible = Xml.ReadChildElement(panelNode, "ParentVisible", true);
                    cpb.GroupID = Xml.ReadChildElement(panelNode, "GroupID", "");
                }
                _DisplayName = cpb.DisplayName;
            }
            uc.Dock = DockStyle.Fill;
            Controls.Add(uc);
            HookMouseDown(uc, true);
            ClientSize = size;
            Text = Translate.TranslateString(DisplayName);
            if (cpb != null && !cpb.ParentVisible)
                Visible = ParentLayout?.ShowInvisiblePanels ?? false;
        }

        void IConsolePanelHost.SubObjectsSelected(IEnumerable<object> SubObjects)
        {
            ParentLayout?.MainFrame?.SubObjectsSelected(SubObjects);
        }

        /// <summary>Sets the border the layout asks for (LayoutForm.GetChildBorder: sizable in an editable layout).</summary>
        public void UpdateFrame(bool Activate = true)
        {
            var lf = ParentLayout;
            bool design = AppInfo.DesignMode;
            var style = lf?.GetChildBorder(lf.ActiveControl == this) ?? FormBorderStyle;
            bool box = ControlBox;
            ControlBox = design && (_CloseBox || HelpButton);
            // Mono drops the frame (caption, edges) of a form in another whose style is set there: it is set out of the layout
            // (Mono's frame takes the caption's buttons as they are when the form is put in, so it is put in anew when they change,
            // and lays the panel out before its new client size)
            if (style != FormBorderStyle || box != ControlBox)
            {
                Control p = Parent;
                int i = p?.Controls.GetChildIndex(this) ?? 0;
                // the layout is laid out once the panel is back in: without it the rest may fit and scroll back, which the others alone follow
                p?.SuspendLayout();
                p?.Controls.Remove(this);
                FormBorderStyle = style;
                // Mono makes a form's window anew when it is put in; the new one, shown before the old child windows are destroyed,
                // takes those in (Control.WmShowWindow) and keeps them: the windows go while the form is out, and come anew with it
                if (p != null) DestroyHandle();
                p?.Controls.Add(this);
                p?.Controls.SetChildIndex(this, i);
                p?.ResumeLayout();
                PerformLayout();
            }
            if (Activate && design && Visible) BringToFront();
            Invalidate(true);
        }

        /// <summary>Re-applies the border after the layout's border setting changed.</summary>
        public void FixupBorder()
        {
            UpdateFrame(false);
        }

        /// <summary>Tells the hosted panel that the layout was docked or undocked.</summary>
        public void DoDockChanged()
        {
            (_Panel as ConsolePanelBase)?.DoDockChanged();
        }

        /// <summary>In design mode a press on the panel or any control on it (they cover the panel) selects the panel, a left one
        /// with Ctrl or Shift adds it to the selection or takes it out.</summary>
        private void HookMouseDown(Control c, bool Hook)
        {
            c.MouseDown -= Panel_MouseDown;
            c.ControlAdded -= Panel_ControlAdded;
            if (Hook)
            {
                c.MouseDown += Panel_MouseDown;
                c.ControlAdded += Panel_ControlAdded;
            }
            foreach (Control child in c.Controls)
                HookMouseDown(child, Hook);
        }

        private void Panel_ControlAdded(object sender, ControlEventArgs e)
        {
            HookMouseDown(e.Control, true);
        }

        private MouseEventArgs _Press;

        private void Panel_MouseDown(object sender, MouseEventArgs e)
        {
            // a control that passes its child's press on raises it again (the same event args): it is one press
            if (e == _Press) return;
            _Press = e;
            if ((e.Button == MouseButtons.Left || e.Button == MouseButtons.Right) && AppInfo.DesignMode && ParentLayout?.MainFrame != null)
            {
                // a left press makes the panel the layout's active one, with the keyboard (a press on its frame moves neither by itself);
                // the frames follow it (LayoutForm.GetChildBorder) once the press is handled, and the panel, put in anew, takes both again
                var lf = ParentLayout;
                Action activate = () => { if (!ContainsFocus) { lf.ActiveControl = this; Focus(); } };
                if (e.Button == MouseButtons.Left) activate();
                if (e.Button == MouseButtons.Left && lf.GetChildBorder(true) != FormBorderStyle) BeginInvoke((Action)lf.FixupPanelBorders + activate);
                bool add = e.Button == MouseButtons.Left && (ModifierKeys & (Keys.Control | Keys.Shift)) != 0;
                // a press on a panel of the selection keeps it (LayoutEditor.SubObjectsSelected): a caption drag moves them all, the menu acts on them all
                if (!add && (_Panel as ConsolePanelBase)?.Selected == true) return;
                var sel = add ? ParentLayout.SelectedPanels.Select(cf => cf.Panel).ToList<object>() : new List<object>();
                if (!sel.Remove(_Panel)) sel.Add(_Panel);
                ParentLayout.MainFrame.SubObjectsSelected(sel);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Panel_MouseDown(this, e);
        }

        // a new name (Rename…) goes under Mono only to the window's title, and Mono's frame paints its caption again only
        // where it is uncovered, so the caption showed parts of the old name: the frame is painted anew (on Windows it paints itself)
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (IsHandleCreated) { var m = Message.Create(Handle, 0x0085 /* WM_NCPAINT */, (IntPtr)1, IntPtr.Zero); WndProc(ref m); }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            ParentLayout?.MainFrame?.PanelActivated(_Panel, null);
        }

        protected override void OnResizeBegin(EventArgs e)
        {
            base.OnResizeBegin(e);
            if (!AppInfo.DesignMode) return;
            ParentLayout?.PanelMoveResizeBegin(this);
            InteractivelyMovingResizing = true;
        }

        protected override void OnResizeEnd(EventArgs e)
        {
            base.OnResizeEnd(e);
            if (!InteractivelyMovingResizing) return;
            InteractivelyMovingResizing = false;
            ParentLayout?.PanelMoveResizeEnd();
        }

        /// <summary>Bounds R of a move by the user put on the layout's grid; of a left or top edge drag (a size other than at the drag's
        /// start), the opposite edge stays.</summary>
        private Rectangle Snap(Rectangle R)
        {
            var lf = ParentLayout;
            if (!InteractivelyMovingResizing || lf == null || !lf.SnapToGrid || lf.SnapGridSpacing <= 1) return R;
            int g = lf.SnapGridSpacing;
            var dr = lf.DisplayRectangle;
            int x = (int)Math.Round((R.X - dr.X) / (double)g) * g + dr.X;
            int y = (int)Math.Round((R.Y - dr.Y) / (double)g) * g + dr.Y;
            return new Rectangle(x, y, R.Width == DragBoundsStart.Width ? R.Width : R.Right - x, R.Height == DragBoundsStart.Height ? R.Height : R.Bottom - y);
        }

        // Mono's frame moves and sizes the form by its bounds, and raises the move (OnMove) before its window takes them, so bounds set again
        // there were undone by the rest of the move and came back with the window's next move, after the drop: they are snapped before
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            var r = new Rectangle(x, y, width, height);
            if (x != Left || y != Top) r = Snap(r);
            base.SetBoundsCore(r.X, r.Y, r.Width, r.Height, specified);
        }

        protected override void OnMove(EventArgs e)
        {
            // a move by the user snaps to the layout's grid (Windows' frame moves the window itself)
            var r = Snap(Bounds);
            if (r != Bounds)
            {
                Bounds = r;
                return;
            }
            base.OnMove(e);
            if ((_Panel as ConsolePanelBase)?.Selected == true) Parent?.Invalidate();
        }

        // the layout draws a selected panel's mark around its frame (LayoutForm.OnPaintBackground): it follows a move or resize
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if ((_Panel as ConsolePanelBase)?.Selected == true) Parent?.Invalidate();
        }

        // Mono counts a fixed frame's edges, until the frame has a window, 1 px narrower than its frame painter draws them, so a panel's
        // size would differ between a layout shown and one only loaded: they are counted as the sizable frame's (WS_THICKFRAME), as drawn
        protected override CreateParams CreateParams { get { var cp = base.CreateParams; if (FormBorderStyle == FormBorderStyle.FixedDialog && Type.GetType("Mono.Runtime") != null) cp.Style |= 0x40000; return cp; } }

        private bool _FrameDrag;

        protected override void WndProc(ref Message m)
        {
            const int WM_NCLBUTTONDOWN = 0x00A1, HTCAPTION = 2, WM_CONTEXTMENU = 0x007B, WM_NCRBUTTONDOWN = 0x00A4, WM_NCRBUTTONUP = 0x00A5, WM_LBUTTONUP = 0x0202,
                WM_ENTERSIZEMOVE = 0x0231, WM_EXITSIZEMOVE = 0x0232;
            // a press on the caption or an edge selects the panel as one inside does (before a drag moves the selection along)
            if (m.Msg == WM_NCLBUTTONDOWN || m.Msg == WM_NCRBUTTONDOWN)
                Panel_MouseDown(this, new MouseEventArgs(m.Msg == WM_NCLBUTTONDOWN ? MouseButtons.Left : MouseButtons.Right, 1, 0, 0, 0));
            // a frame that may not be moved ignores drags of its caption
            if (!_Movable && m.Msg == WM_NCLBUTTONDOWN && m.WParam.ToInt32() == HTCAPTION) return;
            // a right click on the panel or a control on it that no menu of its own takes comes up to the frame (on release);
            // one on the caption comes as WM_NCRBUTTONUP under Mono (on Windows its default handling sends WM_CONTEXTMENU)
            if (m.Msg == WM_CONTEXTMENU || m.Msg == WM_NCRBUTTONUP) { ContextMenu?.Invoke(this, EventArgs.Empty); return; }
            // Mono's frame moves and sizes the form itself from the press on its caption or edge, which takes the mouse, to the release,
            // without the WM_ENTERSIZEMOVE and WM_EXITSIZEMOVE that begin and end a move or size on Windows (those Mono sends whenever it
            // sees the window's size or place lag the form's, in a drag or after code sized the frame, are left out); the layout is not laid out
            // meanwhile: the frame keeps the panel's place in the layout's view and sets it again at the release, so a scroll by the layout
            // (its canvas fitted to the panel) would move the panel in the layout
            if (Type.GetType("Mono.Runtime") != null && (m.Msg == WM_ENTERSIZEMOVE || m.Msg == WM_EXITSIZEMOVE)) return;
            bool dropped = _FrameDrag && m.Msg == WM_LBUTTONUP;
            base.WndProc(ref m);
            if (m.Msg == WM_NCLBUTTONDOWN && Capture) { _FrameDrag = true; Parent?.SuspendLayout(); OnResizeBegin(EventArgs.Empty); }
            if (dropped) { _FrameDrag = false; Parent?.ResumeLayout(); OnResizeEnd(EventArgs.Empty); }
        }
    }

    /// <summary>The base of the grid panels: grid look and behaviour properties kept in the layout and applied to the grid views.</summary>
    public class ConsoleGridBase : ConsolePanelBase
    {
        [ConsoleBrowsable(true, false), Category("Appearance")]
        public bool ShowGridLines { get; set; } = true;

        [ConsoleBrowsable(true, false), Category("Appearance")]
        public bool ShowColumnHeaders { get; set; } = true;

        [ConsoleBrowsable(true, false), Category("Appearance")]
        public Font GridFont { get; set; }

        [ConsoleBrowsable(true, false), Category("Behavior")]
        public bool AllowColumnResizing { get; set; } = true;

        [ConsoleBrowsable(true, false), Category("Appearance")]
        public Color EvenRowBackColor { get; set; } = Color.White;

        [ConsoleBrowsable(true, false), Category("Appearance")]
        public Color EvenRowForeColor { get; set; } = Color.Black;

        [ConsoleBrowsable(true, false), Category("Appearance")]
        public Color OddRowBackColor { get; set; } = Color.WhiteSmoke;

        [ConsoleBrowsable(true, false), Category("Appearance")]
        public Color OddRowForeColor { get; set; } = Color.Black;

        private static readonly string[] _GridProperties = { "ShowGridLines", "ShowColumnHeaders", "GridFont", "AllowColumnResizing" };

        /// <summary>Reads or writes the grid properties.</summary>
        protected void GridBasePropertyReadWrite(bool Read, XmlNode node)
        {
            Xml.ReadWritePropertyElement(Read, node, this, "ShowGridLines", true);
            Xml.ReadWritePropertyElement(Read, node, this, "ShowColumnHeaders", true);
            Xml.ReadWritePropertyElement(Read, node, this, "AllowColumnResizing", true);
            Xml.ReadWritePropertyElement<Font>(Read, node, this, "GridFont", null);
            Xml.ReadWritePropertyElement(Read, node, this, "EvenRowBackColor", Color.White);
            Xml.ReadWritePropertyElement(Read, node, this, "EvenRowForeColor", Color.Black);
            Xml.ReadWritePropertyElement(Read, node, this, "OddRowBackColor", Color.WhiteSmoke);
            Xml.ReadWritePropertyElement(Read, node, this, "OddRowForeColor", Color.Black);
        }

        /// <summary>Applies a changed grid property (all of them when e is null) to a grid view.</summary>
        protected void SetGridProperty(PropertyChangedEventArgs e, ref DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            if (view == null || (e != null && !_GridProperties.Contains(e.PropertyName))) return;
            view.OptionsView.ShowHorizontalLines = ShowGridLines ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            view.OptionsView.ShowVerticalLines = ShowGridLines ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            view.OptionsView.ShowColumnHeaders = ShowColumnHeaders;
            view.OptionsCustomization.AllowColumnResizing = AllowColumnResizing;
            if (GridFont != null) view.Appearance.Row.Font = GridFont;
        }

        /// <summary>Applies a changed grid property to a tree list.</summary>
        protected void SetTreeListProperty(PropertyChangedEventArgs e, ref DevExpress.XtraTreeList.TreeList tree)
        {
            if (tree == null || (e != null && !_GridProperties.Contains(e.PropertyName))) return;
            tree.OptionsView.ShowHorzLines = ShowGridLines;
            tree.OptionsView.ShowVertLines = ShowGridLines;
            tree.OptionsView.ShowColumns = ShowColumnHeaders;
            tree.OptionsCustomization.AllowColumnResizing = AllowColumnResizing;
            if (GridFont != null) tree.Appearance.Row.Font = GridFont;
        }
    }
}
