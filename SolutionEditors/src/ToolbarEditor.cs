/*
 * Edits one Toolbar object. Setting Item loads the toolbar's panel once and hosts it in a child
 * ToolbarPanel form inside a scrollable area. A PropertyManager is placed in the split container's
 * second pane. The hosted form handles window messages: it blocks moving, sends left clicks to
 * property activation and opens the Edit popup on right clicks. Each finished resize is pushed as
 * an undo item onto the property manager's undo manager, whose parent is the toolbar collection's
 * undo manager. AddPropertyManager must have run before FindItem, SubObjectsSelected or
 * ShowAllProperties are used, because those call pm without a null check.
 */
namespace SolutionEditors
{
    using DevExpress.LookAndFeel;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using Microsoft.VisualBasic;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Console.Shared;
    using SolutionData;
    using System.Collections;
    using DevExpress.XtraGrid.Views.Grid;
    using PropertyManager = Console.Shared.PropertyManager;

    /// <summary>
    /// Toolbar editor
    /// </summary>
    public partial class ToolbarEditor : XtraUserControl, ISolutionEditor, IPropertiesRoot, IConsoleApp
    {
        private Toolbar _Toolbar;

        private PropertyManager pm;
        private UndoManager _UndoManager;
        private bool _ReadOnly;

        private System.ComponentModel.IContainer components;
        private SplitContainerControl splitContainerControl1;
        private BarManager barManager1;
        private BarButtonItem btnAddPanel;
        private BarButtonItem btnUndo;
        private BarButtonItem btnRedo;
        private PopupMenu menuEdit;
        private BarButtonItem barButtonItem1;
        private BarButtonItem barButtonItem2;
        private XtraScrollableControl xtraScrollableControl1;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ToolbarEditor()
        {
            InitializeComponent();
        }

        #region Item

        /// <summary>
        /// Load / Set toolbar
        /// </summary>
        public object Item
        {
            // Replaces the edited toolbar and rewires the panel's SizeChanged handler from the old
            // panel to the new one.
            set
            {
                // Detach the event from the old object
                if (_Toolbar != null && _Toolbar.Panel != null)
                {
                    _Toolbar.Panel.SizeChanged -= Panel_SizeChanged;
                }

                // A value that is not a Toolbar becomes null here, and the EditorCreated read
                // below then throws, which the catch passes on unchanged.
                _Toolbar = value as Toolbar;

                IConsolePanel panel;

                try
                {
                    // The panel is built, hosted and subscribed only on the first load of a given
                    // toolbar, so PropertyChanged is attached once; later sets only rewire sizing,
                    // refresh data and ensure the property manager exists.
                    if (_Toolbar.EditorCreated == false)
                    {
                        _Toolbar.LoadPanel();
                        _Toolbar.Panel.Dock = DockStyle.Fill;

                        ToolbarPanel tbWindow = new ToolbarPanel(_Toolbar.Panel, this);
                        tbWindow.Text = _Toolbar.Name;

                        // Default frame size, kept only if ReadSize leaves the ref value
                        // untouched.
                        Size sizeStart = new Size(400, 100);

                        // Read size
                        _Toolbar.ReadSize(ref sizeStart);
                        tbWindow.Size = sizeStart;

                        // A Form must stop being top-level before it can be added as a child
                        // control of the scrollable area.
                        tbWindow.TopLevel = false;
                        xtraScrollableControl1.Controls.Add(tbWindow);

                        tbWindow.Show();

                        ConsolePanelBase cpb = _Toolbar.Panel as ConsolePanelBase;
                        cpb.MainFrame = this;
                        panel = cpb as IConsolePanel;

                        panel.OnUpdateData();
                        panel.OnUpdateUI();

                        _Toolbar.PropertyChanged += _Toolbar_PropertyChanged;

                        // Cleared after the initial OnUpdateData/OnUpdateUI so that populating the
                        // panel does not count as a user edit.
                        _Toolbar.IsDirty = false;

                        _Toolbar.EditorCreated = true;
                    }
                }
                catch
                {
                    throw;
                }

                // Attach a size changed event with the new item
                if (_Toolbar != null && _Toolbar.Panel != null)
                {
                    _Toolbar.Panel.SizeChanged += Panel_SizeChanged;

                    AdjustEditorSize();
                }

                panel = _Toolbar.Panel as IConsolePanel;

                if (panel != null)
                {
                    panel.OnUpdateData();
                }

                // Add the property manager
                AddPropertyManager();
            }
            get
            {
                return _Toolbar;
            }
        }

        /// <summary>
        /// When panel size changed
        /// </summary>
        private void Panel_SizeChanged(object sender, EventArgs e)
        {
            AdjustEditorSize();
        }

        /// <summary>
        /// Adjust editor size
        /// </summary>
        private void AdjustEditorSize()
        {
            // Grows the scroll area so it always extends at least 100 pixels past the panel in
            // each direction, and never shrinks it. Example with the initial 2048 width: a 1900
            // panel leaves a margin of 148, so nothing changes; a 2000 panel leaves 48, so width
            // becomes 2048+300=2348; a 2500 panel gives 2500+300=2800.
            Size sizeToolbar = _Toolbar.Panel.Size;
            Size autoScrollMinSize = xtraScrollableControl1.AutoScrollMinSize;

            if (autoScrollMinSize.Width - sizeToolbar.Width < 100)
            {
                if (sizeToolbar.Width > autoScrollMinSize.Width)
                    autoScrollMinSize.Width = sizeToolbar.Width;

                autoScrollMinSize.Width += 300;
            }

            if (autoScrollMinSize.Height - sizeToolbar.Height < 100)
            {
                if (sizeToolbar.Height > autoScrollMinSize.Height)
                    autoScrollMinSize.Height = sizeToolbar.Height;

                autoScrollMinSize.Height += 300;
            }

            // Assigning only on change avoids a layout pass on every panel resize that needs no
            // growth.
            if (xtraScrollableControl1.AutoScrollMinSize != autoScrollMinSize)
            {
                xtraScrollableControl1.AutoScrollMinSize = autoScrollMinSize;
            }
        }
        #endregion Item

        /// <summary>
        /// Set find item
        /// </summary>
        public FindItem FindItem
        {
            set
            {
                // Any FindItem other than PanelFindItem is ignored; otherwise the sub-object is
                // selected if set, else the whole toolbar, and then the named property.
                PanelFindItem pfi = value as PanelFindItem;

                if (pfi == null)
                    return;

                object o = pfi._SubObject == null ? pfi._Toolbar : pfi._SubObject;
                pm.SelectSubItem(o, true);
                pm.SelectProperty(pfi._PropertyName, true);
            }
        }

        /// <summary>
        /// When a toolbar property changed
        /// </summary>
        private void _Toolbar_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                // Relies on Panel1's first control being the scrollable area and that area's first
                // child being the hosted ToolbarPanel, so the frame caption follows the toolbar's
                // Name.
                if (splitContainerControl1.Panel1.Controls.Count > 0)
                {
                    ((splitContainerControl1.Panel1.Controls[0] as ScrollableControl).Controls[0] as ToolbarPanel).Text = _Toolbar.Name;
                }
            }
        }

        /// <summary>
        /// Add a property window
        /// </summary>
        public void AddPropertyManager()
        {
            // Runs once per editor; later calls keep the first manager and its undo chain.
            if (pm != null)
                return;

            pm = new PropertyManager(this);
            pm._ap = this;

            _UndoManager = pm.UndoManager;

            XtraForm propertyForm = new XtraForm();
            propertyForm.Text = global::Console.Shared.Resources.PropertyManager;
            propertyForm.KeyPreview = true;

            // The manager is first added to the new form, then added to Panel2; in WinForms a
            // control has one parent, so the second Add moves it and it ends up displayed in
            // Panel2.
            propertyForm.Controls.Add(pm);
            pm.Dock = DockStyle.Fill;

            splitContainerControl1.Panel2.Controls.Add(pm);

            pm.ShowProperties(null, null, null);

            // Chains this editor's undo history under the toolbar collection's undo manager.
            pm.UndoManager.Parent = _Toolbar.Collection.UndoManager;
        }

        # region IPropertiesRoot Members

        public void ShowAllProperties(PropertyManager pm)
        {
            pm.AddObject(_Toolbar.Panel, null, _Toolbar.Name, false, (IconType)(-1));
        }

        public void SubObjectsSelected(IEnumerable<object> SubObjects)
        {
            // Rebuilds the property selection from scratch with exactly the objects given by the
            // hosted panel.
            pm.ClearSelection();

            foreach (object o in SubObjects)
                pm.SelectSubItem(o, false);
        }

        public void PanelActivated(object uc, object subobject)
        {
            if (uc == null)
                return;

            // BeginInvoke posts the activation to the manager's UI thread, so it runs after the
            // current message (such as the mouse-down handled in WndProc) has finished.
            pm.BeginInvoke(new PropertyManager.OnObjectActivatedHandler(pm.OnObjectActivated),
                           new object[2] { uc, new PropertyManager.OnObjectActivatedArgs(subobject) });
        }

        /// <summary>
        /// CanAddPanel
        /// </summary>
        public bool CanAddPanel(string strPanelType, bool Precheck)
        {
            // The editor hosts only the toolbar's own panel, so adding panels is always refused.
            return false;
        }

        /// <summary>
        /// UpdatePanelBackground
        /// </summary>
        public void UpdatePanelBackground(object o)
        {
            ConsoleAppHelper.UpdatePanelBackground(o, Solution.Layouts.PanelBackground);
        }

        /// <summary>
        /// CanClosePanel
        /// </summary>
        public bool CanClosePanel()
        {
            // The single hosted panel can never be closed from this editor.
            return false;
        }

        /// <summary>
        /// PanelProperties
        /// </summary>
        public void PanelProperties(object uc, string DisplayName = null)
        {
            if (pm != null && uc != null)
                pm.BeginInvoke(new PropertyManager.OnObjectActivatedHandler(pm.OnObjectActivated),
                               new object[2] { uc, new PropertyManager.OnObjectActivatedArgs(null) });
        }

        /// <summary>
        /// Panel_ContextMenu
        /// </summary>
        public void Panel_ContextMenu(object oSender, EventArgs e)
        {
            // Refreshes the Undo/Redo enabled state before showing the Edit popup; the sender is
            // not used, so callers pass either the frame or the panel.
            IConsolePanel ichp = _Toolbar.Panel as IConsolePanel;

            if (ichp == null)
                return;

            UpdateMenuItems();

            PopupHelper.ShowPanelPopupMenu(ichp, menuEdit, true);
        }

        /// <summary>
        /// IsLayoutFloating
        /// </summary>
        public bool IsLayoutFloating(global::Console.LayoutForm lf)
        {
            return false;
        }

        public void DuplicatePanel(global::Console.LayoutForm lf, object p, Rectangle Bounds, String DisplayName)
        {
        }

        public void FillDuplicateMenu(BarSubItem menuDuplicate, ItemClickEventHandler Handler, global::Console.LayoutForm Layout)
        {
        }

        public bool HandleHotKey(ref Message msg, Keys keyData)
        {
            return false;
        }

        public void LayoutClosed(global::Console.LayoutForm lf, bool Dirty = true)
        {
        }

        public DialogResult Toolbar_ExportBeforeImport()
        {
            return DialogResult.None;
        }

        public void _MsgNotify(string sMessage, MsgLog.eMsgType eType = MsgLog.eMsgType.Information)
        {
            // The message type is ignored; every notification shows as a plain OK box with no
            // icon.
            Solution.MsgBox(sMessage, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        #endregion

        #region IConsoleApp Members

        public void OnPanelAdded(object ucPanelAdded)
        {
        }

        public void OnPanelRemoved(object ucPanelRemoved)
        {
        }

        public bool ReadOnly
        {
            get
            {
                return _ReadOnly;
            }
            set
            {
                // Stored only; nothing else in this class reads it.
                _ReadOnly = value;
            }
        }

        public string MessageBoxTitle
        {
            get
            {
                // The control's Name, which InitializeComponent sets to "ToolbarEditor".
                return this.Name;
            }
        }

        /// <summary>
        /// UndoManager
        /// </summary>
        public UndoManager UndoManager
        {
            // Null until AddPropertyManager has run, which is why the undo/redo handlers and
            // UpdateMenuItems check it.
            get
            {
                return _UndoManager;
            }
        }

        #endregion

        private void btnUndo_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_UndoManager != null)
                _UndoManager.UndoRedo(true, null);
        }

        private void btnRedo_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_UndoManager != null)
                _UndoManager.UndoRedo(false, null);
        }

        /// <summary>
        /// UpdateMenuItems
        /// </summary>
        private void UpdateMenuItems()
        {
            // With no undo manager both items are disabled rather than left in their previous
            // state.
            btnUndo.Enabled = _UndoManager != null ? _UndoManager.CanUndoRedo(true, null) : false;
            btnRedo.Enabled = _UndoManager != null ? _UndoManager.CanUndoRedo(false, null) : false;
        }

        private void menuEdit_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UpdateMenuItems();
        }

        # region IConsoleApp

        public bool IsPanelToHide(string strPanelType)
        {
            return false;
        }

        public bool IsPropertyToHide(string strType, string strPropName, object[] objects)
        {
            // Only the property name decides; the type and the selected objects are not consulted.
            return PropertiesHide.IsToolbarPanelProperty(strPropName);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns barManager1 and menuEdit, so both are disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the two-pane layout: Panel1 scrolls the hosted frame starting from a 2048x2048
        /// minimum that AdjustEditorSize later grows, and Panel2 is the fixed, collapsible pane
        /// with a 300-pixel minimum for the property manager. Only btnUndo (Ctrl+Z) and btnRedo
        /// (Ctrl+Y) have click handlers and are linked into menuEdit.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.btnAddPanel = new DevExpress.XtraBars.BarButtonItem();
            this.btnUndo = new DevExpress.XtraBars.BarButtonItem();
            this.btnRedo = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.menuEdit = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel2;
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.AutoScroll = true;
            this.splitContainerControl1.Panel1.Controls.Add(this.xtraScrollableControl1);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.MinSize = 300;
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(150, 150);
            this.splitContainerControl1.SplitterPosition = 0;
            this.splitContainerControl1.TabIndex = 0;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // xtraScrollableControl1
            // 
            this.xtraScrollableControl1.AutoScrollMinSize = new System.Drawing.Size(2048, 2048);
            this.xtraScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraScrollableControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraScrollableControl1.Name = "xtraScrollableControl1";
            this.xtraScrollableControl1.Size = new System.Drawing.Size(0, 0);
            this.xtraScrollableControl1.TabIndex = 0;
            // 
            // barManager1
            // 
            this.barManager1.DockingEnabled = false;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnAddPanel,
            this.btnUndo,
            this.btnRedo,
            this.barButtonItem1,
            this.barButtonItem2});
            this.barManager1.MaxItemId = 5;
            // 
            // btnAddPanel
            // 
            this.btnAddPanel.Caption = "Add New Panel...";
            this.btnAddPanel.Id = 0;
            this.btnAddPanel.Name = "btnAddPanel";
            // 
            // btnUndo
            // 
            this.btnUndo.Caption = "Undo";
            this.btnUndo.Id = 1;
            this.btnUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z));
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUndo_ItemClick);
            // 
            // btnRedo
            // 
            this.btnRedo.Caption = "Redo";
            this.btnRedo.Id = 2;
            this.btnRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y));
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRedo_ItemClick);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Undo";
            this.barButtonItem1.Id = 3;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "Redo";
            this.barButtonItem2.Id = 4;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // menuEdit
            // 
            this.menuEdit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRedo)});
            this.menuEdit.Manager = this.barManager1;
            this.menuEdit.MenuCaption = "Edit";
            this.menuEdit.Name = "menuEdit";
            this.menuEdit.BeforePopup += new System.ComponentModel.CancelEventHandler(this.menuEdit_BeforePopup);
            // 
            // ToolbarEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "ToolbarEditor";
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuEdit)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// ToolbarPanel
        /// </summary>
        private partial class ToolbarPanel : XtraForm, IConsolePanelHost
        {
            /// <summary>
            /// Hosts one console panel as a sizable tool window without control box. It records the
            /// size at the start of each resize so the change can be undone.
            /// </summary>
            private Control _panel;
            private IConsoleApp _main;
            private Size _sizeStart;

            /// <summary>
            /// Default constructor
            /// </summary>
            public ToolbarPanel(Control panel, IConsoleApp main)
            {
                _panel = panel;
                _main = main;

                ConsolePanelBase cpb = panel as ConsolePanelBase;

                if (cpb != null)
                    cpb.MainFrame = main;

                CloseBox = false;
                ControlBox = false;
                LookAndFeel.SetSkinStyle(Defaults.SkinAP);
                FormBorderStyle = FormBorderStyle.SizableToolWindow;
                Controls.Add(panel);

                // _sizeStart is seeded with the current size here and refreshed on each
                // ResizeBegin, so the undo item always holds the size from before the drag.
                this.ResizeBegin += ToolbarPanel_ResizeBegin;
                this.ResizeEnd += ToolbarPanel_ResizeEnd;
                _sizeStart = this.Size;
                this.LocationChanged += ToolbarPanel_LocationChanged;
            }

            private void ToolbarPanel_LocationChanged(object sender, EventArgs e)
            {
                // Pins the frame to the scrolled origin of its parent; when the event fires again
                // from this assignment the value is unchanged, so it settles.
                XtraScrollableControl xtraScrollableControl1 = this.Parent as XtraScrollableControl;

                Location = xtraScrollableControl1.DisplayRectangle.Location;
            }

            private void ToolbarPanel_ResizeBegin(object sender, EventArgs e)
            {
                _sizeStart = this.Size;
            }

            private void ToolbarPanel_ResizeEnd(object sender, EventArgs e)
            {
                // The undo item is built after the resize, so it captures the finished size as the
                // redo value and _sizeStart as the undo value.
                _main?.UndoManager?.Add(new UndoToolbarResize(this, _sizeStart));

                IConsolePanel iConsolePanel = _panel as IConsolePanel;

                if (iConsolePanel != null)
                    iConsolePanel.IsDirty = true;
            }

            #region IConsolePanelHost Members

            /// <summary>
            /// UpdatePanel: the frame shows the given panel in place of the one it held
            /// </summary>
            public void UpdatePanel(Control uc, System.Xml.XmlNode n)
            {
                // Swaps the hosted control; a null control leaves the frame empty, and the XML
                // node argument is not used.
                if (_panel != null)
                    Controls.Remove(_panel);
                _panel = uc;
                if (uc == null)
                    return;
                ConsolePanelBase cpb = uc as ConsolePanelBase;
                if (cpb != null)
                    cpb.MainFrame = _main;
                Controls.Add(uc);
            }

            /// <summary>
            /// SubObjectsSelected
            /// </summary>
            public void SubObjectsSelected(IEnumerable<object> SubObjects)
            {
                // Selects a subobject in the editor
                _main.SubObjectsSelected(SubObjects);
            }

            #endregion IConsolePanelHost Members

            /// <summary>
            /// WndProc
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                Point p;
                ConsolePanelBase cpb = _panel as ConsolePanelBase;
                ToolbarEditor tbe = _main as ToolbarEditor;

                switch (m.Msg)
                {
                    // Prevent moving the window
                    case WndMessage.WM_SYSCOMMAND:
                        {
                            // The low four bits of a system command code are masked off before
                            // comparing, and returning early keeps the default handler from ever
                            // seeing the command.
                            if ((m.WParam.ToInt32() & 0xFFF0) == 0xF010)
                                return;
                        }
                        break;
                    case WndMessage.WM_PARENTNOTIFY:
                        switch (m.WParam.ToInt32())
                        {
                            case WndMessage.WM_LBUTTONDOWN:

                                object oSub = null;

                                // LParam holds the click position in client coordinates, which is
                                // converted to screen coordinates for the hit test that finds the
                                // clicked sub-object.
                                p = new Point(m.LParam.ToInt32());
                                oSub = PanelItemHelper.GetConsoleBrowsableObjectAtPoint(_panel, PointToScreen(p));

                                _main.PanelActivated(_panel, oSub);

                                break;
                            case WndMessage.WM_RBUTTONDOWN:

                                // The right-click menu inside the panel opens only while the panel
                                // is selected.
                                if (cpb != null && cpb.Selected)
                                {
                                    tbe.Panel_ContextMenu(this, new EventArgs());
                                }

                                break;
                        }
                        break;
                    case WndMessage.WM_NCRBUTTONDOWN:
                        // A right click on the frame's caption or border opens the Edit menu
                        // regardless of selection.
                        if (tbe != null)
                        {
                            tbe.Panel_ContextMenu(_panel, new EventArgs());
                        }
                        break;
                }

                // Every message except the blocked system command still reaches the default
                // handler.
                base.WndProc(ref m);
            }


            /// <summary>
            /// UndoToolbarResize
            /// </summary>
            public class UndoToolbarResize: IUndoItem
            {
                /// <summary>
                /// Holds the frame and its sizes from before and after one user resize.
                /// </summary>
                ToolbarPanel _toolbarPanel;
                Size _sizeOld;
                Size _sizeNew;

                public UndoToolbarResize(ToolbarPanel toolbarPanel, Size sizeOld)
                {
                    this._toolbarPanel = toolbarPanel;
                    this._sizeNew = toolbarPanel.Size;
                    this._sizeOld = sizeOld;
                }

                /// <summary>
                /// UndoRedo
                /// </summary>
                bool IUndoItem.UndoRedo(bool Undo)
                {
                    // Because the panel is docked to fill the frame, setting the frame size also
                    // resizes the panel, which fires Panel_SizeChanged and can grow the scroll
                    // area again.
                    _toolbarPanel.Size = Undo ? _sizeOld : _sizeNew;

                    return true;
                }
            }
        }
    }
}
