/*
 * Hosts console panels inside DevExpress dock panels that make up the toolbar area. ToolbarLayout
 * can hide a panel's tab strip and caption. ToolbarPanel installs that layout, swaps its hosted
 * control, registers the control with the main window, saves its settings to XML and passes clicks
 * to the main window to activate the panel. MyDockManager builds a ToolbarPanel for every panel it
 * creates and blocks sizing and docking while toolbars are locked. The rename classes send the
 * rename UI's text to DisplayName, and SkinNameEditor lists skin names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking.Helpers;
using System.Drawing;
using Console.Shared;
using System.Xml;
using System.Reflection;
using DevExpress.XtraEditors;
using DevExpress.Skins;

namespace Console
{
    public class ToolbarLayout : DockLayout
    {
        private bool _ShowTabs = true;
        public ToolbarLayout(DockingStyle dock, DockPanel panel)
            : base(dock, panel)
        {
        }
        public ToolbarLayout(DockingStyle dock, Size size, DockPanel panel)
            : base(dock, size, panel)
        {
        }
        /// <summary>
        /// Returning 0 while tabs are hidden removes the tab strip's height from the base layout's
        /// size calculations.
        /// </summary>
        protected override int TabPanelHeight
        {
            get
            {
                if (!_ShowTabs) return 0;
                return base.TabPanelHeight;
            }
        }
        public bool ShowTabs         
        {
            get
            {
                return _ShowTabs;
            }
            set
            {
                _ShowTabs = value;
                // The layout is recomputed at once so a change in tab strip height shows without
                // waiting for a resize.
                UpdateLayoutOnResize();
            }
        }
        private bool _HasCaption = true;
        /// <summary>
        /// Only stores the flag, unlike ShowTabs, which also recomputes the layout; ShowBorders is
        /// the caller that keeps it in step.
        /// </summary>
        public void SetHasCaption(bool value)
        {
            _HasCaption = value;
        }
        protected override bool HasCaption
        {
            get
            {
                return _HasCaption;
            }
        }
    }
    class ToolbarPanel : DockPanelEx, IConsolePanelHost
    {
        private Control _Panel = null;
        private bool _ShowBorders = false;

        public string Module = "";
        public string OriginalID = "";

        public ToolbarPanel()
        {
            Constructor();
        }

        public ToolbarPanel(bool createControlContainer, DockingStyle dock, DockManager dockManager):base(createControlContainer, dock, dockManager)
        {
            Constructor();
        }

        /// <summary>
        /// Both constructors share this setup. The base constructor may already have created a
        /// layout, so a ToolbarLayout replaces it only when it is some other type.
        /// </summary>
        public void Constructor()
        {
            if (!(DockLayout is ToolbarLayout))
                DockLayout = new ToolbarLayout(Dock, this);

            // No control is hosted yet, so the setter resolves to false whatever is passed, which
            // hides the caption and the close and maximize buttons.
            ShowBorders = false;

            Options.ShowMaximizeButton = false;
            Options.ShowAutoHideButton = false;

            this.MouseDown += new MouseEventHandler(ToolbarPanel_MouseDown);

            OriginalDisplayName = "";
        }

        private void ToolbarPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                Program.mainWnd.PanelActivated(this.Panel, (Panel as UserControl).GetConsoleBrowsableObjectAtPoint(PointToScreen(e.Location)));
        }

        public Control Panel
        {
            get { return _Panel; }
        }

        public string OriginalDisplayName { get; set; }

        private string _DisplayName = "";
        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                // The untranslated name is stored and written to XML, while Text shows the
                // translated form; a hosted LayoutForm gets the same untranslated name.
                _DisplayName = value;
                Text = Translate.TranslateString(_DisplayName);
                LayoutForm lf = _Panel as LayoutForm;
                if (lf != null)
                {
                    lf.DisplayName = _DisplayName;
                }
            }
        }

        public void UpdatePanel(Control uc, XmlNode n)
        {
            // The old control is first unregistered from the main window and detached, so the main
            // window never holds two panels for this host.
            if (Panel != null)
            {
                Program.mainWnd.RemoveConsolePanel(Panel as IConsolePanel);

                ControlContainer.Controls.Remove(Panel);
                _Panel = null;
            }

            IConsolePanel icp = uc as IConsolePanel;

            if (uc != null)
            {
                if (icp != null)
                    icp.ReadOnly = Program.mainWnd.ReadOnly;

                if (ControlContainer != null)
                    uc.Bounds = new Rectangle(new Point(0, 0), ControlContainer.ClientSize);

                // Sized to the container's client area and anchored on all four sides, so it
                // follows later resizes of the dock panel.
                uc.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                this.Controls.Add(uc);

                _Panel = uc as Control;
            }

            // Only IConsolePanel controls are registered. A null uc leaves the host empty after
            // the old control is removed.
            if (icp != null)
                Program.mainWnd.AddConsolePanel(icp);
        }

        public void SubObjectsSelected(IEnumerable<object> SubObjects)
        {
            Program.mainWnd.SubObjectsSelected(SubObjects);
        }

        public void WriteToXml(XmlNode node)
        {
            Control c = this.GetPanelUserControl();

            // A panel with no hosted user control writes nothing, not even the module attribute.
            if (c == null)
                return;

            if (!string.IsNullOrEmpty(Module))
                node.WriteAttribute("module", Module);

            LayoutForm lf = c as LayoutForm;

            node.WriteChildElement("DisplayName", DisplayName);

            // The dock ID is captured on the first save and reused after that, so the saved ID
            // stays the same across saves.
            if (string.IsNullOrEmpty(OriginalID))
                OriginalID = ID.ToString();

            node.WriteChildElement("ID", OriginalID);

            // The assembly-qualified type is saved only for controls that are not LayoutForms, so
            // those controls can be recreated from their type.
            if (lf == null)
                node.WriteChildElement("Type", c.GetType().AssemblyQualifiedName);

            if (this.GetTabLayout() is ToolbarLayout tl)
            {
                // ShowTabs is written only when it is false, because true is the layout's default.
                if (!tl.ShowTabs)
                    node.WriteChildElement("ShowTabs", false);
            }

            // The LayoutForm's name is blanked while ReadWrite fills Properties, then restored
            // afterwards; the name is already saved as the DisplayName element.
            string SaveDisplayName = "";
            if (lf != null)
            {
                SaveDisplayName = lf.DisplayName;
                lf.DisplayName = "";
            }

            IXmlNodeSerialize inl = c as IXmlNodeSerialize;
            if (inl != null)
            {
                XmlElement Properties = node.OwnerDocument.CreateElement("Properties");
                inl.ReadWrite(false, Properties);
                // An empty Properties element is not appended.
                if (Properties.ChildNodes.Count > 0)
                {
                    node.AppendChild(Properties);
                }
            }

            if (lf != null)
            {
                lf.DisplayName = SaveDisplayName;
            }
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_PARENTNOTIFY = 0x0210;
            const int WM_PAINT = 0x000F;

            Int32 wParam = m.WParam.ToInt32();
            if (WM_PARENTNOTIFY == m.Msg)
            {
                // WM_PARENTNOTIFY reports a mouse press on a child window, with the event in
                // wParam. A right-button press always activates the panel. A left-button press
                // activates it only in design mode. For example, a left press outside design mode
                // makes the middle test false.
                if ((wParam == WndMessage.WM_LBUTTONDOWN || wParam == WndMessage.WM_RBUTTONDOWN) && (WndMessage.WM_LBUTTONDOWN != wParam || AppInfo.DesignMode) && Panel != null)
                {
                    object o = null;

                    // LParam carries the click position packed as x and y in client coordinates.
                    Point p = new Point(m.LParam.ToInt32());

                    o = Panel.GetConsoleBrowsableObjectAtPoint(PointToScreen(p));

                    Program.mainWnd.PanelActivated(Panel, o);
                }
            }
            else if (WM_PAINT == m.Msg)
            {
                // On every paint, this panel's border flag is pushed to the main window's toolbar
                // container.
                Program.mainWnd._cpsToolbars.ShowBorders = _ShowBorders;
            }

            base.WndProc(ref m);
        }

        public bool ShowBorders
        {
            get
            {
                return _ShowBorders;
            }
            set
            {
                // Borders are forced off for a tabbed panel or one with no hosted control. For
                // example, Tabbed true with value true stores false. The caption and the close and
                // maximize buttons then follow the stored flag.
                _ShowBorders = Tabbed || Panel == null ? false : value;

                if (GetDockLayout() is ToolbarLayout tb)
                    tb.SetHasCaption(_ShowBorders);

                Options.ShowCloseButton = _ShowBorders;
                Options.ShowMaximizeButton = _ShowBorders;
            }
        }
    }

    public class MyDockManager : DockManager
    {
        public MyDockManager()
        {
            this.EndSizing += new EndSizingEventHandler(MyDockManager_EndSizing);
            this.StartDocking += new DockPanelCancelEventHandler(MyDockManager_StartDocking);
            this.StartSizing += new StartSizingEventHandler(MyDockManager_StartSizing);
        }

        void MyDockManager_StartSizing(object sender, StartSizingEventArgs e)
        {
            // While toolbars are locked, cancelling here stops any resize from starting.
            if (Program.mainWnd.LockToolbars)
                e.Cancel = true;
        }

        void MyDockManager_StartDocking(object sender, DockPanelCancelEventArgs e)
        {
            // While toolbars are locked, cancelling here stops the panel from being dragged to a
            // new dock position.
            if (Program.mainWnd.LockToolbars)
                e.Cancel = true;
        }

        protected override DockPanel CreateDockPanel(DockingStyle dock, bool createControlContainer)
        {
            ToolbarPanel tp = new ToolbarPanel(createControlContainer, dock, this);
            // The new panel hosts no control yet, so this still resolves to false until
            // ShowBorders is set again after a control is added.
            tp.ShowBorders = Program.mainWnd.ShowToolbarBorders;
            return tp;
        }

        void MyDockManager_EndSizing(object sender, EndSizingEventArgs e)
        {
            // The layout scrollbars are refreshed after a resize, when the panel sizes have
            // settled.
            Program.mainWnd.UpdateLayoutScrollbars();
        }
    }

    class ToolbarRename : DockPanelRename
    {
        override protected string Text
        {
            get
            {
                // Renaming goes through DisplayName, so translation of Text and syncing to a
                // LayoutForm happen as part of the rename.
                return (Object as ToolbarPanel).DisplayName;
            }
            set
            {
                (Object as ToolbarPanel).DisplayName = value;
            }
        }
    }

    class LayoutFormRename : MdiTabPageRename
    {
        override protected string Text
        {
            get
            {
                LayoutForm form = Object.MdiChild as LayoutForm;
                return form.DisplayName;
            }
            set
            {
                LayoutForm form = Object.MdiChild as LayoutForm;
                form.DisplayName = value;
                // The tab caption is copied from the form's Text after the name change.
                base.Text = form.Text;
            }
        }

        protected override bool Validate(string NewName)
        {
            // The name is checked against the characters that are invalid in file names, because
            // it is turned into a layout file path below.
            if (NewName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                XtraMessageBox.Show(string.Format(Resources.LayoutNameInvalid, NewName), Program.mainWnd.Text);
                return false;
            }

            string FilePath = LayoutForm.NameToFilePath(true, NewName);
            // A name whose path resolves outside the layout storage is rejected with its own
            // message.
            if (LayoutForm.IsExternalFilePath(FilePath))
            {
                XtraMessageBox.Show(string.Format(Resources.LayoutNameExternal, NewName), Program.mainWnd.Text);
                return false;
            }
            return true;
        }
    }

    class SkinNameEditor : DropDownEditor
    {
        public override IEnumerable<string> GetList()
        {
            List<string> List = new List<string>();
            foreach (SkinContainer Item in SkinManager.Default.Skins)
            {
                List.Add(Item.SkinName);
            }
            // Names are sorted with the default string comparer, whatever order SkinManager
            // returns.
            List.Sort();
            return List;
        }
    }
}
