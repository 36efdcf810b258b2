namespace Console {
    partial class LayoutForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.Animation.PushTransition pushTransition1 = new DevExpress.Utils.Animation.PushTransition();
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
            this.menuShowInvisiblePanels = new DevExpress.XtraBars.BarCheckItem();
            this.barSubItem2 = new DevExpress.XtraBars.BarSubItem();
            this.menuMoveConnectorToTop = new DevExpress.XtraBars.BarButtonItem();
            this.menuMoveConnectorToBottom = new DevExpress.XtraBars.BarButtonItem();
            this.btnNewConnector = new DevExpress.XtraBars.BarSubItem();
            this.menuSavePanelTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuShowScratchpad = new DevExpress.XtraBars.BarCheckItem();
            this.popupMenu2 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.workspaceManager1 = new DevExpress.Utils.WorkspaceManager(this.components);
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.popupMenu3 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.menuShowPanelBorder = new DevExpress.XtraBars.BarCheckItem();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu3)).BeginInit();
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
            this.menuShowInvisiblePanels,
            this.barSubItem2,
            this.menuMoveConnectorToTop,
            this.menuMoveConnectorToBottom,
            this.btnNewConnector,
            this.menuSavePanelTemplate,
            this.menuShowScratchpad,
            this.menuShowPanelBorder});
            this.barManager1.MaxItemId = 57;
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
            this.menuRename.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInMenus;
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
            this.menuCopy.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.menuCopy.Name = "menuCopy";
            this.menuCopy.ShowItemShortcut = DevExpress.Utils.DefaultBoolean.False;
            this.menuCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuCopy_ItemClick);
            // 
            // menuCut
            // 
            resources.ApplyResources(this.menuCut, "menuCut");
            this.menuCut.Id = 18;
            this.menuCut.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.menuCut.Name = "menuCut";
            this.menuCut.ShowItemShortcut = DevExpress.Utils.DefaultBoolean.False;
            this.menuCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuCut_ItemClick);
            // 
            // menuPaste
            // 
            resources.ApplyResources(this.menuPaste, "menuPaste");
            this.menuPaste.Id = 20;
            this.menuPaste.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.menuPaste.Name = "menuPaste";
            this.menuPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuPaste_ItemClick);
            // 
            // menuUndo
            // 
            resources.ApplyResources(this.menuUndo, "menuUndo");
            this.menuUndo.Id = 21;
            this.menuUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.menuUndo.Name = "menuUndo";
            this.menuUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuUndo_ItemClick);
            // 
            // menuRedo
            // 
            resources.ApplyResources(this.menuRedo, "menuRedo");
            this.menuRedo.Id = 22;
            this.menuRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.menuRedo.Name = "menuRedo";
            this.menuRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuRedo_ItemClick);
            // 
            // menuRemove
            // 
            resources.ApplyResources(this.menuRemove, "menuRemove");
            this.menuRemove.Id = 23;
            this.menuRemove.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Delete);
            this.menuRemove.Name = "menuRemove";
            this.menuRemove.ShowItemShortcut = DevExpress.Utils.DefaultBoolean.False;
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
            // menuShowInvisiblePanels
            // 
            resources.ApplyResources(this.menuShowInvisiblePanels, "menuShowInvisiblePanels");
            this.menuShowInvisiblePanels.Id = 41;
            this.menuShowInvisiblePanels.Name = "menuShowInvisiblePanels";
            this.menuShowInvisiblePanels.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.menuShowInvisiblePanels_CheckedChanged);
            // 
            // barSubItem2
            // 
            resources.ApplyResources(this.barSubItem2, "barSubItem2");
            this.barSubItem2.Id = 42;
            this.barSubItem2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveConnectorToTop),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveConnectorToBottom)});
            this.barSubItem2.Name = "barSubItem2";
            // 
            // menuMoveConnectorToTop
            // 
            resources.ApplyResources(this.menuMoveConnectorToTop, "menuMoveConnectorToTop");
            this.menuMoveConnectorToTop.Id = 43;
            this.menuMoveConnectorToTop.Name = "menuMoveConnectorToTop";
            this.menuMoveConnectorToTop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMoveZOrder_ItemClick);
            // 
            // menuMoveConnectorToBottom
            // 
            resources.ApplyResources(this.menuMoveConnectorToBottom, "menuMoveConnectorToBottom");
            this.menuMoveConnectorToBottom.Id = 44;
            this.menuMoveConnectorToBottom.Name = "menuMoveConnectorToBottom";
            this.menuMoveConnectorToBottom.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMoveZOrder_ItemClick);
            // 
            // btnNewConnector
            // 
            resources.ApplyResources(this.btnNewConnector, "btnNewConnector");
            this.btnNewConnector.Id = 46;
            this.btnNewConnector.Name = "btnNewConnector";
            // 
            // menuSavePanelTemplate
            // 
            resources.ApplyResources(this.menuSavePanelTemplate, "menuSavePanelTemplate");
            this.menuSavePanelTemplate.Id = 47;
            this.menuSavePanelTemplate.Name = "menuSavePanelTemplate";
            this.menuSavePanelTemplate.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInMenus;
            this.menuSavePanelTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuSavePanelTemplate_ItemClick);
            // 
            // menuShowScratchpad
            // 
            resources.ApplyResources(this.menuShowScratchpad, "menuShowScratchpad");
            this.menuShowScratchpad.Id = 54;
            this.menuShowScratchpad.Name = "menuShowScratchpad";
            this.menuShowScratchpad.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuShowScratchpad_ItemClick);
            // 
            // popupMenu2
            // 
            this.popupMenu2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuNewPanel),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNewConnector),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuEditLayout),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuShowSnapGrid),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuSnapToGrid),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuShowInvisiblePanels),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuShowPanelBorder),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuShowScratchpad),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonLayoutProperties),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuUndo),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRedo)});
            this.popupMenu2.Manager = this.barManager1;
            this.popupMenu2.Name = "popupMenu2";
            this.popupMenu2.CloseUp += new System.EventHandler(this.popupMenu2_CloseUp);
            this.popupMenu2.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu2_BeforePopup);
            // 
            // workspaceManager1
            // 
            this.workspaceManager1.TargetControl = this;
            this.workspaceManager1.TransitionType = pushTransition1;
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
            new DevExpress.XtraBars.LinkPersistInfo(this.menuSavePanelTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuProperties, true)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            this.popupMenu1.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu1_BeforePopup);
            // 
            // popupMenu3
            // 
            this.popupMenu3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuCut),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRemove),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem2)});
            this.popupMenu3.Manager = this.barManager1;
            this.popupMenu3.Name = "popupMenu3";
            // 
            // menuShowPanelBorder
            // 
            resources.ApplyResources(this.menuShowPanelBorder, "menuShowPanelBorder");
            this.menuShowPanelBorder.Id = 56;
            this.menuShowPanelBorder.Name = "menuShowPanelBorder";
            this.menuShowPanelBorder.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.menuShowPanelBorder_CheckedChanged);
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
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
