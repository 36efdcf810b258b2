/*
 * Hosts a layout: a borderless form whose child ChildForm windows each wrap one console panel
 * control, and which reads and writes those panels as XML layout files. Every panel enters through
 * AddPanel(type, node), which LoadFromXml, the new-panel menu and PastePanels all call; each
 * ChildForm is kept both in Panels and in Controls, while ConsolePanels holds the panel interfaces
 * that receive data, UI, message, circuit, read-only and dirty broadcasts under a lock on that
 * list. In design mode the form adds rubber-band selection, arrow-key nudging, a snap grid,
 * align/size/spacing commands, clipboard cut/copy/paste and undo items that are grouped with
 * MainFrame.UndoManager BatchBegin/BatchEnd. Closing and saving go through Save, which serializes
 * via ReadWrite and, outside design mode, writes PNG previews next to the layout file. Editing
 * rights are decided in HasPermissionEx, which most menu and close handlers consult first.
 */
using DevExpress.Data;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Console
{
    /// <summary>
    /// A top-level or MDI layout window that serves as the property source, circuit target,
    /// permission provider and console panel for the whole set of child panels it contains.
    /// </summary>
    public class LayoutForm : DevExpress.XtraEditors.XtraForm, Console.Shared.IXmlNodeSerialize, Console.Shared.ICircuitSelect, Console.Shared.IPermissionProvider, Console.Shared.IConsolePanel
    {
        /// <summary>
        /// Outcome of FileAlreadyExists: Success means a target path was resolved and may be
        /// written, Fail means the path lies in the external folder and must not be written, Exists
        /// means a first save under a derived name would overwrite a file already on disk.
        /// </summary>
        public enum FileAlreadyExistsResult
        {
            Success,
            Fail,
            Exists
        }

        /// <summary>
        /// Undo item for one panel's move or resize. Both rectangles are stored relative to the
        /// scroll origin by subtracting DisplayRectangle, so undo and redo put the panel at the
        /// same logical spot even if the layout was scrolled in between. Example: scrolled 50 px
        /// right gives DisplayRectangle.X = -50, so Bounds.X 30 is stored as 80; after scrolling
        /// back to 0 the panel is restored at X 80.
        /// </summary>
        public class UndoPanelMoveResize : Console.Shared.IUndoItem
        {
            ChildForm _cfPanel;
            Rectangle _rcOld;
            Rectangle _rcNew;

            /// <summary>
            /// rcOld must be the panel's bounds in current client coordinates taken before the
            /// change; the new bounds are read from the panel as it is now, so construct this only
            /// after the move or resize has been applied.
            /// </summary>
            public UndoPanelMoveResize(ChildForm cfPanel, Rectangle rcOld)
            {
                _cfPanel = cfPanel;
                _rcNew = _cfPanel.Bounds;
                _rcNew.Offset(-_cfPanel.ParentLayout.DisplayRectangle.X, -_cfPanel.ParentLayout.DisplayRectangle.Y);
                _rcOld = rcOld;
                _rcOld.Offset(-_cfPanel.ParentLayout.DisplayRectangle.X, -_cfPanel.ParentLayout.DisplayRectangle.Y);
            }

            /// <summary>
            /// Adds the current scroll offset back to the stored logical rectangle and applies it;
            /// Undo picks the old bounds, redo the new ones. The result is always true.
            /// </summary>
            bool Shared.IUndoItem.UndoRedo(bool Undo)
            {
                Rectangle rcOldWithScrolling = _rcOld;
                rcOldWithScrolling.Offset(_cfPanel.ParentLayout.DisplayRectangle.X, _cfPanel.ParentLayout.DisplayRectangle.Y);
                Rectangle rcNewWithScrolling = _rcNew;
                rcNewWithScrolling.Offset(_cfPanel.ParentLayout.DisplayRectangle.X, _cfPanel.ParentLayout.DisplayRectangle.Y);
                _cfPanel.Bounds = Undo ? rcOldWithScrolling : rcNewWithScrolling;
                return true;
            }
        }

        /// <summary>
        /// Undo item for a bring-to-front or send-to-back done by MovePanel; the two indexes are
        /// Controls child indexes, where 0 is the front-most control.
        /// </summary>
        public class UndoPanelMoveFrontBack : Console.Shared.IUndoItem
        {
            ChildForm _cfPanel;
            int _idxNew;
            int _idxOld;

            public UndoPanelMoveFrontBack(ChildForm cfPanel, int idxNew, int idxOld)
            {
                _cfPanel = cfPanel;
                _idxNew = idxNew;
                _idxOld = idxOld;
            }

            /// <summary>
            /// Panels order and Controls order are both restored here because Panels is also used
            /// for saving and z-order restoration. On undo the panel is re-inserted into Panels at
            /// Count minus its old Controls index, clamped into the list's valid range; for
            /// example, with 3 remaining entries and an old index of 1 it goes to position 2. Redo
            /// mirrors MovePanel: a new index of 0 (front) appends to Panels, anything else inserts
            /// at position 0.
            /// </summary>
            bool Shared.IUndoItem.UndoRedo(bool Undo)
            {
                if (Undo)
                {
                    _cfPanel.ParentLayout.Panels.Remove(_cfPanel);
                    int idx = _cfPanel.ParentLayout.Panels.Count - _idxOld;
                    if (_idxOld < 0)
                        _idxOld = 0;
                    if (idx > _cfPanel.ParentLayout.Panels.Count)
                        idx = _cfPanel.ParentLayout.Panels.Count;
                    else if (idx < 0)
                        idx = 0;
                    _cfPanel.ParentLayout.Panels.Insert(idx, _cfPanel);
                    _cfPanel.ParentLayout.Controls.SetChildIndex(_cfPanel, _idxOld);
                }
                else
                {
                    _cfPanel.ParentLayout.Panels.Remove(_cfPanel);

                    if (_idxNew == 0)
                        _cfPanel.ParentLayout.Panels.Add(_cfPanel);
                    else
                        _cfPanel.ParentLayout.Panels.Insert(0, _cfPanel);

                    _cfPanel.ParentLayout.Controls.SetChildIndex(_cfPanel, _idxNew);
                }

                return true;
            }
        }

        /// <summary>
        /// Undo item for adding or removing a panel; it captures the panel's Controls index and the
        /// layout's paste point at construction so that replaying restores the z-position and the
        /// next paste location.
        /// </summary>
        class UndoPanelAddRemove : Console.Shared.IUndoItem
        {
            LayoutForm _lf;
            ChildForm _cfPanel;
            bool _bRemove;
            int _index;
            Point _ptPaste;

            public UndoPanelAddRemove(LayoutForm lf, ChildForm cfPanel, bool bRemove)
            {
                _lf = lf;
                _bRemove = bRemove;
                _cfPanel = cfPanel;
                _index = _lf.Controls.GetChildIndex(cfPanel);
                _ptPaste = lf._ptPaste;
            }

            /// <summary>
            /// Restores the panel when undoing a removal or redoing an addition, and removes it
            /// when undoing an addition or redoing a removal. A restored panel is put back at its
            /// recorded child index, because RestorePanel adds it at the end of Controls.
            /// </summary>
            bool Shared.IUndoItem.UndoRedo(bool Undo)
            {
                bool bResult = false;
                if (Undo && _bRemove || !Undo && !_bRemove)
                {
                    bResult = _lf.RestorePanel(_cfPanel);
                    _lf.Controls.SetChildIndex(_cfPanel, _index);
                }
                else
                {
                    bResult = _lf.RemovePanel(_cfPanel);
                }
                _lf._ptPaste = _ptPaste;
                return bResult;
            }
        }

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarButtonItem menuRename;
        /// <summary>
        /// Per-panel context menu, shown from Panel_ContextMenu through PopupHelper.
        /// </summary>
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem menuMoveToTop;
        private DevExpress.XtraBars.BarButtonItem menuMoveToBottom;
        private DevExpress.XtraBars.BarButtonItem menuProperties;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarButtonItem menuNewPanel;
        /// <summary>
        /// Background context menu attached to the form itself through SetPopupContextMenu;
        /// popupMenu2_BeforePopup cancels it when the cursor is over a visible panel.
        /// </summary>
        private DevExpress.XtraBars.PopupMenu popupMenu2;
        /// <summary>
        /// Sub-menu filled by MainFrame.FillDuplicateMenu each time the panel menu is about to
        /// open; its clicks are routed to menuDuplicate_ItemClick.
        /// </summary>
        private DevExpress.XtraBars.BarSubItem menuDuplicate;
        private DevExpress.XtraBars.BarButtonItem menuSaveAsTemplate;
        private DevExpress.XtraBars.BarButtonItem barButtonLayoutProperties;
        private DevExpress.XtraBars.BarCheckItem menuSnapToGrid;
        private DevExpress.XtraBars.BarCheckItem menuShowSnapGrid;
        private DevExpress.XtraBars.BarButtonItem menuEditLayout;
        private DevExpress.XtraBars.BarButtonItem menuCopy;
        private DevExpress.XtraBars.BarButtonItem menuCut;
        private DevExpress.XtraBars.BarButtonItem menuPaste;
        private DevExpress.XtraBars.BarButtonItem menuUndo;
        private DevExpress.XtraBars.BarButtonItem menuRedo;
        private DevExpress.XtraBars.BarButtonItem menuRemove;
        private DevExpress.XtraBars.BarSubItem menuAlign;
        private DevExpress.XtraBars.BarButtonItem menuAlignLeft;
        private DevExpress.XtraBars.BarButtonItem menuAlignCenter;
        private DevExpress.XtraBars.BarButtonItem menuAlignRight;
        private DevExpress.XtraBars.BarButtonItem menuAlignTop;
        private DevExpress.XtraBars.BarButtonItem menuAlignMiddle;
        private DevExpress.XtraBars.BarButtonItem menuAlignBottom;
        private DevExpress.XtraBars.BarSubItem menuMakeSameSize;
        private DevExpress.XtraBars.BarButtonItem menuMakeSameSizeWidth;
        private DevExpress.XtraBars.BarButtonItem menuMakeSameSizeHeight;
        private DevExpress.XtraBars.BarButtonItem menuMakeSameSizeBoth;
        private DevExpress.XtraBars.BarButtonItem menuSpaceEvenlyAcross;
        private DevExpress.XtraBars.BarButtonItem menuSpaceEvenlyDown;
        private DevExpress.XtraBars.BarSubItem menuSpaceEvenly;
        private DevExpress.XtraBars.BarCheckItem menuShowInvisiblePanels;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built bar manager and menus: item texts come from resources, menuRename starts
        /// hidden, Ctrl+V, Ctrl+Z and Ctrl+Y are bound to paste, undo and redo, and popupMenu2
        /// becomes the form's own context menu. Some item handlers are hooked here and the rest in
        /// the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutForm));
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.menuRename = new DevExpress.XtraBars.BarButtonItem();
            this.menuMoveToTop = new DevExpress.XtraBars.BarButtonItem();
            this.menuMoveToBottom = new DevExpress.XtraBars.BarButtonItem();
            this.menuProperties = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.menuNewPanel = new DevExpress.XtraBars.BarButtonItem();
            this.menuDuplicate = new DevExpress.XtraBars.BarSubItem();
            this.menuSpaceEvenlyAcross = new DevExpress.XtraBars.BarButtonItem();
            this.menuSpaceEvenlyDown = new DevExpress.XtraBars.BarButtonItem();
            this.menuSaveAsTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonLayoutProperties = new DevExpress.XtraBars.BarButtonItem();
            this.menuSnapToGrid = new DevExpress.XtraBars.BarCheckItem();
            this.menuShowSnapGrid = new DevExpress.XtraBars.BarCheckItem();
            this.menuEditLayout = new DevExpress.XtraBars.BarButtonItem();
            this.menuCopy = new DevExpress.XtraBars.BarButtonItem();
            this.menuCut = new DevExpress.XtraBars.BarButtonItem();
            this.menuPaste = new DevExpress.XtraBars.BarButtonItem();
            this.menuUndo = new DevExpress.XtraBars.BarButtonItem();
            this.menuRedo = new DevExpress.XtraBars.BarButtonItem();
            this.menuRemove = new DevExpress.XtraBars.BarButtonItem();
            this.menuAlign = new DevExpress.XtraBars.BarSubItem();
            this.menuAlignLeft = new DevExpress.XtraBars.BarButtonItem();
            this.menuAlignCenter = new DevExpress.XtraBars.BarButtonItem();
            this.menuAlignRight = new DevExpress.XtraBars.BarButtonItem();
            this.menuAlignTop = new DevExpress.XtraBars.BarButtonItem();
            this.menuAlignMiddle = new DevExpress.XtraBars.BarButtonItem();
            this.menuAlignBottom = new DevExpress.XtraBars.BarButtonItem();
            this.menuMakeSameSize = new DevExpress.XtraBars.BarSubItem();
            this.menuMakeSameSizeWidth = new DevExpress.XtraBars.BarButtonItem();
            this.menuMakeSameSizeHeight = new DevExpress.XtraBars.BarButtonItem();
            this.menuMakeSameSizeBoth = new DevExpress.XtraBars.BarButtonItem();
            this.menuSpaceEvenly = new DevExpress.XtraBars.BarSubItem();
            this.popupMenu2 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.menuShowInvisiblePanels = new DevExpress.XtraBars.BarCheckItem();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            this.SuspendLayout();
            // 
            // dockManager1
            // 
            this.dockManager1.Form = this;
            this.dockManager1.MenuManager = this.barManager1;
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.DockManager = this.dockManager1;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuRename,
            this.menuMoveToTop,
            this.menuMoveToBottom,
            this.menuProperties,
            this.barSubItem1,
            this.menuNewPanel,
            this.menuDuplicate,
            this.menuSaveAsTemplate,
            this.barButtonLayoutProperties,
            this.menuSnapToGrid,
            this.menuShowSnapGrid,
            this.menuEditLayout,
            this.menuCopy,
            this.menuCut,
            this.menuPaste,
            this.menuUndo,
            this.menuRedo,
            this.menuRemove,
            this.menuAlign,
            this.menuAlignLeft,
            this.menuAlignCenter,
            this.menuAlignRight,
            this.menuAlignTop,
            this.menuAlignMiddle,
            this.menuAlignBottom,
            this.menuMakeSameSize,
            this.menuMakeSameSizeWidth,
            this.menuMakeSameSizeHeight,
            this.menuMakeSameSizeBoth,
            this.menuSpaceEvenly,
            this.menuSpaceEvenlyAcross,
            this.menuSpaceEvenlyDown,
            this.menuShowInvisiblePanels});
            this.barManager1.MaxItemId = 42;
            this.barManager1.ShowScreenTipsInMenus = true;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // menuRename
            // 
            resources.ApplyResources(this.menuRename, "menuRename");
            this.menuRename.Id = 0;
            this.menuRename.Name = "menuRename";
            this.menuRename.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // menuMoveToTop
            // 
            resources.ApplyResources(this.menuMoveToTop, "menuMoveToTop");
            this.menuMoveToTop.Id = 1;
            this.menuMoveToTop.Name = "menuMoveToTop";
            // 
            // menuMoveToBottom
            // 
            resources.ApplyResources(this.menuMoveToBottom, "menuMoveToBottom");
            this.menuMoveToBottom.Id = 2;
            this.menuMoveToBottom.Name = "menuMoveToBottom";
            // 
            // menuProperties
            // 
            resources.ApplyResources(this.menuProperties, "menuProperties");
            this.menuProperties.Id = 3;
            this.menuProperties.Name = "menuProperties";
            // 
            // barSubItem1
            // 
            resources.ApplyResources(this.barSubItem1, "barSubItem1");
            this.barSubItem1.Id = 4;
            this.barSubItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveToTop),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveToBottom)});
            this.barSubItem1.Name = "barSubItem1";
            // 
            // menuNewPanel
            // 
            resources.ApplyResources(this.menuNewPanel, "menuNewPanel");
            this.menuNewPanel.Id = 6;
            this.menuNewPanel.Name = "menuNewPanel";
            // 
            // menuDuplicate
            // 
            resources.ApplyResources(this.menuDuplicate, "menuDuplicate");
            this.menuDuplicate.Id = 7;
            this.menuDuplicate.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuSpaceEvenlyAcross),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuSpaceEvenlyDown)});
            this.menuDuplicate.Name = "menuDuplicate";
            // 
            // menuSpaceEvenlyAcross
            // 
            resources.ApplyResources(this.menuSpaceEvenlyAcross, "menuSpaceEvenlyAcross");
            this.menuSpaceEvenlyAcross.Id = 38;
            this.menuSpaceEvenlyAcross.Name = "menuSpaceEvenlyAcross";
            // 
            // menuSpaceEvenlyDown
            // 
            resources.ApplyResources(this.menuSpaceEvenlyDown, "menuSpaceEvenlyDown");
            this.menuSpaceEvenlyDown.Id = 39;
            this.menuSpaceEvenlyDown.Name = "menuSpaceEvenlyDown";
            // 
            // menuSaveAsTemplate
            // 
            resources.ApplyResources(this.menuSaveAsTemplate, "menuSaveAsTemplate");
            this.menuSaveAsTemplate.Id = 8;
            this.menuSaveAsTemplate.Name = "menuSaveAsTemplate";
            // 
            // barButtonLayoutProperties
            // 
            resources.ApplyResources(this.barButtonLayoutProperties, "barButtonLayoutProperties");
            this.barButtonLayoutProperties.Id = 9;
            this.barButtonLayoutProperties.Name = "barButtonLayoutProperties";
            this.barButtonLayoutProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuLayoutProperties_ItemClick);
            // 
            // menuSnapToGrid
            // 
            resources.ApplyResources(this.menuSnapToGrid, "menuSnapToGrid");
            this.menuSnapToGrid.Id = 13;
            this.menuSnapToGrid.Name = "menuSnapToGrid";
            this.menuSnapToGrid.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.menuSnapToGrid_CheckedChanged);
            // 
            // menuShowSnapGrid
            // 
            resources.ApplyResources(this.menuShowSnapGrid, "menuShowSnapGrid");
            this.menuShowSnapGrid.Id = 14;
            this.menuShowSnapGrid.Name = "menuShowSnapGrid";
            this.menuShowSnapGrid.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.menuShowSnapGrid_CheckedChanged);
            // 
            // menuEditLayout
            // 
            resources.ApplyResources(this.menuEditLayout, "menuEditLayout");
            this.menuEditLayout.Id = 15;
            this.menuEditLayout.Name = "menuEditLayout";
            this.menuEditLayout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuEditLayout_ItemClick);
            // 
            // menuCopy
            // 
            resources.ApplyResources(this.menuCopy, "menuCopy");
            this.menuCopy.Id = 16;
            this.menuCopy.Name = "menuCopy";
            this.menuCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuCopy_ItemClick);
            // 
            // menuCut
            // 
            resources.ApplyResources(this.menuCut, "menuCut");
            this.menuCut.Id = 18;
            this.menuCut.Name = "menuCut";
            this.menuCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuCut_ItemClick);
            // 
            // menuPaste
            // 
            resources.ApplyResources(this.menuPaste, "menuPaste");
            this.menuPaste.Id = 20;
            this.menuPaste.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V));
            this.menuPaste.Name = "menuPaste";
            this.menuPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuPaste_ItemClick);
            // 
            // menuUndo
            // 
            resources.ApplyResources(this.menuUndo, "menuUndo");
            this.menuUndo.Id = 21;
            this.menuUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z));
            this.menuUndo.Name = "menuUndo";
            this.menuUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuUndo_ItemClick);
            // 
            // menuRedo
            // 
            resources.ApplyResources(this.menuRedo, "menuRedo");
            this.menuRedo.Id = 22;
            this.menuRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y));
            this.menuRedo.Name = "menuRedo";
            this.menuRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuRedo_ItemClick);
            // 
            // menuRemove
            // 
            resources.ApplyResources(this.menuRemove, "menuRemove");
            this.menuRemove.Id = 23;
            this.menuRemove.Name = "menuRemove";
            this.menuRemove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuRemove_ItemClick);
            // 
            // menuAlign
            // 
            resources.ApplyResources(this.menuAlign, "menuAlign");
            this.menuAlign.Id = 24;
            this.menuAlign.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAlignLeft),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAlignCenter),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAlignRight),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAlignTop, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAlignMiddle),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAlignBottom)});
            this.menuAlign.Name = "menuAlign";
            // 
            // menuAlignLeft
            // 
            resources.ApplyResources(this.menuAlignLeft, "menuAlignLeft");
            this.menuAlignLeft.Id = 25;
            this.menuAlignLeft.Name = "menuAlignLeft";
            // 
            // menuAlignCenter
            // 
            resources.ApplyResources(this.menuAlignCenter, "menuAlignCenter");
            this.menuAlignCenter.Id = 26;
            this.menuAlignCenter.Name = "menuAlignCenter";
            // 
            // menuAlignRight
            // 
            resources.ApplyResources(this.menuAlignRight, "menuAlignRight");
            this.menuAlignRight.Id = 27;
            this.menuAlignRight.Name = "menuAlignRight";
            // 
            // menuAlignTop
            // 
            resources.ApplyResources(this.menuAlignTop, "menuAlignTop");
            this.menuAlignTop.Id = 28;
            this.menuAlignTop.Name = "menuAlignTop";
            // 
            // menuAlignMiddle
            // 
            resources.ApplyResources(this.menuAlignMiddle, "menuAlignMiddle");
            this.menuAlignMiddle.Id = 29;
            this.menuAlignMiddle.Name = "menuAlignMiddle";
            // 
            // menuAlignBottom
            // 
            resources.ApplyResources(this.menuAlignBottom, "menuAlignBottom");
            this.menuAlignBottom.Id = 30;
            this.menuAlignBottom.Name = "menuAlignBottom";
            // 
            // menuMakeSameSize
            // 
            resources.ApplyResources(this.menuMakeSameSize, "menuMakeSameSize");
            this.menuMakeSameSize.Id = 33;
            this.menuMakeSameSize.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMakeSameSizeWidth),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMakeSameSizeHeight),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMakeSameSizeBoth)});
            this.menuMakeSameSize.Name = "menuMakeSameSize";
            // 
            // menuMakeSameSizeWidth
            // 
            resources.ApplyResources(this.menuMakeSameSizeWidth, "menuMakeSameSizeWidth");
            this.menuMakeSameSizeWidth.Id = 34;
            this.menuMakeSameSizeWidth.Name = "menuMakeSameSizeWidth";
            // 
            // menuMakeSameSizeHeight
            // 
            resources.ApplyResources(this.menuMakeSameSizeHeight, "menuMakeSameSizeHeight");
            this.menuMakeSameSizeHeight.Id = 35;
            this.menuMakeSameSizeHeight.Name = "menuMakeSameSizeHeight";
            // 
            // menuMakeSameSizeBoth
            // 
            resources.ApplyResources(this.menuMakeSameSizeBoth, "menuMakeSameSizeBoth");
            this.menuMakeSameSizeBoth.Id = 36;
            this.menuMakeSameSizeBoth.Name = "menuMakeSameSizeBoth";
            // 
            // menuSpaceEvenly
            // 
            resources.ApplyResources(this.menuSpaceEvenly, "menuSpaceEvenly");
            this.menuSpaceEvenly.Id = 37;
            this.menuSpaceEvenly.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuSpaceEvenlyAcross),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuSpaceEvenlyDown)});
            this.menuSpaceEvenly.Name = "menuSpaceEvenly";
            // 
            // popupMenu2
            // 
            this.popupMenu2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuNewPanel),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuEditLayout),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuShowSnapGrid),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuSnapToGrid),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuShowInvisiblePanels),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonLayoutProperties),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuUndo),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRedo)});
            this.popupMenu2.Manager = this.barManager1;
            this.popupMenu2.Name = "popupMenu2";
            this.popupMenu2.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu2_BeforePopup);
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRename, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuCut),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRemove),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAlign),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMakeSameSize),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuSpaceEvenly),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuDuplicate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuSaveAsTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuProperties, true)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            this.popupMenu1.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu1_BeforePopup);
            // 
            // menuShowInvisiblePanels
            // 
            resources.ApplyResources(this.menuShowInvisiblePanels, "menuShowInvisiblePanels");
            this.menuShowInvisiblePanels.Id = 41;
            this.menuShowInvisiblePanels.Name = "menuShowInvisiblePanels";
            this.menuShowInvisiblePanels.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.menuShowInvisiblePanels_CheckedChanged);
            // 
            // LayoutForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "LayoutForm";
            this.barManager1.SetPopupContextMenu(this, this.popupMenu2);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LayoutForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        public string Module
        {
            get;
            set;
        }

        /// <summary>
        /// Forwards the message text to each registered console panel; SendPanelMessage does the
        /// same while holding the ConsolePanels lock.
        /// </summary>
        public void OnMessage(string Message)
        {
            foreach (Shared.IConsolePanel cp in ConsolePanels)
                cp.OnMessage(Message);
        }

        /// <summary>
        /// Write-only: nothing is stored on the layout, the index is pushed straight to every
        /// registered panel.
        /// </summary>
        public int CircuitIndex
        {
            set
            {
                foreach (Shared.IConsolePanel ICP in ConsolePanels)
                    ICP.CircuitIndex = value;
            }
        }

        /// <summary>
        /// The layout offers no actions menu of its own, so this returns null.
        /// </summary>
        public DevExpress.XtraBars.PopupMenu Actions
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Setting the flag also propagates it to every registered panel, so panels added later do
        /// not pick it up from here.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _ReadOnly;
            }

            set
            {
                _ReadOnly = value;
                foreach (Shared.IConsolePanel ICP in ConsolePanels)
                    ICP.ReadOnly = _ReadOnly;
            }
        }

        public bool IsToolbar
        {
            get
            {
                return _IsToolbar;
            }

            set
            {
                _IsToolbar = value;
            }
        }

        /// <summary>
        /// Dirty if the layout's own flag is set or any registered panel reports dirty. The setter
        /// writes the same value to every panel, so clearing it after a save also clears all panel
        /// flags.
        /// </summary>
        public virtual bool IsDirty
        {
            get
            {
                if (_IsDirty)
                    return true;
                // Locking the list guards the walk against AddConsolePanel and RemoveConsolePanel,
                // which take the same lock.
                lock (ConsolePanels)
                {
                    foreach (Shared.IConsolePanel ICP in ConsolePanels)
                    {
                        if (ICP.IsDirty)
                            return true;
                    }
                }
                return false;
            }

            set
            {
                _IsDirty = value;
                lock (ConsolePanels)
                {
                    foreach (Shared.IConsolePanel ICP in ConsolePanels)
                        ICP.IsDirty = value;
                }
            }
        }

        /// <summary>
        /// Circuit identifier shown in the title and resolved to an index by SetCircuit.
        /// </summary>
        public string CircuitID = "";
        /// <summary>
        /// Panels that receive broadcasts; the list object itself is the lock used by most code
        /// that walks or changes it.
        /// </summary>
        public List<Shared.IConsolePanel> ConsolePanels = new List<Shared.IConsolePanel>();
        public Shared.IConsoleApp MainFrame;
        public Rectangle Position = new Rectangle(-1, -1, -1, -1);
        /// <summary>
        /// Layout-level change flag; IsDirty combines it with the panels' own flags.
        /// </summary>
        public bool _IsDirty = false;
        /// <summary>
        /// Mode codes passed to AlignPanels, MakeSameSize and SpaceEvenly; they are only compared
        /// for equality.
        /// </summary>
        int ALIGN_LEFT = 0;
        int ALIGN_HORZ_CENTER = 1;
        int ALIGN_RIGHT = 2;
        int ALIGN_TOP = 3;
        int ALIGN_VERT_CENTER = 4;
        int ALIGN_BOTTOM = 5;
        int SAME_SIZE_WIDTH = 6;
        int SAME_SIZE_HEIGHT = 7;
        int SAME_SIZE_BOTH = 8;
        int SPACE_EVENLY_ACROSS = 9;
        int SPACE_EVENLY_DOWN = 10;
        string _DisplayName = "";
        string _OriginalFileName = "";
        string _FileName = "";
        bool _ReadOnly = false;
        bool _IsToolbar = false;
        bool _DefaultLayout = false;
        /// <summary>
        /// Hidden placeholder ChildForm created by the constructor off-screen with zero size at the
        /// front of Controls; it is not part of Panels.
        /// </summary>
        ChildForm _DummyPanel;
        bool _ShowPanelBorder = true;
        internal string _WallpaperFile = "";
        bool _LoadOnStartup = true;
        bool _Dockable = true;
        string _ModifyPropertiesGroup = "";
        /// <summary>
        /// Zero in either dimension means no maximum, as HasMaxSize requires both to be non-zero.
        /// </summary>
        Size _MaxSize = new Size(0, 0);
        /// <summary>
        /// The ChildForm whose context menu was last opened; it is the reference panel for align
        /// and same-size, the subject of rename, properties and template saving, and the only
        /// selection outside design mode.
        /// </summary>
        ChildForm _TargetPanel;
        /// <summary>
        /// True while a scrollbar thumb is being dragged, so OnUpdateData and OnUpdateUI skip their
        /// work until the scroll ends.
        /// </summary>
        bool _bSuspendUpdate;
        /// <summary>
        /// True between the first arrow-key press and its key-up, so one nudge session yields a
        /// single batch of undo items.
        /// </summary>
        bool _bMovingViaArrowKey;
        /// <summary>
        /// MovePanel appends a panel brought to the front and inserts a panel sent to the back at
        /// position 0, and RestoreZOrder brings each to front in list order, so the last entry ends
        /// up topmost.
        /// </summary>
        public List<ChildForm> Panels = new List<ChildForm>();
        /// <summary>
        /// Shared rename helper; its Renamed event marks the layout dirty.
        /// </summary>
        ChildFormRename renamePanel = new ChildFormRename();
        private bool _ShowInvisiblePanels;
        private bool _ShowSnapGrid;
        private bool _SnapToGrid;
        /// <summary>
        /// Rubber-band corners in client coordinates; Point.Empty means not set, so a press at
        /// client point (0,0) does not start a selection.
        /// </summary>
        private Point _posDragSelStart = Point.Empty;
        private Point _posDragSelEnd = Point.Empty;
        /// <summary>
        /// Grid step in pixels, kept at least 1 by the SnapGridSpacing setter.
        /// </summary>
        int _SnapGridSpacing = 10;

        /// <summary>
        /// Win32 message numbers handled in WndProc.
        /// </summary>
        const int WM_SHOWWINDOW = 0x0018;
        const int WM_SETCURSOR = 0x0020;
        const int WM_LBUTTONDOWN = 0x0201;

        /// <summary>
        /// Hooks the menu and form events, creates the placeholder panel, and then splits by mode:
        /// design mode enables rubber-band selection and hides Duplicate, runtime hides the
        /// clipboard and remove items and watches scrolling to pause updates.
        /// </summary>
        public LayoutForm(Shared.IConsoleApp _MainFrame)
        {
            MainFrame = _MainFrame;
            InitializeComponent();
            Activated += new EventHandler(LayoutForm_Activated);
            Deactivate += new EventHandler(LayoutForm_Deactivate);
            menuRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuRename_ItemClick);
            menuMoveToBottom.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuMoveToBottom_ItemClick);
            menuMoveToTop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuMoveToTop_ItemClick);
            menuProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuProperties_ItemClick);
            menuNewPanel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuNewPanel_ItemClick);
            menuSaveAsTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuSaveAsTemplate_ItemClick);
            renamePanel.Renamed += new EventHandler(Panel_Changed);
            FormClosed += new FormClosedEventHandler(LayoutForm_FormClosed);
            Shown += new EventHandler(LayoutForm_Shown);
            // When the whole application is read-only the layout window gets no control box.
            if (MainFrame.ReadOnly)
                ControlBox = false;

            menuAlignLeft.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuAlignLeft_ItemClick);
            menuAlignCenter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuAlignCenter_ItemClick);
            menuAlignRight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuAlignRight_ItemClick);
            menuAlignTop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuAlignTop_ItemClick);
            menuAlignMiddle.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuAlignMiddle_ItemClick);
            menuAlignBottom.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuAlignBottom_ItemClick);
            menuMakeSameSizeWidth.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuMakeSameSizeWidth_ItemClick);
            menuMakeSameSizeHeight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuMakeSameSizeHeight_ItemClick);
            menuMakeSameSizeBoth.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuMakeSameSizeBoth_ItemClick);
            menuSpaceEvenlyAcross.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuSpaceEvenlyAcross_ItemClick);
            menuSpaceEvenlyDown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuSpaceEvenlyDown_ItemClick);

            // The field has just been initialized to null, so this block runs once per form; index
            // 0 places the placeholder at the front of Controls.
            if (DummyPanel == null)
            {
                _DummyPanel = new ChildForm();
                DummyPanel.TopLevel = false;
                DummyPanel.Bounds = new Rectangle(-100, -100, 0, 0);
                DummyPanel.Show();
                Controls.Add(DummyPanel);
                Controls.SetChildIndex(DummyPanel, 0);
            }

            if (Shared.AppInfo.DesignMode)
            {
                menuDuplicate.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                MouseDown += new MouseEventHandler(LayoutForm_MouseDown);
                MouseUp += new MouseEventHandler(LayoutForm_MouseUp);
                MouseMove += new MouseEventHandler(LayoutForm_MouseMove);
            }
            else
            {
                menuRemove.Visibility = menuCut.Visibility = menuCopy.Visibility = menuPaste.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                Scroll += new ScrollEventHandler(LayoutForm_Scroll);
            }
        }

        /// <summary>
        /// Normalizes the two drag corners into a rectangle with non-negative size. Example: start
        /// (50,40) and end (10,90) give X 10, Y 40, width 40, height 50.
        /// </summary>
        Rectangle GetDragRectangle()
        {
            int top = _posDragSelStart.Y < _posDragSelEnd.Y ? _posDragSelStart.Y : _posDragSelEnd.Y;
            int bottom = _posDragSelStart.Y > _posDragSelEnd.Y ? _posDragSelStart.Y : _posDragSelEnd.Y;
            int left = _posDragSelStart.X < _posDragSelEnd.X ? _posDragSelStart.X : _posDragSelEnd.X;
            int right = _posDragSelStart.X > _posDragSelEnd.X ? _posDragSelStart.X : _posDragSelEnd.X;
            Rectangle rc = new Rectangle(left, top, right - left, bottom - top);
            return rc;
        }

        /// <summary>
        /// A left press on the empty background selects the layout itself in the main frame, takes
        /// focus so key previews reach this form, and anchors a possible rubber-band drag.
        /// </summary>
        private void LayoutForm_MouseDown(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) != 0)
            {
                MainFrame?.SubObjectsSelected(new object[] { this });
                Focus();
                _posDragSelStart = new Point(e.X, e.Y);
            }
        }

        /// <summary>
        /// DrawReversibleFrame inverts screen pixels, so drawing the previous rectangle again
        /// erases it before the new one is drawn; coordinates are converted to screen because the
        /// frame is drawn in screen space.
        /// </summary>
        private void LayoutForm_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) != 0 && _posDragSelStart != Point.Empty)
            {
                if (_posDragSelEnd != Point.Empty)
                {
                    Rectangle rc = GetDragRectangle();
                    ControlPaint.DrawReversibleFrame(RectangleToScreen(rc), Color.Red, FrameStyle.Thick);
                }

                _posDragSelEnd = new Point(e.X, e.Y);

                Rectangle rcNext = GetDragRectangle();
                ControlPaint.DrawReversibleFrame(RectangleToScreen(rcNext), Color.Red, FrameStyle.Thick);
            }
        }

        /// <summary>
        /// Erases the last frame and selects panels by drag direction: when the drag ended left of
        /// where it began, any panel the rectangle touches is selected, otherwise only panels it
        /// wholly contains. The list is passed even when empty, and the anchors are reset so the
        /// next press starts fresh. A click without movement never sets the end point, so it skips
        /// this block.
        /// </summary>
        private void LayoutForm_MouseUp(object sender, MouseEventArgs e)
        {
            if (_posDragSelEnd != Point.Empty && _posDragSelStart != Point.Empty)
            {
                Rectangle rc = GetDragRectangle();
                ControlPaint.DrawReversibleFrame(RectangleToScreen(rc), Color.Red, FrameStyle.Thick);
                List<object> listSelPanels = new List<object>();
                foreach (ChildForm cf in Panels)
                {
                    Shared.ConsolePanelBase panel = cf.Panel as Shared.ConsolePanelBase;
                    if (panel == null)
                        continue;
                    // Despite its name, this flag is true when the end X is less than the start X,
                    // that is, for a leftward drag.
                    bool bLeftToRight = _posDragSelEnd.X < _posDragSelStart.X;
                    bool bSel = false;
                    if (bLeftToRight)
                        bSel = RectangleToScreen(rc).IntersectsWith(panel.RectangleToScreen(panel.ClientRectangle));
                    else
                        bSel = RectangleToScreen(rc).Contains(panel.RectangleToScreen(panel.ClientRectangle));

                    if (bSel)
                        listSelPanels.Add(panel);
                }
                MainFrame.SubObjectsSelected(listSelPanels);

                _posDragSelEnd = _posDragSelStart = Point.Empty;
            }
        }

        public bool SuspendUpdate
        {
            get
            {
                return _bSuspendUpdate;
            }
        }

        /// <summary>
        /// Hooked only outside design mode. Dragging the thumb raises ThumbTrack repeatedly and
        /// sets the pause; any other scroll event, such as ThumbPosition or EndScroll, clears it.
        /// </summary>
        private void LayoutForm_Scroll(object sender, ScrollEventArgs e)
        {
            switch (e.Type)
            {
                case ScrollEventType.ThumbTrack:
                    if (!_bSuspendUpdate)
                    {
                        _bSuspendUpdate = true;
                    }
                    break;

                default:
                    if (_bSuspendUpdate)
                    {
                        _bSuspendUpdate = false;
                    }
                    break;
            }
        }


        /// <summary>
        /// Design-mode keyboard handling seen before child controls. An arrow key-up during a nudge
        /// session closes the session through MovePanels. Delete removes the selection, and with
        /// Ctrl as the only modifier Z/Y undo and redo while C/X/V copy, cut and paste; Ctrl+Shift
        /// combinations do not match. Handled keys still fall through to the base call, so they are
        /// not consumed here.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            if (Shared.AppInfo.DesignMode)
            {
                if (m.Msg == Shared.WinApi.WM_KEYUP && _bMovingViaArrowKey)
                {
                    Keys keyData = (Keys)(int)m.WParam;
                    switch (keyData)
                    {
                        case Keys.Up:
                        case Keys.Down:
                        case Keys.Right:
                        case Keys.Left:
                            MovePanels(keyData, m);
                            break;
                    }
                }
                else if (m.Msg == Shared.WinApi.WM_KEYDOWN)
                {
                    Keys keyData = (Keys)(int)m.WParam;
                    if (keyData == Keys.Delete)
                    {
                        RemovePanels();
                    }
                    else if (ModifierKeys == Keys.Control)
                    {
                        // With nothing selected, Ctrl+C and Ctrl+X return false without calling
                        // the base, so the key takes its normal route.
                        if ((keyData == Keys.C || keyData == Keys.X) && SelectedPanels.Count == 0)
                            return false;

                        switch (keyData)
                        {
                            case Keys.Z:
                                MainFrame.UndoManager?.UndoRedo(true);
                                break;

                            case Keys.Y:
                                MainFrame.UndoManager?.UndoRedo(false);
                                break;

                            case Keys.C:
                                CopyPanels();
                                break;

                            case Keys.X:
                                CutPanels();
                                break;

                            case Keys.V:
                                PastePanels();
                                break;
                        }
                    }
                }
            }
            return base.ProcessKeyPreview(ref m);
        }


        /// <summary>
        /// Main-frame hot keys win first. Arrow keys arrive here on key-down, so in design mode
        /// each press, including auto-repeats, nudges the selection; the key-up that ends the
        /// session is caught in ProcessKeyPreview.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (MainFrame.HandleHotKey(ref msg, keyData))
                return true;

            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Right:
                case Keys.Left:
                    if (Shared.AppInfo.DesignMode)
                        MovePanels(keyData, msg);
                    break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Only panels whose ParentVisible is false are shown or hidden; panels meant to be visible
        /// are left as they are.
        /// </summary>
        public bool ShowInvisiblePanels
        {
            get
            {
                return _ShowInvisiblePanels;
            }
            set
            {
                _ShowInvisiblePanels = value;
                foreach (ChildForm cf in Panels)
                {
                    Shared.ConsolePanelBase panel = cf.Panel as Shared.ConsolePanelBase;
                    if (panel != null && !panel.ParentVisible)
                        cf.Visible = _ShowInvisiblePanels;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Reads false outside design mode whatever was stored.
        /// </summary>
        public bool ShowSnapGrid
        {
            get
            {
                return Shared.AppInfo.DesignMode && _ShowSnapGrid;
            }
            set
            {
                _ShowSnapGrid = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Snapping is effective only in design mode and only when panel borders are hidden or
        /// sticky windows are off; otherwise the stored choice is kept but reads as false.
        /// </summary>
        public bool SnapToGrid
        {
            get
            {
                return Shared.AppInfo.DesignMode && (!ShowPanelBorder || !ChildForm.m_bStickyWindows.Value) ? _SnapToGrid : false;
            }
            set
            {
                _SnapToGrid = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Values below 1 are stored as 1, so 0 or -5 become a 1-pixel grid.
        /// </summary>
        [Shared.ConsoleBrowsable(true, false)]
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [Shared.DisplayNameLocalized(typeof(Shared.Resources), "LayoutSnapGridSpacing")]
        [Shared.DescriptionLocalized(typeof(Shared.Resources), "LayoutSnapGridSpacing_Desc")]
        public int SnapGridSpacing
        {
            get
            {
                return _SnapGridSpacing;
            }
            set
            {
                _SnapGridSpacing = Math.Max(value, 1);
                Invalidate();
                IsDirty = true;
            }
        }

        /// <summary>
        /// The step actually used: 1 when snapping is off, so arrow nudges then move a single
        /// pixel; otherwise the configured spacing.
        /// </summary>
        int _iSnapGridSpacing
        {
            get
            {
                if (!SnapToGrid)
                    return 1;
                return SnapGridSpacing;
            }
        }

        /// <summary>
        /// Snapshots every panel's bounds, not only the selected ones, in scroll-independent
        /// coordinates so PanelMoveResizeEnd and group dragging can compare against them.
        /// </summary>
        public void PanelMoveResizeBegin()
        {
            if (Shared.AppInfo.DesignMode)
            {
                foreach (ChildForm cf in Panels)
                {
                    Rectangle rc = cf.Bounds;
                    rc.Offset(-DisplayRectangle.X, -DisplayRectangle.Y);
                    cf.DragBoundsStart = rc;
                }
            }
        }

        /// <summary>
        /// Compares each panel with its snapshot, converted back to current client coordinates, and
        /// records one undo item per panel that changed, all in one batch so a single undo reverses
        /// a group move. Scrollbars are then recomputed, since AdjustFormScrollbars skips that
        /// while the mouse is held.
        /// </summary>
        public void PanelMoveResizeEnd()
        {
            if (Shared.AppInfo.DesignMode)
            {
                MainFrame.UndoManager?.BatchBegin();
                foreach (ChildForm cf in Panels)
                {
                    Rectangle rcStart = cf.DragBoundsStart;
                    rcStart.Offset(DisplayRectangle.Location);
                    if (rcStart != cf.Bounds)
                    {
                        MainFrame?.UndoManager?.Add(new UndoPanelMoveResize(cf, rcStart));
                        cf.DragBoundsStart = cf.Bounds;
                    }
                }
                MainFrame.UndoManager?.BatchEnd();
                Invalidate(true);
                AdjustFormScrollbars(true);
            }
        }

        /// <summary>
        /// Changing the name retitles the window and marks the layout dirty.
        /// </summary>
        [Shared.ConsoleBrowsable(true, false)]
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [Shared.DisplayNameLocalized(typeof(Shared.Resources), "LayoutDisplayName")]
        [Shared.DescriptionLocalized(typeof(Shared.Resources), "LayoutDisplayName_Desc")]
        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                _DisplayName = value;
                UpdateLayoutTitle();
                IsDirty = true;
            }
        }

        public bool DefaultLayout
        {
            get
            {
                return _DefaultLayout;
            }
            set
            {
                _DefaultLayout = value;
                IsDirty = true;
            }
        }

        public ChildForm DummyPanel
        {
            get
            {
                return _DummyPanel;
            }
        }

        /// <summary>
        /// Only read back by GetDefaultFileName, as the fallback name when DisplayName is empty.
        /// </summary>
        public string OriginalFileName
        {
            set
            {
                _OriginalFileName = value;
            }
        }

        /// <summary>
        /// The layout name without folder or extension; empty means the layout has not yet been
        /// saved under a name, which makes closing and saving ask for or derive one.
        /// </summary>
        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
            }
        }

        /// <summary>
        /// When set, a dirty layout closes as if the user had answered No to the save prompt, so
        /// changes are discarded.
        /// </summary>
        [DefaultValue(false)]
        public bool SkipCloseMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Exempts the layout from the startup-layout close permission check and from reporting
        /// save info when closed while dirty.
        /// </summary>
        [DefaultValue(false)]
        public bool OpenedByMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Consulted by WndProc: a modal layout never triggers the main-window flash.
        /// </summary>
        [DefaultValue(false)]
        public bool IsModal
        {
            get;
            set;
        }

        [Shared.ConsoleBrowsable(true, false)]
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [Shared.DisplayNameLocalized(typeof(Shared.Resources), "LayoutMaxSize")]
        [Shared.DescriptionLocalized(typeof(Shared.Resources), "LayoutMaxSize_Desc")]
        public Size MaxSize
        {
            get
            {
                return _MaxSize;
            }
            set
            {
                _MaxSize = value;
                Invalidate();
                IsDirty = true;
            }
        }

        /// <summary>
        /// True only when both maximum dimensions are non-zero.
        /// </summary>
        public bool HasMaxSize
        {
            get
            {
                return this.MaxSize.Height != 0 && this.MaxSize.Width != 0;
            }
        }

        /// <summary>
        /// Re-evaluates each panel's frame through UpdateChildFrames; the value also decides
        /// whether snapping is available.
        /// </summary>
        [Shared.ConsoleBrowsable(true, false)]
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
        [Shared.DisplayNameLocalized(typeof(Shared.Resources), "LayoutShowPanelBorder")]
        [Shared.DescriptionLocalized(typeof(Shared.Resources), "LayoutShowPanelBorder_Desc")]
        public bool ShowPanelBorder
        {
            get
            {
                return _ShowPanelBorder;
            }
            set
            {
                _ShowPanelBorder = value;
                UpdateChildFrames();
                IsDirty = true;
            }
        }

        /// <summary>
        /// Each assignment reloads the background image through ImageHelper; the resolved full path
        /// it reports is not used here.
        /// </summary>
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [Shared.DisplayNameLocalized(typeof(Shared.Resources), "WallpaperFile")]
        [Shared.ConsoleBrowsable(true, false)]
        [Editor(typeof(Console.Shared.FilePathEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string WallpaperFile
        {
            get
            {
                return _WallpaperFile;
            }
            set
            {
                _WallpaperFile = value;
                string sFullPath;
                BackgroundImage = Shared.ImageHelper.FromFile(_WallpaperFile, out sFullPath);
                IsDirty = true;
            }
        }

        /// <summary>
        /// A direct alias for the form's BackgroundImageLayout that also marks the layout dirty.
        /// </summary>
        [Shared.ConsoleBrowsable(true, false)]
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [Shared.DisplayNameLocalized(typeof(Shared.Resources), "WallpaperSizeMode")]
        public ImageLayout WallpaperSizeMode
        {
            get
            {
                return BackgroundImageLayout;
            }
            set
            {
                BackgroundImageLayout = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Affects closing: a startup layout not opened by message needs manage rights to close,
        /// and closing it by hand reports save info to the main frame.
        /// </summary>
        [Shared.ConsoleBrowsable(true, false)]
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [Shared.DisplayNameLocalized(typeof(Shared.Resources), "LoadOnStartup")]
        public bool LoadOnStartup
        {
            get
            {
                return _LoadOnStartup;
            }
            set
            {
                _LoadOnStartup = value;
                IsDirty = true;
            }
        }

        [Shared.ConsoleBrowsable(true, false)]
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [Shared.DisplayNameLocalized(typeof(Shared.Resources), "Dockable")]
        public bool Dockable
        {
            get
            {
                return _Dockable;
            }
            set
            {
                _Dockable = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Name of a user group whose members get modify rights in HasPermissionEx even when the
        /// menu security check fails.
        /// </summary>
        [Shared.ConsoleBrowsable(true, false)]
        [Shared.CategoryLocalized(typeof(Shared.Resources), "CATEGORY_BEHAVIOR")]
        [Shared.DisplayNameLocalized(typeof(Shared.Resources), "ModifyPropertiesGroup")]
        [Shared.DescriptionLocalized(typeof(Shared.Resources), "ModifyPropertiesGroup_Desc")]
        public string ModifyPropertiesGroup
        {
            get
            {
                return _ModifyPropertiesGroup;
            }
            set
            {
                _ModifyPropertiesGroup = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// In design mode focusing a panel returns the current scroll position, so the form does
        /// not jump to bring that panel into view.
        /// </summary>
        protected override Point ScrollToControl(Control activeControl)
        {
            if (Shared.AppInfo.DesignMode)
                return this.DisplayRectangle.Location;
            return base.ScrollToControl(activeControl);
        }

        /// <summary>
        /// Skips the recalculation while the left button is down and focus is inside the form, so
        /// the scroll range does not shift during a drag; PanelMoveResizeEnd forces it afterwards.
        /// </summary>
        protected override void AdjustFormScrollbars(bool displayScrollbars)
        {
            if (MouseButtons.HasFlag(MouseButtons.Left) && ContainsFocus)
                return;

            base.AdjustFormScrollbars(displayScrollbars);
        }

        /// <summary>
        /// WM_SHOWWINDOW with a zero wParam is a hide request, and returning without the base call
        /// keeps the window shown. WM_SETCURSOR carries the triggering mouse message in the high
        /// word of lParam; for example lParam 0x02010001 gives 0x0201, a left button press.
        /// </summary>
        protected override void WndProc(ref Message msg)
        {
            switch (msg.Msg)
            {
                case WM_SHOWWINDOW:
                    if (IntPtr.Zero == msg.WParam)
                        return;
                    break;

                case WM_SETCURSOR:
                    // At runtime a click on a floating, non-modal layout asks the main frame to
                    // flash when it reports IsModal as true. Both the property and FlashWindow are
                    // looked up by name through reflection, and any missing piece, or a main frame
                    // that is not a Form, simply skips the flash.
                    if (!Shared.AppInfo.DesignMode && !IsModal && MainFrame != null && MainFrame.IsLayoutFloating(this))
                    {
                        uint mouseMsg = (uint)msg.LParam.ToInt32() >> 16;
                        if (WM_LBUTTONDOWN == mouseMsg)
                        {
                            PropertyInfo piModal = MainFrame.GetType().GetProperty("IsModal");
                            if (piModal != null)
                            {
                                bool? isModal = piModal.GetValue(MainFrame) as bool?;
                                if (isModal.HasValue && isModal.Value)
                                {
                                    Form frmMain = MainFrame as Form;
                                    if (frmMain != null)
                                    {
                                        MethodInfo miFlash = MainFrame.GetType().GetMethod("FlashWindow");
                                        if (miFlash != null)
                                            miFlash.Invoke(MainFrame, null);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
            base.WndProc(ref msg);
        }

        /// <summary>
        /// Panels hear "activated" on every activation but "deactivated" only while the layout is
        /// an MDI child.
        /// </summary>
        private void LayoutForm_Activated(object sender, EventArgs e)
        {
            SendPanelMessage("activated");
        }

        private void LayoutForm_Deactivate(object sender, EventArgs e)
        {
            if (IsMdiChild)
                SendPanelMessage("deactivated");
        }

        /// <summary>
        /// Lets the user pick a panel type or template; each created panel is announced to the main
        /// frame and, in design mode, gets its own undo item inside one batch, so one undo removes
        /// everything the template added. A cancelled or empty pick returns before any batch is
        /// opened.
        /// </summary>
        private void menuNewPanel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            List<ChildForm> list = AddPanel();
            if (list == null || list.Count <= 0)
                return;

            MainFrame?.UndoManager?.BatchBegin();
            foreach (ChildForm cf in list)
            {
                MainFrame.OnPanelAdded(cf.Panel);
                if (Shared.AppInfo.DesignMode)
                    MainFrame.UndoManager?.Add(new UndoPanelAddRemove(this, cf, false));
            }
            MainFrame?.UndoManager?.BatchEnd();
        }

        /// <summary>
        /// Starts every newly shown layout scrolled to its top-left corner.
        /// </summary>
        void LayoutForm_Shown(object sender, EventArgs e)
        {
            AutoScrollPosition = new Point(0, 0);
        }

        /// <summary>
        /// For panels without a window handle, setting Visible true creates the handle; they are
        /// then hidden again unless invisible panels are being shown, regardless of their own
        /// ParentVisible setting.
        /// </summary>
        public void DoDockChanged()
        {
            foreach (ChildForm f in Panels)
            {
                f.DoDockChanged();
                if (!f.IsHandleCreated)
                {
                    f.Visible = true;
                    if (!this.ShowInvisiblePanels)
                        f.Visible = this.ShowInvisiblePanels;
                }
            }
        }

        /// <summary>
        /// Writes the right-clicked panel, or the whole selection, to a .panel template file. The
        /// dialog opens in the panels folder, or in a Panels subfolder when the INI's default
        /// template path equals the support or execute directory, and that folder is created if
        /// missing. With a selection the root is &lt;Panels&gt; with one &lt;Panel&gt; per selected
        /// panel (the right-clicked one is included only if selected); otherwise the root is a
        /// single &lt;Panel&gt;. ReadPanelNodes accepts both shapes, and save errors leave no
        /// message.
        /// </summary>
        private void menuSaveAsTemplate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs args)
        {
            var panel = _TargetPanel;
            if (panel == null)
                return;
            var sfd = new SaveFileDialog();
            sfd.OverwritePrompt = true;
            sfd.AddExtension = true;
            sfd.Filter = Shared.Resources.SaveAsTemplate_Filter;

            string sDefaultSavePath = Shared.INI.Read("DefaultTemplatePanelFolderPath", "", "");
            string sDefaultFolderPath = Shared.PanelHelper.GetPanelsPath();
            if (!string.IsNullOrEmpty(sDefaultSavePath))
            {
                string SupportDir = Shared.INI.Read("dummy", "$SUPPORTDIR", "");
                string ExecuteDir = Shared.INI.Read("dummy", "$EXECUTEDIR", "");
                if (sDefaultSavePath.Equals(SupportDir) || sDefaultSavePath.Equals(ExecuteDir))
                    sDefaultFolderPath = Path.Combine(sDefaultSavePath, "Panels");
            }

            sfd.InitialDirectory = sDefaultFolderPath;
            if (!Directory.Exists(sfd.InitialDirectory))
                Directory.CreateDirectory(sfd.InitialDirectory);
            if (System.Windows.Forms.DialogResult.OK != sfd.ShowDialog())
                return;

            var doc = new XmlDocument();
            var node = SelectedPanels.Count > 0 ? doc.CreateElement("Panels") : null;
            if (node != null)
            {
                foreach (var p in SelectedPanels)
                {
                    XmlElement child = doc.CreateElement("Panel");
                    SavePanelToXml(child, p);
                    node.AppendChild(child);
                }
                doc.AppendChild(node);
            }
            else
            {
                XmlElement elt = doc.CreateElement("Panel");
                SavePanelToXml(elt, panel);
                doc.AppendChild(elt);
            }
            try
            {
                doc.Save(sfd.FileName);
            }
            catch (Exception e)
            {
                // catch and eat any exceptions when saving as template
            }
        }

        /// <summary>
        /// The clicked sub-item's Tag is read as the destination layout; the copy keeps the
        /// right-clicked panel's bounds and display name.
        /// </summary>
        private void menuDuplicate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            LayoutForm lf = e.Item.Tag as LayoutForm;
            MainFrame.DuplicatePanel(lf, _TargetPanel, _TargetPanel.Bounds, _TargetPanel.DisplayName);
        }

        /// <summary>
        /// All selected panels are moved inside one undo batch.
        /// </summary>
        private void menuMoveToTop_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MainFrame?.UndoManager?.BatchBegin();
            foreach (ChildForm _CF in SelectedPanels)
                MovePanel(true, _CF);
            MainFrame?.UndoManager?.BatchEnd();
        }

        private void menuMoveToBottom_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MainFrame?.UndoManager?.BatchBegin();
            foreach (ChildForm _CF in SelectedPanels)
                MovePanel(false, _CF);
            MainFrame?.UndoManager?.BatchEnd();
        }

        /// <summary>
        /// Controls index 0 is the front; the back is Controls.Count - 1, which also places the
        /// panel behind the bar dock controls and the placeholder. Panels is reordered to match,
        /// and an undo item is recorded only when the index really changes. Example: a panel at
        /// index 2 of 6 sent to the back moves to index 5 and to position 0 of Panels.
        /// </summary>
        public void MovePanel(bool Top, ChildForm p)
        {
            if (p == null)
                return;
            int cur = Controls.GetChildIndex(p);
            int desired = Top ? 0 : Controls.Count - 1;
            if (cur != desired)
            {
                Controls.SetChildIndex(p, desired);
                Panels.Remove(p);
                if (Top)
                    Panels.Add(p);
                else
                    Panels.Insert(0, p);
                IsDirty = true;

                if (MainFrame.UndoManager != null)
                    MainFrame.UndoManager.Add(new UndoPanelMoveFrontBack(p, desired, cur));
            }
        }

        /// <summary>
        /// Every prompt in this form uses the main frame's title.
        /// </summary>
        DialogResult MessageBox(string Msg, MessageBoxButtons btns = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            return DevExpress.XtraEditors.XtraMessageBox.Show(Msg, MainFrame.MessageBoxTitle, btns, icon);
        }

        /// <summary>
        /// Only user-initiated closes are checked. A startup layout that was not opened by message
        /// cannot be closed while the application is read-only or the user lacks "AP: Manage
        /// Layouts". A dirty layout then prompts Yes/No/Cancel (SkipCloseMessage counts as No):
        /// Cancel keeps it open, No closes without saving, and Yes saves, keeping the window open
        /// if the save fails.
        /// </summary>
        private void LayoutForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                if (LoadOnStartup && !OpenedByMessage)
                {
                    // only users allowed to manage layouts may close a startup layout
                    if (MainFrame.ReadOnly || !Shared.SecurityHelper.CheckMenu("AP: Manage Layouts"))
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                if (IsDirty)
                {
                    DialogResult dr = SkipCloseMessage ? DialogResult.No : MessageBox(Shared.Resources.LayoutCloseWarning, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (DialogResult.Cancel == dr)
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (DialogResult.Yes == dr)
                    {
                        bool bCheckExisting = true;
                        // An unnamed layout needs a name first; the loop repeats the dialog until
                        // the user picks a file in the default folder whose name does not resolve
                        // to an external layout, or cancels, which aborts the close.
                        if (string.IsNullOrEmpty(FileName))
                        {
                            SaveFileDialog sfd = new SaveFileDialog();
                            string s = NameToFilePath(false, GetDefaultFileName());
                            sfd.InitialDirectory = Path.GetDirectoryName(s);
                            while (true)
                            {
                                sfd.FileName = Path.GetFileName(s);
                                if (DialogResult.OK != sfd.ShowDialog())
                                {
                                    e.Cancel = true;
                                    return;
                                }
                                // NameToFilePath derives the path from the name alone, so a file
                                // chosen in another folder could not be saved there and is
                                // refused.
                                if (sfd.InitialDirectory != Path.GetDirectoryName(sfd.FileName))
                                    MessageBox(Shared.Resources.LayoutCantChangeSaveDirectory);
                                else if (IsExternalFilePath(NameToFilePath(true, Path.GetFileNameWithoutExtension(sfd.FileName))))
                                    MessageBox(Shared.Resources.LayoutNameExternal);
                                else
                                    break;
                            }

                            FileName = Path.GetFileNameWithoutExtension(sfd.FileName);
                            // The save dialog already dealt with overwriting, so Save skips its
                            // own existing-file prompt.
                            bCheckExisting = false;
                        }
                        if (!Save(bCheckExisting))
                            e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// The main frame is told to record layout info when a dirty layout not opened by message
        /// closes, or when the user closes a startup layout.
        /// </summary>
        private void LayoutForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (MainFrame != null)
            {
                bool bSaveInfo = false;
                if (IsDirty && !OpenedByMessage)
                    bSaveInfo = true;
                else if (e.CloseReason == CloseReason.UserClosing && LoadOnStartup)
                    bSaveInfo = true;
                MainFrame.LayoutClosed(this, bSaveInfo);
            }
        }

        private void Panel_Changed(object sender, EventArgs e)
        {
            IsDirty = true;
        }

        private void menuRename_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var panel = _TargetPanel;
            if (panel != null)
                this.renamePanel.BeginRename(panel);
        }

        /// <summary>
        /// Serialization entry point: Read loads from the node, otherwise the layout writes itself
        /// into it.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            if (Read)
                LoadFromXml(node);
            else
                SaveToXml(node);
        }

        /// <summary>
        /// Checks, without opening the layout, whether the app will accept every panel type listed
        /// under Panels/Panel/Type. It keeps scanning after a refusal, so Errors collects a message
        /// for each refused single-instance type; refusals of other types only affect the result.
        /// </summary>
        public static bool CanOpen(Shared.IConsoleApp App, string LayoutName, XmlNode Layout, List<object> Errors = null)
        {
            XmlNodeList types = Layout.SelectNodes("Panels/Panel/Type");
            bool ret = true;
            foreach (var type in types)
            {
                string PanelType = ((XmlNode)type).InnerText.Trim();
                if (!App.CanAddPanel(PanelType, true))
                {
                    ret = false;
                    if (Errors != null)
                    {
                        Type t = null;
                        string Name = "";
                        bool SingleInstance = false;
                        int MaxInstances = 0;
                        PanelItem.GetPanelTypeInfo(PanelType, ref t, ref Name, ref SingleInstance, ref MaxInstances);
                        if (SingleInstance)
                            Errors.Add(string.Format(Shared.Resources.ERR_MULTIPLE_SINGLEINSTANCE_PANEL, Name));
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Gate before any new panel: requires "AP: Manage Panels" and at most 200 panels per
        /// layout; reaching the cap shows a message.
        /// </summary>
        bool CheckAddPanel()
        {
            if (!HasPermission("AP: Manage Panels"))
                return false;

            if (Panels.Count >= 200)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(Shared.Resources.MAX_PANELS_PER_LAYOUT, 200), MainFrame.MessageBoxTitle, MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// An unknown type is refused without a message. Otherwise matching registered panels are
        /// counted by assembly-qualified name; MaxInstances starts at Int32.MaxValue, so a type
        /// that does not lower it is unlimited. Example: MaxInstances 1 with one instance present
        /// shows the limit message and returns false.
        /// </summary>
        public bool CheckInstanceLimit(string strPanelType)
        {
            Type T = null;
            string Name = "";
            bool SingleInstance = false;
            int MaxInstances = Int32.MaxValue;
            if (!PanelItem.GetPanelTypeInfo(strPanelType, ref T, ref Name, ref SingleInstance, ref MaxInstances))
                return false;

            if (GetPanelTypeCount(strPanelType) >= MaxInstances)
            {
                string sMsg = string.Format(Shared.Resources.PANEL_TYPE_LIMIT_REACHED, MaxInstances, Name);
                XtraMessageBox.Show(this, sMsg, Shared.AppInfo.Name);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Treats the selected type string as a template file path: a &lt;Panels&gt; root yields
        /// its &lt;Panel&gt; children, otherwise top-level &lt;Panel&gt; nodes are returned. Any
        /// load error, such as the string being a plain type name, gives null, which callers take
        /// to mean a normal panel type.
        /// </summary>
        XmlNodeList ReadPanelNodes(string sFileName)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(sFileName);
                XmlNode node = doc.SelectSingleNode("Panels");
                return node != null ? node.SelectNodes("Panel") : doc.SelectNodes("Panel");
            }
            catch (Exception e)
            {
                // could always just be a regular panel
            }
            return null;
        }

        /// <summary>
        /// Returns null when adding is not allowed or the selector is cancelled. For a template
        /// each &lt;Panel&gt; node has its type read and IDs renumbered, and nodes over the
        /// instance limit or refused by the main frame are skipped; otherwise one panel of the
        /// chosen type is created.
        /// </summary>
        public List<ChildForm> AddPanel()
        {
            var result = new List<ChildForm>();
            if (!CheckAddPanel())
                return null;
            PanelSelect ps = new PanelSelect(MainFrame);
            if (System.Windows.Forms.DialogResult.OK != ps.ShowDialog())
                return null;

            XmlNodeList panels = ReadPanelNodes(ps.SelectedType);
            if (panels != null)
            {
                foreach (XmlNode node in panels)
                {
                    string sType = "";
                    LoadPanelTemplate(node, true, ref sType);
                    if (CheckInstanceLimit(sType) && MainFrame.CanAddPanel(sType, true))
                    {
                        var panel = AddPanel(sType, node);
                        result.Add(panel);
                    }
                }
            }
            else
            {
                if (!CheckInstanceLimit(ps.SelectedType))
                    return null;
                var panel = AddPanel(ps.SelectedType, null);
                if (panel != null)
                    result.Add(panel);
            }
            return result;
        }

        /// <summary>
        /// Renumbers every APID element below the panel whose text ends in '#' and has at least one
        /// character before it, taking the next free number per base name. Example: with "Pump"
        /// mapped to 3, "Pump#" becomes "Pump4" and a second "Pump#" becomes "Pump5"; an unmapped
        /// "Valve#" becomes "Valve0". A lone "#" is left untouched.
        /// </summary>
        void FixupPanelIDs(XmlNode Panel, Dictionary<string, int> mapIDToNum)
        {
            XmlNodeList apids = Panel.SelectNodes(".//APID");
            foreach (XmlNode apid in apids)
            {
                string sID = apid.InnerText;
                if (sID.Length >= 2 && '#' == sID[sID.Length - 1])
                {
                    string sText = sID.Substring(0, sID.Length - 1);
                    int idxID = -1;
                    if (mapIDToNum.ContainsKey(sText))
                        idxID = mapIDToNum[sText];
                    mapIDToNum[sText] = ++idxID;
                    apid.InnerText = sText + idxID.ToString();
                }
            }
        }

        /// <summary>
        /// True only for an existing file whose extension is .panel, compared case-insensitively.
        /// </summary>
        bool IsPanelTemplate(string PanelType)
        {
            if (!File.Exists(PanelType) || !Path.GetExtension(PanelType).Equals(".panel", StringComparison.InvariantCultureIgnoreCase))
                return false;

            return true;
        }

        /// <summary>
        /// Reads the panel's Type and, when asked, rewrites '#'-terminated IDs in place, so the
        /// same XML node then carries the final IDs into AddPanel. The counter map is seeded from
        /// IDs already known to AutomatedProperties.
        /// </summary>
        void LoadPanelTemplate(XmlNode Node, bool FixupPanelIDs, ref string PanelType)
        {
            PanelType = Shared.Xml.ReadChildElement<string>(Node, "Type", "");
           
            if (FixupPanelIDs)
            {
                // for each AutomatedProperty with IsID==true, we want to replace the ID ending in '#' with a unique number
                Dictionary<string, int> mapIDToNum = new Dictionary<string, int>();
                Console.Shared.AutomatedProperties.GetIDsForIncrement(mapIDToNum);
                this.FixupPanelIDs(Node, mapIDToNum);
            }

        }

        /// <summary>
        /// Creates the panel control from its type name and, when an XML node is given, loads its
        /// Properties element. Errors in that first stage are swallowed, leaving the control null
        /// or partly loaded, and a type refused by CanAddPanel returns null. The ChildForm is then
        /// built, wired for closing, moving, resizing and context menus, added to Panels and to the
        /// front of Controls, filled with the control, and positioned from the XML or given a
        /// default size.
        /// </summary>
        public ChildForm AddPanel(string PanelType, XmlNode Panel)
        {
            ChildForm cfChild = null;
            UserControl c = null;
            XmlNode node = null;
            try
            {
                if (!MainFrame.CanAddPanel(PanelType, false))
                    return null;

                c = Activator.CreateInstance(PanelItem.GetPanelType(PanelType)) as UserControl;

                if (Panel != null)
                {
                    // Select "Properties" node
                    node = Panel.SelectSingleNode("Properties");

                    if (c is Shared.IXmlNodeSerialize)
                        (c as Shared.IXmlNodeSerialize).ReadWrite(true, node);
                }
            }
            catch (Exception e)
            {
            }

            try
            {
                cfChild = new ChildForm()
                {
                    TopLevel = false
                };
                cfChild.FormClosing += new FormClosingEventHandler(Panel_Closing);
                cfChild.Move += new EventHandler(Panel_Move);
                cfChild.LocationChanged += Panel_Changed;
                cfChild.SizeChanged += Panel_Changed;
                cfChild.ContextMenu += new EventHandler(Panel_ContextMenu);

                // Only design mode re-shows hidden panels while invisible panels are being
                // displayed.
                if (Shared.AppInfo.DesignMode)
                    cfChild.VisibleChanged += new EventHandler(Panel_VisibleChanged);

                // Without edit rights the frame is fixed and cannot be dragged; in a read-only
                // application its close and help buttons are removed as well.
                if (MainFrame.ReadOnly || !HasPermission("AP: Manage Panels"))
                {
                    cfChild.FormBorderStyle = FormBorderStyle.FixedDialog;
                    cfChild.Movable = false;
                }

                if (MainFrame.ReadOnly)
                {
                    cfChild.CloseBox = false;
                    cfChild.HelpButton = false;
                }

                {
                    var panel = c as Shared.ConsolePanelBase;
                    if (panel != null)
                        panel.DisplayName = Shared.Xml.ReadChildElement<string>(Panel, "DisplayName", "Panel" + (ConsolePanels.Count + 1));
                }
                Panels.Add(cfChild);

                Controls.Add(cfChild);
                Controls.SetChildIndex(cfChild, 0);
                cfChild.Show();

                // The control is installed only after the frame is shown and in Controls.
                cfChild.UpdatePanel(c, node);
                cfChild.UpdateFrame();

                if (Panel != null)
                {
                    node = Panel.SelectSingleNode("Position");
                    if (node != null)
                        Shared.Xml.RestoreFormBounds(cfChild, node);
                }
                else
                {
                    int width = 0;
                    int height = 0;
                    // Console.BarPanel types, matched by name prefix ignoring case, start at 175
                    // by 150 when created without XML; other types keep their own default size.
                    if (PanelType.StartsWith("Console.BarPanel", StringComparison.OrdinalIgnoreCase))
                    {
                        width = 175;
                        height = 150;
                    }
                    if (width > 0 && height > 0)
                        cfChild.SetDesktopBounds(cfChild.Location.X, cfChild.Location.Y, width, height);
                }

                MainFrame.UpdatePanelBackground(cfChild);
            }

            catch (Exception e)
            {
                throw e;
            }
            return cfChild;
        }

        /// <summary>
        /// While invisible panels are shown, a panel marked not ParentVisible is forced visible
        /// again whenever its visibility changes.
        /// </summary>
        void Panel_VisibleChanged(object sender, EventArgs e)
        {
            ChildForm child = sender as ChildForm;
            Shared.ConsolePanelBase panel = child.Panel as Shared.ConsolePanelBase;
            if (panel != null && ShowInvisiblePanels && !panel.ParentVisible)
                child.Visible = ShowInvisiblePanels;
        }

        /// <summary>
        /// Moves the rest of the selection along with a panel being dragged interactively: each
        /// other selected panel goes to its snapshot position plus the dragged panel's offset,
        /// clamped at zero. Example: dragged panel from (100,100) to (130,90) gives an offset of
        /// (30,-10), so a panel snapshotted at (10,5) goes to (40,-5), clamped to (40,0).
        /// </summary>
        void Panel_Move(object sender, EventArgs e)
        {
            if (Shared.AppInfo.DesignMode)
            {
                ChildForm child = sender as ChildForm;
                if (child == null)
                    return;
                if (!child.InteractivelyMovingResizing)
                    return;
                Size delta = new Size(child.Location.X - child.DragBoundsStart.X, child.Location.Y - child.DragBoundsStart.Y);
                foreach (var Panel in SelectedPanels)
                {
                    if (child != Panel)
                    {
                        Point loc = Panel.DragBoundsStart.Location + delta;
                        loc.X = Math.Max(0, loc.X);
                        loc.Y = Math.Max(0, loc.Y);
                        Panel.Location = loc;
                    }
                }
            }
        }

        /// <summary>
        /// Refuses to close without edit rights. Closes caused by the owner or by application exit
        /// skip the bookkeeping. Otherwise, if the main frame allows it, the panel is unregistered
        /// and announced as removed; in design mode the close is cancelled and the panel merely
        /// hidden so an undo item can restore the same ChildForm, while at runtime the close goes
        /// ahead.
        /// </summary>
        void Panel_Closing(object sender, FormClosingEventArgs e)
        {
            if (MainFrame.ReadOnly || !HasPermission("AP: Manage Panels"))
            {
                e.Cancel = true;
                return;
            }

            if ((e.CloseReason != CloseReason.FormOwnerClosing) && (e.CloseReason != CloseReason.ApplicationExitCall))
            {
                if (MainFrame.CanClosePanel())
                {
                    IsDirty = true;
                    ChildForm child = sender as ChildForm;
                    Panels.Remove(child);
                    RemoveConsolePanel(child.Panel as Shared.IConsolePanel);
                    MainFrame.OnPanelRemoved(child.Panel);

                    if (Shared.AppInfo.DesignMode && e.CloseReason != CloseReason.ApplicationExitCall)
                    {
                        MainFrame.UndoManager?.Add(new UndoPanelAddRemove(this, child, true));
                        e.Cancel = true;
                        child.Hide();
                    }
                }
                else
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Called with null event args when invoked in code, which turns on the permission alert.
        /// Records the target panel and gives read-only panels no menu. In design mode align and
        /// same-size need at least two selected panels and spacing at least three; at runtime those
        /// sub-menus are hidden.
        /// </summary>
        public void Panel_ContextMenu(object sender, EventArgs e)
        {
            bool ShowAlert = e == null;
            if (!HasPermissionEx("AP: Modify Panel Properties", ShowAlert))
                return;

            _TargetPanel = sender as ChildForm;
            Shared.IConsolePanel panel = Shared.PanelHelper.GetPanelUserControl(_TargetPanel) as Shared.IConsolePanel;
            if (panel.ReadOnly)
                return;

            if (Shared.AppInfo.DesignMode)
            {
                menuAlign.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                int cSel = SelectedPanels.Count;
                menuAlignLeft.Enabled = cSel > 1;
                menuAlignCenter.Enabled = cSel > 1;
                menuAlignRight.Enabled = cSel > 1;
                menuAlignTop.Enabled = cSel > 1;
                menuAlignMiddle.Enabled = cSel > 1;
                menuAlignBottom.Enabled = cSel > 1;

                menuMakeSameSize.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                menuMakeSameSizeWidth.Enabled = cSel > 1;
                menuMakeSameSizeHeight.Enabled = cSel > 1;
                menuMakeSameSizeBoth.Enabled = cSel > 1;

                menuSpaceEvenly.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                menuSpaceEvenlyAcross.Enabled = cSel > 2;
                menuSpaceEvenlyDown.Enabled = cSel > 2;
            }
            else
            {
                menuAlign.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                menuMakeSameSize.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                menuSpaceEvenly.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }

            MainFrame.FillDuplicateMenu(menuDuplicate, menuDuplicate_ItemClick, this);

            Shared.PopupHelper.ShowPanelPopupMenu(panel, popupMenu1);
        }

        /// <summary>
        /// Opens the main frame's property editor for the right-clicked panel's control, titled
        /// with the frame's text.
        /// </summary>
        private void menuProperties_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!HasPermission("AP: Modify Panel Properties"))
                return;

            var CF = _TargetPanel;
            if (CF == null)
                return;

            Control panel = Shared.PanelHelper.GetPanelUserControl(CF);
            if (panel == null)
                return;

            MainFrame.PanelProperties(panel, CF.Text);
        }

        /// <summary>
        /// Writes the layout settings first, then one &lt;Panel&gt; per entry in Panels order
        /// inside a &lt;Panels&gt; element, the shape LoadFromXml reads back.
        /// </summary>
        private void SaveToXml(XmlNode Layout)
        {
            XmlDocument doc = Layout.OwnerDocument;

            Shared.Xml.WriteChildElement(Layout, "WallpaperFile", WallpaperFile);
            Shared.Xml.WriteChildElement(Layout, "WallpaperSizeMode", WallpaperSizeMode);
            Shared.Xml.WriteChildElement(Layout, "DisplayName", DisplayName);
            Shared.Xml.WriteChildElement(Layout, "CircuitID", CircuitID);
            Shared.Xml.WriteChildElement(Layout, "DefaultLayout", DefaultLayout);
            Shared.Xml.ReadWritePropertyElement(false, Layout, this, "LoadOnStartup", true);
            Shared.Xml.ReadWritePropertyElement(false, Layout, this, "Dockable", true);
            Shared.Xml.ReadWritePropertyElement(false, Layout, this, "ModifyPropertiesGroup", "");
            Shared.Xml.ReadWritePropertyElement(false, Layout, this, "ShowPanelBorder", _ShowPanelBorder);
            Shared.Xml.ReadWritePropertyElement(false, Layout, this, "SnapGridSpacing", _SnapGridSpacing);
            Shared.Xml.ReadWritePropertyElement(false, Layout, this, "MaxSize", _MaxSize);

            XmlElement Panels = doc.CreateElement("Panels");

            foreach (ChildForm p in this.Panels)
            {
                XmlElement Panel = doc.CreateElement("Panel");
                SavePanelToXml(Panel, p);
                Panels.AppendChild(Panel);
            }
            Layout.AppendChild(Panels);
        }

        /// <summary>
        /// Per-panel element: Type holds the assembly-qualified name, then Position, DisplayName,
        /// ParentVisible and GroupID for ConsolePanelBase panels, and Properties for controls that
        /// serialize themselves. AddPanel(type, node) reads these same children, and the clipboard
        /// and templates reuse the format.
        /// </summary>
        void SavePanelToXml(XmlElement Panel, ChildForm p)
        {
            XmlDocument doc = Panel.OwnerDocument;
            Control ctrl = Shared.PanelHelper.GetPanelUserControl(p);
            Type t = ctrl.GetType();
            Shared.Xml.WriteChildElement(Panel, "Type", t.AssemblyQualifiedName);

            XmlElement Position = Shared.Xml.SaveFormBounds(p, doc);
            Panel.AppendChild(Position);

            Shared.Xml.WriteChildElement(Panel, "DisplayName", p.DisplayName);

            Shared.ConsolePanelBase panel = ctrl as Shared.ConsolePanelBase;
            if (panel != null)
            {
                Shared.Xml.WriteChildElement(Panel, "ParentVisible", panel.ParentVisible);
                Shared.Xml.WriteChildElement(Panel, "GroupID", panel.GroupID);
            }

            Shared.IXmlNodeSerialize ns = ctrl as Shared.IXmlNodeSerialize;
            if (ns != null)
            {
                XmlNode node = doc.CreateElement("Properties");
                ns.ReadWrite(false, node);
                Panel.AppendChild(node);
            }
        }

        /// <summary>
        /// Reads layout settings, creates panels up to the 200-panel cap (reporting an overflow
        /// once), applies the circuit, and finally clears each panel's own dirty flag. An empty
        /// CircuitID falls back to the circuit at index 0. The local DisplayName shadows the
        /// property and is applied only when non-empty, so the title otherwise uses FileName. The
        /// result is always true.
        /// </summary>
        public bool LoadFromXml(XmlNode Layout)
        {
            string DisplayName = Shared.Xml.ReadChildElement<string>(Layout, "DisplayName", "");
            CircuitID = Shared.Xml.ReadChildElement<string>(Layout, "CircuitID", "");
            string sDefaultLayout = Shared.Xml.ReadChildElement<string>(Layout, "DefaultLayout", "False");
            DefaultLayout = Convert.ToBoolean(sDefaultLayout);                
            WallpaperFile = Shared.Xml.ReadChildElement<string>(Layout, "WallpaperFile", "");
            WallpaperSizeMode = Shared.Xml.ReadChildElement<ImageLayout>(Layout, "WallpaperSizeMode", ImageLayout.None);
            Shared.Xml.ReadWritePropertyElement(true, Layout, this, "LoadOnStartup", true);
            Shared.Xml.ReadWritePropertyElement(true, Layout, this, "Dockable", true);
            Shared.Xml.ReadWritePropertyElement(true, Layout, this, "ModifyPropertiesGroup", "");
            Shared.Xml.ReadWritePropertyElement(true, Layout, this, "ShowPanelBorder", true);
            // Snap grid display and snapping are both switched on at each load, whatever the file
            // contains.
            _ShowSnapGrid = _SnapToGrid = true;
            Shared.Xml.ReadWritePropertyElement(true, Layout, this, "SnapGridSpacing", _SnapGridSpacing);
            Shared.Xml.ReadWritePropertyElement(true, Layout, this, "MaxSize", _MaxSize);

            if (CircuitID.Length == 0)
                CircuitID = Shared.BcTS.GetCircuitIDFromIndex(0);

            if (!string.IsNullOrEmpty(DisplayName))
                this.DisplayName = DisplayName;

            bool IsTooManyPanelsError = false;
            if (Layout != null)
            {
                XmlNodeList panels = Layout.SelectNodes("Panels/Panel");
                foreach (XmlElement e in panels)
                {
                    if (this.Panels.Count >= 200)
                    {
                        IsTooManyPanelsError = true;
                        break;
                    }

                    XmlElement type = e.SelectSingleNode("Type") as XmlElement;
                    if (type != null)
                    {
                        string PanelType = type.InnerText;
                        AddPanel(PanelType, e);
                    }
                }
            }

            if (IsTooManyPanelsError)
                MainFrame._MsgNotify(string.Format(Shared.Resources.MAX_PANELS_PER_LAYOUT, 200), Shared.MsgLog.eMsgType.MSGLOG_TYPE_ERROR);

            SetCircuit(CircuitID);

            foreach (ChildForm f in this.Panels)
            {
                Control panel = Shared.PanelHelper.GetPanelUserControl(f);
                Shared.IConsolePanel cp = panel as Shared.IConsolePanel;
                if (cp != null)
                {
                    cp.IsDirty = false;
                }
            }

            return true;
        }

        /// <summary>
        /// Skipped while the scroll thumb is dragged; panels are walked under the list lock.
        /// </summary>
        public void OnUpdateData()
        {
            if (SuspendUpdate)
                return;

            lock (ConsolePanels)
            {
                foreach (Shared.IConsolePanel ICP in ConsolePanels)
                    ICP.OnUpdateData();
            }
        }

        /// <summary>
        /// Each panel's UI refresh is timed under the key "Panel." plus that panel's ToString text.
        /// </summary>
        public void OnUpdateUI()
        {
            if (SuspendUpdate)
                return;

            lock (ConsolePanels)
            {
                foreach (Shared.IConsolePanel ICP in ConsolePanels)
                {
                    var strKey = string.Format("Panel.{0}", ICP.ToString());
                    PerfLog.Start(strKey);
                    ICP.OnUpdateUI();
                    PerfLog.End(strKey);
                }
            }
        }

        public void SendPanelMessage(string Message)
        {
            lock (ConsolePanels)
            {
                foreach (Shared.IConsolePanel ICP in ConsolePanels)
                    ICP.OnMessage(Message);
            }
        }

        /// <summary>
        /// Only panels implementing IUpdateHandles are asked to refresh.
        /// </summary>
        public void RefreshHandles()
        {
            foreach (Shared.IConsolePanel ICP in ConsolePanels)
            {
                Shared.IUpdateHandles IUH = ICP as Shared.IUpdateHandles;
                if (IUH != null)
                    IUH.UpdateHandles();
            }
        }

        /// <summary>
        /// Uses DisplayName or, if empty, FileName, translated, and appends the circuit in
        /// parentheses. Example: DisplayName "Main" (unchanged by translation) with CircuitID "C1"
        /// gives the title "Main (C1)".
        /// </summary>
        public void UpdateLayoutTitle()
        {
            string sLayoutName = DisplayName;
            if (string.IsNullOrEmpty(sLayoutName))
                sLayoutName = FileName;

            sLayoutName = Shared.Translate.TranslateString(sLayoutName);

            if (CircuitID.Length > 0)
                sLayoutName += " (" + CircuitID + ")";

            this.Text = sLayoutName;
            Invalidate();
        }

        /// <summary>
        /// Stores the circuit, pushes its index to each registered panel and retitles the window.
        /// </summary>
        public void SetCircuit(string CirID)
        {
            CircuitID = CirID;
            int iCircuit = Shared.BcTS.GetCircuitIndex(CircuitID);
            foreach (Shared.IConsolePanel iCP in ConsolePanels)
                iCP.CircuitIndex = iCircuit;
            UpdateLayoutTitle();
        }

        /// <summary>
        /// Null and already-registered panels are ignored.
        /// </summary>
        public void AddConsolePanel(Shared.IConsolePanel cp)
        {
            if (cp == null)
                return;
            lock (ConsolePanels)
            {
                if (!ConsolePanels.Contains(cp))
                    ConsolePanels.Add(cp);
            }
        }

        public void RemoveConsolePanel(Shared.IConsolePanel cp)
        {
            lock (ConsolePanels)
            {
                ConsolePanels.Remove(cp);
            }
        }

        /// <summary>
        /// Case-insensitive match against the full assembly-qualified name, so a short type name
        /// never matches.
        /// </summary>
        bool IsPanelOfType(Shared.IConsolePanel cp, string strPanelType)
        {
            return string.Compare(cp.GetType().AssemblyQualifiedName, strPanelType, true) == 0;
        }

        public int GetPanelTypeCount(string strPanelType)
        {
            int nMatch = 0;
            foreach (Shared.IConsolePanel cp in ConsolePanels)
            {
                if (IsPanelOfType(cp, strPanelType))
                    ++nMatch;
            }
            return nMatch;
        }

        /// <summary>
        /// Example: DisplayName "{Pumps}" gives "Pumps"; an empty DisplayName falls back to the
        /// original file name.
        /// </summary>
        string GetDefaultFileName()
        {
            string sFileName = DisplayName.Replace("{", "").Replace("}", "");
            if (string.IsNullOrEmpty(sFileName))
                sFileName = _OriginalFileName;
            return sFileName;
        }

        /// <summary>
        /// Both ref values are reset first. An unnamed layout derives its name and path, fails when
        /// the path lies in the external folder, and reports Exists when checking is on and the
        /// file is already there. A named layout only gets the external check, and Name stays
        /// empty.
        /// </summary>
        public FileAlreadyExistsResult FileAlreadyExists(bool CheckExisting, ref string Name, ref string FilePath)
        {
            FilePath = "";
            Name = "";
            if (string.IsNullOrEmpty(FileName))
            {
                Name = GetDefaultFileName();

                FilePath = NameToFilePath(true, Name);
                if (IsExternalFilePath(FilePath))
                    return FileAlreadyExistsResult.Fail;

                if (CheckExisting && File.Exists(FilePath))
                    return FileAlreadyExistsResult.Exists;
            }
            else
            {
                FilePath = NameToFilePath(true, FileName);
                if (IsExternalFilePath(FilePath))
                    return FileAlreadyExistsResult.Fail;
            }

            return FileAlreadyExistsResult.Success;
        }

        public DialogResult PromptFileAlreadyExists(string Name)
        {
            string s = string.Format(Shared.Resources.LayoutForm_FileExists, Name);
            return MessageBox(s, MessageBoxButtons.OKCancel);
        }

        /// <summary>
        /// Fail stops the save, and Exists asks the user, stopping on Cancel. After a successful
        /// first save the derived name becomes FileName.
        /// </summary>
        public bool Save(bool CheckExisting = true)
        {
            string FilePath = "";
            string Name = "";

            FileAlreadyExistsResult Result = FileAlreadyExists(CheckExisting, ref Name, ref FilePath);

            if (FileAlreadyExistsResult.Fail == Result)
                return false;

            if (FileAlreadyExistsResult.Exists == Result && DialogResult.Cancel == PromptFileAlreadyExists(Name))
                return false;

            bool Success = Save(FilePath);
            if (Success && string.IsNullOrEmpty(FileName))
                FileName = Name;

            return Success;
        }

        /// <summary>
        /// Scrolls to the origin first so saved positions are unscrolled. When not overwriting, the
        /// existing file is loaded to keep its Position element, and an unreadable file is treated
        /// as new. The Layout element is rebuilt from scratch; a floating layout being overwritten
        /// saves its own bounds and a Maximized marker. Preview images are written only outside
        /// design mode and only when the layout was dirty, which is captured before serializing.
        /// Any exception makes the result false.
        /// </summary>
        public bool Save(string FilePath, bool OverwriteExisting = true)
        {
            bool bResult = false;
            try
            {
                AutoScrollPosition = new Point(0, 0);

                XmlDocument doc = new XmlDocument();
                XmlNode PositionNode = null;
                bool IsNew = false;
                if (!OverwriteExisting)
                {
                    try
                    {
                        doc.Load(FilePath);
                    }
                    catch
                    {
                        IsNew = true;
                    }
                }

                if (OverwriteExisting || IsNew)
                {
                    doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
                }
                else
                {
                    PositionNode = doc.SelectSingleNode("Layout/Position");
                    if (PositionNode != null)
                        PositionNode.ParentNode.RemoveChild(PositionNode);
                }

                var node = doc.SelectSingleNode("Layout");
                if (node != null)
                    doc.RemoveChild(node);

                node = doc.CreateElement("Layout");
                var save = IsDirty;
                ReadWrite(false, node);

                if (OverwriteExisting && MainFrame.IsLayoutFloating(this))
                {
                    PositionNode = Shared.Xml.SaveFormBounds(this, doc);
                    if (WindowState == FormWindowState.Maximized)
                        PositionNode.AppendChild(doc.CreateElement("Maximized"));
                }

                if (PositionNode != null)
                    node.AppendChild(PositionNode);

                doc.AppendChild(node);

                doc.Save(FilePath);
                if (!Shared.AppInfo.DesignMode)
                {
                    if (save)
                    {
                        Image preview = null;
                        SaveThumbnail(FilePath, ref preview);
                        preview?.Dispose();
                    }
                }
                bResult = true;
            }
            catch (Exception e)
            {
            }
            return bResult;
        }

        /// <summary>
        /// Null means the INI has not been read yet; an empty string means no external folder is
        /// configured.
        /// </summary>
        static string __ExternalFolder;
        static string _ExternalFolder
        {
            get
            {
                if (__ExternalFolder == null)
                    __ExternalFolder = Shared.INI.Read("ExternalFolder", "", "");
                return __ExternalFolder;
            }
        }

        bool _External = false;
        public bool External
        {
            get
            {
                return _External;
            }

            set
            {
                _External = value;
            }
        }

        /// <summary>
        /// A case-sensitive prefix test against the external folder; with no folder configured
        /// nothing is external.
        /// </summary>
        public static bool IsExternalFilePath(string FilePath)
        {
            if (string.Empty == _ExternalFolder)
                return false;
            return FilePath.StartsWith(_ExternalFolder);
        }

        /// <summary>
        /// The external copy is returned only when checking is requested and the file exists there;
        /// otherwise the path comes from INI.Read with a "$SUPPORTDIR\Layouts\&lt;name&gt;.layout"
        /// default. Example: "Main" resolves to the external Layouts\Main.layout only if that file
        /// exists.
        /// </summary>
        public static string NameToFilePath(bool CheckExternalFolder, string Name)
        {
            if (CheckExternalFolder && !string.IsNullOrEmpty(_ExternalFolder))
            {
                string ExternalFilePath = Path.Combine(_ExternalFolder + "\\Layouts\\", Name + ".layout");
                if (File.Exists(ExternalFilePath))
                    return ExternalFilePath;
            }
            return Shared.INI.Read(null, "$SUPPORTDIR\\Layouts\\" + Name + ".layout", "");
        }

        /// <summary>
        /// Parsed lazily from the INI text "width,height", defaulting to "800,600". Empty text
        /// means no large preview (null), and text that fails to parse, such as a value without a
        /// comma, falls back to 800 by 600. Whitespace around the numbers is accepted, so "1024,
        /// 768" gives 1024 by 768. Setting null clears the cached text, so the next read parses the
        /// INI again.
        /// </summary>
        static public System.Drawing.Size? LayoutPreviewLargeSize
        {
            get
            {
                if (_LayoutPreviewLargeSizeText == null)
                {
                    _LayoutPreviewLargeSizeText = Shared.INI.Read("LayoutPreviewLargeSize", "800,600", "").Trim();
                    if (string.IsNullOrEmpty(_LayoutPreviewLargeSizeText))
                    {
                        _LayoutPreviewLargeSize = null;
                    }
                    else
                    {
                        var size = new Size(800, 600);
                        try
                        {
                            int iComma = _LayoutPreviewLargeSizeText.IndexOf(",");
                            int iWidth = Int32.Parse(_LayoutPreviewLargeSizeText.Substring(0, iComma));
                            int iHeight = Int32.Parse(_LayoutPreviewLargeSizeText.Substring(iComma + 1));
                            size.Width = iWidth;
                            size.Height = iHeight;
                        }
                        catch (Exception e)
                        {
                        }
                        _LayoutPreviewLargeSize = size;
                    }
                }
                return _LayoutPreviewLargeSize;
            }
            set
            {
                _LayoutPreviewLargeSize = value;
                if (!_LayoutPreviewLargeSize.HasValue)
                    _LayoutPreviewLargeSizeText = null;
            }
        }

        static string _LayoutPreviewLargeSizeText = null;
        static Size? _LayoutPreviewLargeSize = null;

        /// <summary>
        /// Renders the layout to PNG previews beside the layout file: a 159 by 79 "layout.png" and,
        /// when a large size is configured, a "layout.large.png" at that size or at the form's full
        /// size when a configured dimension is zero or negative. Path.ChangeExtension turns
        /// "Main.layout" into "Main.layout.png". The first image is handed back through _Preview,
        /// replacing and disposing any earlier one, and the result is true if any file was written.
        /// </summary>
        public bool SaveThumbnail(string FilePath, ref Image _Preview)
        {
            bool bResult = false;

            /*
             * Need to make the form large enough to create an image for every panel... We do this by re-parenting
             * us to a temporary panel with an AutoSize property.  This has the effect of growing the form to its
             * preferred size.  After that, clean up by re-parenting back....
            */

            bool need_resize = PreferredSize.Width > Width || PreferredSize.Height > Height;

            Form parent_form = MdiParent;
            Control parent_control = null;

            bool orig_AutoSize = false;
            int orig_pos = -1;
            bool orig_ShowSnapGrid = false;
            bool orig_ShowInvisiblePanels = false;

            // When panels extend past the form, it is re-parented into a temporary AutoSize panel
            // so it grows to show them all; redraw of the real parent is suspended and snap grid
            // and invisible panels are turned off for the capture.
            if (need_resize)
            {
                parent_control = Parent;
                orig_pos = parent_control.Controls.GetChildIndex(this);
                orig_AutoSize = this.AutoSize;

                orig_ShowSnapGrid = ShowSnapGrid;
                orig_ShowInvisiblePanels = ShowInvisiblePanels;

                Shared.SetRedraw.Suspend(parent_control);

                Panel temp_parent = new Panel();
                temp_parent.AutoSize = true;
                AutoSize = true;

                ShowSnapGrid = false;
                ShowInvisiblePanels = false;

                if (parent_form != null)
                    parent_form.RemoveOwnedForm(this);

                temp_parent.Controls.Add(this);
            }

            int cThumbnails = 1;
            Size? maxSize = LayoutPreviewLargeSize;
            bool bOriginalSizeLarge = false;
            if (maxSize != null)
            {
                // A configured size with any dimension zero or negative means the large preview
                // keeps the form's own size.
                bOriginalSizeLarge = maxSize.Value.Width <= 0 || maxSize.Value.Height <= 0;
                cThumbnails = 2;
            }



            // makes sure that the Z-order is correct before rendering
            for (int i = 0; i < Panels.Count; ++i)
                Controls.SetChildIndex(Panels[i], i);

            for (int iFile = 0; iFile < cThumbnails; ++iFile)
            {
                string sExt = "layout.png";
                int width = Width;
                int height = Height;
                int new_width = 159;
                int new_height = 79;
                bool firstIteration = iFile == 0;

                if (!firstIteration)
                {
                    sExt = "layout.large.png";
                    new_width = bOriginalSizeLarge ? width  : maxSize.Value.Width;
                    new_height = bOriginalSizeLarge ? height : maxSize.Value.Height;
                }
                string sFileName = Path.ChangeExtension(FilePath, sExt);
                try
                {
                    Bitmap bitmap = new Bitmap(width, height);
                    DrawToBitmap(bitmap, new Rectangle(0, 0, width, height));
                    if (firstIteration)
                    {
                        if (_Preview != null)
                            _Preview.Dispose();
                        _Preview = null;
                    }
                    Image preview = new Bitmap(bitmap, new_width, new_height);
                    preview.Save(sFileName, ImageFormat.Png);
                    if (firstIteration)
                        _Preview = preview;
                    bResult = true;
                }
                catch (Exception e)
                {
                }
            }

            // restores the Z-order to what it was before rendering
            for (int i = 0; i < Panels.Count; ++i)
                Controls.SetChildIndex(Panels[i], Panels.Count - i);

            // Restores the saved settings and the original parent: an MDI child is detached and
            // handed back to its MDI parent, any other form is re-added to its parent control,
            // then its child index is restored.
            if (need_resize)
            {
                AutoSize = orig_AutoSize;
                ShowSnapGrid = orig_ShowSnapGrid;
                ShowInvisiblePanels = orig_ShowInvisiblePanels;

                if (parent_form != null)
                {
                    Parent.Controls.Remove(this);
                    MdiParent = parent_form;
                }
                else
                {
                    parent_control.Controls.Add(this);
                }

                parent_control.Controls.SetChildIndex(this, orig_pos);
                Shared.SetRedraw.Resume(parent_control);
            }

            return bResult;
        }

        /// <summary>
        /// Recomputed by UpdateChildFrames and read by GetChildBorder.
        /// </summary>
        internal bool Editable = true;


        public void FixupPanelBorders()
        {
            foreach (ChildForm f in Panels)
                f.FixupBorder();
        }

        /// <summary>
        /// Same check as HasPermissionEx without showing a security alert.
        /// </summary>
        public bool HasPermission(string Name)
        {
            return HasPermissionEx(Name);
        }

        /// <summary>
        /// Order matters: a layout currently opened for editing through the solution builder lock
        /// is refused even in design mode; design mode otherwise allows everything. External
        /// layouts refuse the three modification rights. The security menu check comes next, and
        /// for modification rights a failed check can still pass when the user's group, read from
        /// the RDB, equals ModifyPropertiesGroup ignoring case, e.g. "Operators" and "operators".
        /// </summary>
        public bool HasPermissionEx(string Name, bool ShowAlert = false)
        {
            if (!string.IsNullOrEmpty(Shared.SolutionBuilderLock.FilePath) &&
                Path.GetFileNameWithoutExtension(Shared.SolutionBuilderLock.FilePath).Equals(FileName, StringComparison.OrdinalIgnoreCase))
                return false;

            if (Shared.AppInfo.DesignMode)
                return true;

            bool Modification = Name.Equals("AP: Manage Panels") || Name.Equals("AP: Modify Panel Properties") || Name.Equals("AP: Manage Layouts");

            //special: prevent external layout modification...
            if (External && Modification)
                return false;

            if (Shared.SecurityHelper.CheckMenu(Name, ShowAlert))
                return true;

            if (!Modification)
                return false;

            if (string.IsNullOrEmpty(_ModifyPropertiesGroup))
                return false;

            string GroupName = Shared.RDB.RDBGetHandleReadStr("GroupName");
            return GroupName.Equals(_ModifyPropertiesGroup, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// With borders shown: Sizable when editable, FixedDialog otherwise. With borders hidden:
        /// Sizable only for the active panel in design mode, no border otherwise.
        /// </summary>
        internal FormBorderStyle GetChildBorder(bool bActive)
        {
            FormBorderStyle borderStyle = FormBorderStyle.Sizable;
            bool bEditable = Editable;
            if (_ShowPanelBorder)
                borderStyle = bEditable ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;
            else if (bActive && Shared.AppInfo.DesignMode)
                borderStyle = FormBorderStyle.Sizable;
            else
                borderStyle = FormBorderStyle.None;
            return borderStyle;
        }

        /// <summary>
        /// Editable is refreshed before the frames are rebuilt, because UpdateFrame depends on it
        /// through GetChildBorder.
        /// </summary>
        private void UpdateChildFrames()
        {
            Editable = !MainFrame.ReadOnly && HasPermission("AP: Manage Panels");
            foreach (ChildForm f in Panels)
                f.UpdateFrame();
        }

        public void OnPermissionsChanged()
        {
            UpdateChildFrames();
        }

        public void UpdatePanelBackground()
        {
            foreach (ChildForm cf in Panels)
                MainFrame.UpdatePanelBackground(cf);
        }

        /// <summary>
        /// Passes the form's Name, which InitializeComponent sets to "LayoutForm", as the editor
        /// title.
        /// </summary>
        private void menuLayoutProperties_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MainFrame.PanelProperties(this, Name);
        }

        /// <summary>
        /// Draws one dark-gray dot at every point whose scrolled coordinates are both multiples of
        /// the spacing, within the clip rectangle and, when a maximum size is set, not beyond it.
        /// Because the effective spacing is 1 when snapping is off, the dots appear only while
        /// snapping is active. Example: spacing 10 and HorizontalScroll.Value 3 put a column at
        /// client x = 7.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (ShowSnapGrid && _iSnapGridSpacing > 1)
            {
                bool bHasMaxSize = HasMaxSize;
                for (int x = e.ClipRectangle.Left; x <= e.ClipRectangle.Right; ++x)
                {
                    if ((x + HorizontalScroll.Value) % SnapGridSpacing == 0)
                    {
                        if (bHasMaxSize && x + HorizontalScroll.Value > MaxSize.Width)
                            break;

                        for (int y = e.ClipRectangle.Top; y <= e.ClipRectangle.Bottom; ++y)
                        {
                            if ((y + VerticalScroll.Value) % SnapGridSpacing == 0)
                            {
                                if (bHasMaxSize && y + VerticalScroll.Value > MaxSize.Height)
                                    break;

                                e.Graphics.FillRectangle(Brushes.DarkGray, x, y, 1, 1);
                            }
                        }
                    }
                }
            }
        }

        private void menuSnapToGrid_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DevExpress.XtraBars.BarCheckItem check = e.Item as DevExpress.XtraBars.BarCheckItem;
            this.SnapToGrid = check.Checked;
        }

        private void menuShowSnapGrid_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DevExpress.XtraBars.BarCheckItem check = e.Item as DevExpress.XtraBars.BarCheckItem;
            this.ShowSnapGrid = check.Checked;
        }

        /// <summary>
        /// Records the click point as the paste origin before any cancel, so Paste from this menu
        /// lands where the user clicked. The menu is cancelled in a read-only application, without
        /// manage rights, or when the cursor is over a visible panel, which has its own menu; item
        /// states are then refreshed from the current settings.
        /// </summary>
        private void popupMenu2_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _ptPaste = PointToClient(MousePosition);

            if (MainFrame != null && MainFrame.ReadOnly)
            {
                e.Cancel = true;
                return;
            }

            if (!HasPermission("AP: Manage Panels"))
            {
                e.Cancel = true;
                return;
            }

            for (int i = 0; i < Controls.Count; ++i)
            {
                ChildForm cf = Controls[i] as ChildForm;
                if (cf != null && cf.Visible)
                {
                    Rectangle rc = RectangleToScreen(cf.Bounds);
                    if (rc.Contains(MousePosition))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }

            menuShowSnapGrid.Visibility = menuSnapToGrid.Visibility = Shared.AppInfo.DesignMode ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
            // Mirrors the condition in the SnapToGrid getter.
            menuSnapToGrid.Enabled = !ShowPanelBorder || !ChildForm.m_bStickyWindows.Value;
            menuShowSnapGrid.Checked = ShowSnapGrid;
            menuSnapToGrid.Checked = SnapToGrid;
            menuPaste.Enabled = CanPaste;
            menuEditLayout.Visibility = (Shared.AppInfo.DesignMode || IsToolbar) ? DevExpress.XtraBars.BarItemVisibility.Never : DevExpress.XtraBars.BarItemVisibility.Always;

            // New Panel is available at runtime only when panel borders are shown.
            menuNewPanel.Enabled = ShowPanelBorder || Shared.AppInfo.DesignMode;
            menuUndo.Visibility = menuRedo.Visibility = Shared.AppInfo.DesignMode ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;

            var canUndoRedo = MainFrame.UndoManager != null;
            menuUndo.Enabled = canUndoRedo ? MainFrame.UndoManager.CanUndoRedo(true) : false;
            menuRedo.Enabled = canUndoRedo ? MainFrame.UndoManager.CanUndoRedo(false) : false;
        }

        /// <summary>
        /// Reverses RemovePanel for undo: the same ChildForm is re-added to Controls, Panels and
        /// ConsolePanels, announced and shown. A frame whose content is not a console panel is
        /// refused.
        /// </summary>
        public bool RestorePanel(ChildForm cfPanel)
        {
            Shared.IConsolePanel cp = cfPanel.Panel as Shared.IConsolePanel;
            if (cp == null)
                return false;
            lock (this.Controls)
            {
                this.Controls.Add(cfPanel);
                Panels.Add(cfPanel);
                ConsolePanels.Add(cp);
                MainFrame.OnPanelAdded(cfPanel.Panel);
                cfPanel.Show();
            }
            return true;
        }

        /// <summary>
        /// Unregisters the panel from all three lists and announces it without disposing it, so an
        /// undo item can restore the same instance.
        /// </summary>
        public bool RemovePanel(ChildForm cfPanel)
        {
            Shared.IConsolePanel cp = cfPanel.Panel as Shared.IConsolePanel;
            if (cp == null)
                return false;
            lock (this.Controls)
            {
                this.Controls.Remove(cfPanel);
                Panels.Remove(cfPanel);
                ConsolePanels.Remove(cp);
                MainFrame.OnPanelRemoved(cfPanel.Panel);
            }
            return true;
        }

        /// <summary>
        /// A dirty layout prompts first: Yes saves without the existing-file check, No continues
        /// unsaved, and Cancel stops before the layout opens for editing.
        /// </summary>
        private void menuEditLayout_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!HasPermission("AP: Manage Panels"))
                return;

            DialogResult result = System.Windows.Forms.DialogResult.OK;
            if (IsDirty)
            {
                result = DevExpress.XtraEditors.XtraMessageBox.Show(Shared.Resources.LayoutSaveBeforeEdit, Shared.AppInfo.Name, MessageBoxButtons.YesNoCancel);
                if (DialogResult.Yes == result) Save(false);
            }
            if (DialogResult.Cancel != result)
                Edit(this, FileName);
        }

        /// <summary>
        /// Always edits the support-folder path of the layout, never an external copy.
        /// </summary>
        public static void Edit(Form frmSync, string LayoutName)
        {
            Shared.SolutionBuilderLock.EditFile(frmSync, NameToFilePath(false, LayoutName));
        }

        /// <summary>
        /// True when the support-folder path of this layout is the one currently held by the
        /// solution builder lock, compared ignoring case.
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return NameToFilePath(false, FileName).Equals(Shared.SolutionBuilderLock.FilePath, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Builds a new list on each read. In design mode it holds the frames whose
        /// ConsolePanelBase is marked Selected, in Controls order, front-most first; at runtime it
        /// holds just the right-clicked panel, if any.
        /// </summary>
        public List<ChildForm> SelectedPanels
        {
            get
            {
                List<ChildForm> listSelected = new List<ChildForm>();
                if (Shared.AppInfo.DesignMode)
                {
                    foreach (Control ctrl in Controls)
                    {
                        ChildForm cf = ctrl as ChildForm;
                        if (cf == null)
                            continue;
                        Shared.ConsolePanelBase panel = cf.Panel as Shared.ConsolePanelBase;
                        if (panel != null && panel.Selected)
                            listSelected.Add(cf);
                    }
                }
                else if (_TargetPanel != null)
                    listSelected.Add(_TargetPanel);
                return listSelected;
            }
        }


        /// <summary>
        /// Top-left corner of the last copied selection, the next paste origin, and the cascade
        /// step added after each copy and paste.
        /// </summary>
        Point _ptCopyPanels = new Point(0, 0);
        Point _ptPaste = new Point(0, 0);
        Point _ptPasteOffset = new Point(20, 20);

        /// <summary>
        /// Stores the copied panels as XML text under the "CF_PANELS" clipboard format and sets the
        /// paste origin 20 px right and down of the selection's top-left. Example: panels at
        /// (50,80) and (30,120) give a copy origin of (30,80) and a paste origin of (50,100).
        /// </summary>
        public void CopyPanels(List<ChildForm> listSelected = null)
        {
            if (listSelected == null)
                listSelected = SelectedPanels;
            if (listSelected.Count == 0)
                return;
            _ptCopyPanels = listSelected.First().Location;
            foreach (var _CF in listSelected)
            {
                _ptCopyPanels.X = Math.Min(_ptCopyPanels.X, _CF.Location.X);
                _ptCopyPanels.Y = Math.Min(_ptCopyPanels.Y, _CF.Location.Y);
            }
            _ptPaste = _ptCopyPanels;
            _ptPaste.Offset(_ptPasteOffset);

            XmlDocument xml = new XmlDocument();
            XmlNode Panels = xml.CreateElement("Panels");
            foreach (var _CF in listSelected)
            {
                XmlElement Panel = xml.CreateElement("Panel");
                SavePanelToXml(Panel, _CF);
                Panels.AppendChild(Panel);
            }
            xml.AppendChild(Panels);

            Clipboard.SetData("CF_PANELS", xml.OuterXml);
        }

        /// <summary>
        /// Each Close goes through Panel_Closing, which records the undo items; the batch makes the
        /// whole removal a single undo step.
        /// </summary>
        void ClosePanels(List<ChildForm> listSelected)
        {
            MainFrame?.UndoManager?.BatchBegin();
            foreach (var cf in listSelected)
                cf.Close();
            MainFrame?.UndoManager?.BatchEnd();
        }

        /// <summary>
        /// The selection is read once and used for both steps, so the closes cannot change which
        /// panels were copied.
        /// </summary>
        public void CutPanels()
        {
            List<ChildForm> listSelected = SelectedPanels;
            CopyPanels(listSelected);
            ClosePanels(listSelected);
        }

        public void MovePanels(Keys KeyCode, Message msg)
        {
            if (SelectedPanels.Count == 0)
                return;
            List<ChildForm> listSelected = SelectedPanels;
            MovePanels(KeyCode, msg, listSelected);
        }

        public void RemovePanels()
        {
            List<ChildForm> listSelected = SelectedPanels;
            ClosePanels(listSelected);
        }

        /// <summary>
        /// Only the first selected panel is moved directly; the others follow through Panel_Move
        /// because that panel is flagged as moving interactively. The first key-down starts a
        /// session and snapshots bounds, and the key-up records the undo batch. Each step moves by
        /// the effective spacing and rounds down to a multiple of it in unscrolled coordinates,
        /// clamped at zero. Example with spacing 10: X 23 goes to 30 on Right and to 10 on Left; X
        /// 5 on Left gives -5, which rounds to 0.
        /// </summary>
        public void MovePanels(Keys KeyCode, Message msg, List<ChildForm> listSelected = null)
        {
            if (listSelected == null)
                listSelected = SelectedPanels;
            var Panel = SelectedPanels.First();
            if (Panel == null)
                return;

            if (!_bMovingViaArrowKey)
            {
                _bMovingViaArrowKey = true;
                Panel.InteractivelyMovingResizing = true;
                PanelMoveResizeBegin();
            }

            if (msg.Msg == Shared.WinApi.WM_KEYUP)
            {
                PanelMoveResizeEnd();
                Panel.InteractivelyMovingResizing = false;
                _bMovingViaArrowKey = false;
            }
            else
            {
                Point loc = Panel.Location;
                loc.Offset(-AutoScrollPosition.X, -AutoScrollPosition.Y);

                if (KeyCode == Keys.Right)
                {
                    loc.X += _iSnapGridSpacing;
                    loc.X -= loc.X % _iSnapGridSpacing;
                }
                else if (KeyCode == Keys.Left)
                {
                    loc.X -= _iSnapGridSpacing;
                    loc.X -= loc.X % _iSnapGridSpacing;
                }
                else if (KeyCode == Keys.Up)
                {
                    loc.Y -= _iSnapGridSpacing;
                    loc.Y -= loc.Y % _iSnapGridSpacing;
                }
                else if (KeyCode == Keys.Down)
                {
                    loc.Y += _iSnapGridSpacing;
                    loc.Y -= loc.Y % _iSnapGridSpacing;
                }
                if (loc.X < 0)
                    loc.X = 0;
                if (loc.Y < 0)
                    loc.Y = 0;

                loc.Offset(AutoScrollPosition.X, AutoScrollPosition.Y);
                Panel.Location = loc;
            }
        }

        private void menuCut_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CutPanels();
        }

        private void menuCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CopyPanels();
        }

        /// <summary>
        /// Re-creates clipboard panels in reverse order; since each new panel goes to the front, a
        /// list copied front-to-back, as SelectedPanels yields in design mode, keeps its stacking.
        /// Pasting stops at the first panel blocked by permissions, the 200-panel cap or an
        /// instance limit. Each panel keeps its offset from the copy origin relative to the paste
        /// origin: copy origin (30,80), paste origin (50,100) and a saved location of (30,120) give
        /// (50,140). The origin then moves on by (20,20), so repeated pastes cascade.
        /// </summary>
        public void PastePanels()
        {
            string sData = Clipboard.GetData("CF_PANELS") as string;
            if (string.IsNullOrEmpty(sData))
                return;
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(sData);
            MainFrame.UndoManager?.BatchBegin();

            XmlNodeList panels = xml.SelectNodes("/Panels/Panel");
            Shared.DrawingControl.SuspendDrawing(this);
            for (int iPanel = panels.Count - 1; iPanel >= 0; --iPanel)
            {
                if (!CheckAddPanel())
                    break;
                XmlNode Panel = panels[iPanel];
                XmlNode node = Panel.SelectSingleNode("Type");
                if (node != null)
                {
                    string Type = node.InnerText;
                    if (!CheckInstanceLimit(Type))
                        break;
                    var cfPanel = AddPanel(Type, Panel);
                    if (cfPanel != null)
                    {
                        MainFrame.OnPanelAdded(cfPanel.Panel);
                        Point pos = _ptPaste;
                        // AddPanel has already applied the saved Position, so this is the panel's
                        // location at copy time.
                        Point loc = cfPanel.Location;
                        pos.X += (loc.X - _ptCopyPanels.X);
                        pos.Y += (loc.Y - _ptCopyPanels.Y);
                        cfPanel.Location = pos;
                        if (Shared.AppInfo.DesignMode)
                            MainFrame.UndoManager?.Add(new UndoPanelAddRemove(this, cfPanel, false));
                    }
                }
            }
            Shared.DrawingControl.ResumeDrawing(this);
            MainFrame.UndoManager?.BatchEnd();
            _ptPaste.Offset(_ptPasteOffset);
        }

        private void menuPaste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PastePanels();
        }

        public bool CanCopyCut
        {
            get
            {
                return SelectedPanels.Count > 0;
            }
        }

        /// <summary>
        /// Only checks that the format is present; the data is parsed when pasting.
        /// </summary>
        public bool CanPaste
        {
            get
            {
                return Clipboard.ContainsData("CF_PANELS");
            }
        }

        private void popupMenu1_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            menuCopy.Enabled = menuCut.Enabled = CanCopyCut;
        }

        private void menuUndo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MainFrame.UndoManager?.UndoRedo(true);
        }

        private void menuRedo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MainFrame.UndoManager?.UndoRedo(false);
        }

        private void menuRemove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RemovePanels();
        }

        private void menuAlignLeft_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            AlignPanels(ALIGN_LEFT);
        }

        /// <summary>
        /// ALIGN_VERT_CENTER sets Left, centring the panels on the target's vertical centre line;
        /// it is the Center item's mode.
        /// </summary>
        private void menuAlignCenter_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            AlignPanels(ALIGN_VERT_CENTER);
        }

        private void menuAlignRight_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            AlignPanels(ALIGN_RIGHT);
        }

        private void menuAlignTop_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            AlignPanels(ALIGN_TOP);
        }

        /// <summary>
        /// ALIGN_HORZ_CENTER sets Top, centring the panels on the target's horizontal centre line;
        /// it is the Middle item's mode.
        /// </summary>
        private void menuAlignMiddle_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            AlignPanels(ALIGN_HORZ_CENTER);
        }

        private void menuAlignBottom_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            AlignPanels(ALIGN_BOTTOM);
        }

        /// <summary>
        /// Lines every other selected panel up with the right-clicked panel, keeping its size by
        /// re-applying the width or height after moving. Example: a target with Right 300 puts an
        /// 80-wide panel at Left 220 for right alignment; a target with Left 100 and Width 200 puts
        /// a 50-wide panel at Left 175 for centring, using integer halves. The Begin/End pair makes
        /// the whole change one undo step.
        /// </summary>
        private void AlignPanels(int mode)
        {
            if (_TargetPanel == null)
                return;

            PanelMoveResizeBegin();
            foreach (var f in SelectedPanels)
            {
                if (f != _TargetPanel)
                {
                    int width;
                    if (mode == ALIGN_LEFT)
                    {
                        width = f.Width;
                        f.Left = _TargetPanel.Left;
                        f.Width = width;
                    }
                    else if (mode == ALIGN_RIGHT)
                    {
                        width = f.Width;
                        f.Left = _TargetPanel.Right - width;
                        f.Width = width;
                    }
                    else if (mode == ALIGN_TOP)
                    {
                        width = f.Height;
                        f.Top = _TargetPanel.Top;
                        f.Height = width;
                    }
                    else if (mode == ALIGN_BOTTOM)
                    {
                        width = f.Height;
                        f.Top = _TargetPanel.Bottom - width;
                        f.Height = width;
                    }
                    else if (mode == ALIGN_HORZ_CENTER)
                    {
                        width = f.Height;
                        f.Top = _TargetPanel.Top + _TargetPanel.Height / 2 - width / 2;
                        f.Height = width;
                    }
                    else if (mode == ALIGN_VERT_CENTER)
                    {
                        width = f.Width;
                        f.Left = _TargetPanel.Left + _TargetPanel.Width / 2 - width / 2;
                        f.Width = width;
                    }
                }
            }
            IsDirty = true;
            PanelMoveResizeEnd();
        }


        /// <summary>
        /// Copies the right-clicked panel's width, height or both to every other selected panel as
        /// one undo step; fewer than two selected panels does nothing.
        /// </summary>
        private void MakeSameSize(int mode)
        {
            if (SelectedPanels.Count < 2 || _TargetPanel == null)
                return;

            PanelMoveResizeBegin();
            foreach (var f in SelectedPanels)
            {
                if (f != _TargetPanel)
                {
                    if (mode == SAME_SIZE_BOTH || mode == SAME_SIZE_WIDTH)
                        f.Width = _TargetPanel.Width;
                    if (mode == SAME_SIZE_BOTH || mode == SAME_SIZE_HEIGHT)
                        f.Height = _TargetPanel.Height;
                }
            }
            IsDirty = true;
            PanelMoveResizeEnd();
        }


        private void menuMakeSameSizeWidth_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MakeSameSize(SAME_SIZE_WIDTH);
        }

        private void menuMakeSameSizeHeight_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MakeSameSize(SAME_SIZE_HEIGHT);
        }

        private void menuMakeSameSizeBoth_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MakeSameSize(SAME_SIZE_BOTH);
        }

        private void menuSpaceEvenlyAcross_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SpaceEvenly(SPACE_EVENLY_ACROSS);
        }

        private void menuSpaceEvenlyDown_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SpaceEvenly(SPACE_EVENLY_DOWN);
        }

        /// <summary>
        /// Spreads three or more selected panels with equal gaps: the gap is the bounding span
        /// minus the summed sizes, divided by the count minus one and rounded, never below zero, so
        /// overlapping panels end up edge to edge. The first panel stays put and each later one
        /// goes one gap after the previous edge. Example across: panels at 0 (width 100), 150
        /// (width 50) and 400 (width 100) span 0 to 500 with 250 of width, so the gap is 125 and
        /// the middle panel moves to 225.
        /// </summary>
        private void SpaceEvenly(int mode)
        {
            if (SelectedPanels.Count < 3)
                return;

            int left = -1;
            int right = -1;
            int top = -1;
            int bottom = -1;
            int widthSum = 0;
            int heightSum = 0;
            foreach (var f in SelectedPanels)
            {
                if (left == -1 || left > f.Left)
                    left = f.Left;
                if (right == -1 || right < f.Right)
                    right = f.Right;
                if (top == -1 || top > f.Top)
                    top = f.Top;
                if (bottom == -1 || bottom < f.Bottom)
                    bottom = f.Bottom;
                widthSum += f.Width;
                heightSum += f.Height;
            }

            PanelMoveResizeBegin();
            if (mode == SPACE_EVENLY_ACROSS)
            {
                var l = SelectedPanels.OrderBy(x => x.Left).ToList();
                int delta = Math.Max(Convert.ToInt32(Convert.ToDouble(right - left - widthSum) / Convert.ToDouble(l.Count - 1)), 0);
                int nextTarget = l[0].Right;
                for (int i = 1; i < l.Count; ++i)
                {
                    Rectangle rc = new Rectangle();
                    rc.Location = l[i].Location;
                    rc.Width = l[i].Width;
                    rc.Height = l[i].Height;
                    rc.Offset(DisplayRectangle.Location);

                    l[i].Left = nextTarget + delta;
                    l[i].Width = rc.Width;
                    nextTarget = l[i].Right;
                }
            }
            else if (mode == SPACE_EVENLY_DOWN)
            {
                var l = SelectedPanels.OrderBy(x => x.Top).ToList();
                int delta = Math.Max(Convert.ToInt32(Convert.ToDouble(bottom - top - heightSum) / Convert.ToDouble(l.Count - 1)), 0);
                int nextTarget = l[0].Bottom;
                for (int i = 1; i < l.Count; ++i)
                {
                    Rectangle rc = new Rectangle();
                    rc.Location = l[i].Location;
                    rc.Width = l[i].Width;
                    rc.Height = l[i].Height;
                    rc.Offset(DisplayRectangle.Location);

                    l[i].Top = nextTarget + delta;
                    l[i].Height = rc.Height;
                    nextTarget = l[i].Bottom;
                }
            }

            IsDirty = true;
            PanelMoveResizeEnd();
        }

        /// <summary>
        /// Brings panels forward in list order, so the last entry in Panels ends up on top.
        /// </summary>
        public void RestoreZOrder()
        {
            foreach (var cf in Panels)
                cf.BringToFront();
        }

        /// <summary>
        /// Expects "command;group": a first token of "$SHOWGROUP" (any case) shows the group, any
        /// other command hides it. Only panels whose window handle exists are changed, and group
        /// names match ignoring case. Example: "$SHOWGROUP;Pumps" shows every created panel in
        /// group Pumps.
        /// </summary>
        public void OnShowHideGroup(string sMsg)
        {
            string[] tokens = sMsg.Split(';');
            if (tokens.Length < 2)
                return;
            bool bShow = tokens[0].Equals("$SHOWGROUP", StringComparison.OrdinalIgnoreCase);
            string sGroup = tokens[1];
            if (string.IsNullOrEmpty(sGroup))
                return;
            foreach (var cf in Panels)
            {
                Shared.ConsolePanelBase panelbase = cf.Panel as Shared.ConsolePanelBase;
                if (sGroup.Equals(panelbase.GroupID, StringComparison.OrdinalIgnoreCase) && cf.IsHandleCreated)
                    cf.Visible = bShow;
            }
        }

        /// <summary>
        /// Returns the ConsolePanelBase controls in the given panel's group, the panel itself
        /// included; a panel with no group gives an empty list.
        /// </summary>
        public List<object> GetGroup(ChildForm cf)
        {
            var retval = new List<object>();
            Shared.ConsolePanelBase cfBase = cf.Panel as Shared.ConsolePanelBase;
            string sGroupID = cfBase != null ? cfBase.GroupID : "";
            if (!string.IsNullOrEmpty(sGroupID))
            {
                foreach (var otherCF in Panels)
                {
                    Shared.ConsolePanelBase otherCFBase = otherCF.Panel as Shared.ConsolePanelBase;
                    if (otherCFBase != null)
                    {
                        if (otherCFBase.GroupID.Equals(sGroupID, StringComparison.OrdinalIgnoreCase))
                            retval.Add(otherCFBase);
                    }
                }
            }
            return retval;
        }

        private void menuShowInvisiblePanels_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DevExpress.XtraBars.BarCheckItem check = e.Item as DevExpress.XtraBars.BarCheckItem;
            this.ShowInvisiblePanels = check.Checked;
        }
    }
}
