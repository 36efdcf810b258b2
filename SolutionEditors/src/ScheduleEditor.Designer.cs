namespace SolutionEditors 
{
    public partial class ScheduleEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
    {
        /// <summary>
        /// Builds tabs and context menus; item Ids must stay unique and below MaxItemId 39.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduleEditor));
            SchTabCtrl = new DevExpress.XtraTab.XtraTabControl();
            xtraTabSchPages = new DevExpress.XtraTab.XtraTabPage();
            toolTipCtrl = new DevExpress.Utils.ToolTipController(components);
            popupMatrixPage = new DevExpress.XtraBars.PopupMenu(components);
            menuAddColumn = new DevExpress.XtraBars.BarButtonItem();
            menuInsertColumn = new DevExpress.XtraBars.BarButtonItem();
            menuEditColumn = new DevExpress.XtraBars.BarButtonItem();
            menuDeleteColumn = new DevExpress.XtraBars.BarButtonItem();
            menuMoveColumnRight = new DevExpress.XtraBars.BarButtonItem();
            menuMoveColumnLeft = new DevExpress.XtraBars.BarButtonItem();
            menuFreezeColumn = new DevExpress.XtraBars.BarButtonItem();
            menuUnfreezeColumn = new DevExpress.XtraBars.BarButtonItem();
            menuInsertStep = new DevExpress.XtraBars.BarButtonItem();
            menuInsetManySteps = new DevExpress.XtraBars.BarButtonItem();
            menuAddStep = new DevExpress.XtraBars.BarButtonItem();
            menuAddManySteps = new DevExpress.XtraBars.BarButtonItem();
            menuDeleteStep = new DevExpress.XtraBars.BarButtonItem();
            menuAddScheduleComponent = new DevExpress.XtraBars.BarButtonItem();
            menuMatrixCopy = new DevExpress.XtraBars.BarButtonItem();
            menuMatrixPaste = new DevExpress.XtraBars.BarButtonItem();
            menuMatrixUndo = new DevExpress.XtraBars.BarButtonItem();
            menuMatrixRedo = new DevExpress.XtraBars.BarButtonItem();
            menuPreview = new DevExpress.XtraBars.BarButtonItem();
            menuCopyToBatteries = new DevExpress.XtraBars.BarButtonItem();
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            menuListAddToEnd = new DevExpress.XtraBars.BarButtonItem();
            menuListCopyRow = new DevExpress.XtraBars.BarButtonItem();
            menuListPasteRow = new DevExpress.XtraBars.BarButtonItem();
            menuListInsertBefore = new DevExpress.XtraBars.BarButtonItem();
            menuListEdit = new DevExpress.XtraBars.BarButtonItem();
            menuListDelete = new DevExpress.XtraBars.BarButtonItem();
            menuListMoveUp = new DevExpress.XtraBars.BarButtonItem();
            menuListMoveDown = new DevExpress.XtraBars.BarButtonItem();
            menuListUndo = new DevExpress.XtraBars.BarButtonItem();
            menuListRedo = new DevExpress.XtraBars.BarButtonItem();
            menuNoteCut = new DevExpress.XtraBars.BarButtonItem();
            menuNoteCopy = new DevExpress.XtraBars.BarButtonItem();
            menuNotePaste = new DevExpress.XtraBars.BarButtonItem();
            menuNoteUndo = new DevExpress.XtraBars.BarButtonItem();
            menuNoteRedo = new DevExpress.XtraBars.BarButtonItem();
            menuFailCondClear = new DevExpress.XtraBars.BarButtonItem();
            menuFailCondUndo = new DevExpress.XtraBars.BarButtonItem();
            menuFailCondRedo = new DevExpress.XtraBars.BarButtonItem();
            menuFailCondClearRow = new DevExpress.XtraBars.BarButtonItem();
            popupListPage = new DevExpress.XtraBars.PopupMenu(components);
            popupNotePage = new DevExpress.XtraBars.PopupMenu(components);
            popupFailCond = new DevExpress.XtraBars.PopupMenu(components);
            imageCollection1 = new DevExpress.Utils.ImageCollection(components);
            ((System.ComponentModel.ISupportInitialize)(this.SchTabCtrl)).BeginInit();
            this.SchTabCtrl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMatrixPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupListPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupNotePage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupFailCond)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            this.SuspendLayout();
            // 
            // SchTabCtrl
            // 
            this.SchTabCtrl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.SchTabCtrl.Location = new System.Drawing.Point(4, 5);
            this.SchTabCtrl.LookAndFeel.SkinName = "VS2010";
            this.SchTabCtrl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.SchTabCtrl.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.SchTabCtrl.Name = "SchTabCtrl";
            this.SchTabCtrl.SelectedTabPage = xtraTabSchPages;
            this.SchTabCtrl.Size = new System.Drawing.Size(1367, 729);
            this.SchTabCtrl.TabIndex = 1;
            this.SchTabCtrl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { xtraTabSchPages });
            // 
            // xtraTabSchPages
            // 
            this.xtraTabSchPages.Appearance.Header.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.xtraTabSchPages.Appearance.Header.ForeColor = System.Drawing.Color.Transparent;
            this.xtraTabSchPages.Appearance.Header.Options.UseFont = true;
            this.xtraTabSchPages.Appearance.Header.Options.UseForeColor = true;
            this.xtraTabSchPages.Appearance.HeaderActive.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.xtraTabSchPages.Appearance.HeaderActive.ForeColor = System.Drawing.Color.Transparent;
            this.xtraTabSchPages.Appearance.HeaderActive.Options.UseFont = true;
            this.xtraTabSchPages.Appearance.HeaderActive.Options.UseForeColor = true;
            this.xtraTabSchPages.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.xtraTabSchPages.Name = "xtraTabSchPages";
            this.xtraTabSchPages.Size = new System.Drawing.Size(1363, 663);
            this.xtraTabSchPages.Text = "No schedule file selected";
            // 
            // toolTipCtrl
            // 
            this.toolTipCtrl.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipCtrl_GetActiveObjectInfo);
            // 
            // popupMatrixPage
            // 
            this.popupMatrixPage.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(menuAddColumn, true),
            new DevExpress.XtraBars.LinkPersistInfo(menuInsertColumn),
            new DevExpress.XtraBars.LinkPersistInfo(menuEditColumn),
            new DevExpress.XtraBars.LinkPersistInfo(menuDeleteColumn),
            new DevExpress.XtraBars.LinkPersistInfo(menuMoveColumnRight),
            new DevExpress.XtraBars.LinkPersistInfo(menuMoveColumnLeft),
            new DevExpress.XtraBars.LinkPersistInfo(menuFreezeColumn, true),
            new DevExpress.XtraBars.LinkPersistInfo(menuUnfreezeColumn, true),
            new DevExpress.XtraBars.LinkPersistInfo(menuInsertStep),
            new DevExpress.XtraBars.LinkPersistInfo(menuInsetManySteps),
            new DevExpress.XtraBars.LinkPersistInfo(menuAddStep),
            new DevExpress.XtraBars.LinkPersistInfo(menuAddManySteps),
            new DevExpress.XtraBars.LinkPersistInfo(menuDeleteStep),
            new DevExpress.XtraBars.LinkPersistInfo(menuAddScheduleComponent, true),
            new DevExpress.XtraBars.LinkPersistInfo(menuMatrixCopy, true),
            new DevExpress.XtraBars.LinkPersistInfo(menuMatrixPaste),
            new DevExpress.XtraBars.LinkPersistInfo(menuMatrixUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(menuMatrixRedo),
            new DevExpress.XtraBars.LinkPersistInfo(menuPreview, true),
            new DevExpress.XtraBars.LinkPersistInfo(menuCopyToBatteries, true)});
            this.popupMatrixPage.Manager = barManager1;
            this.popupMatrixPage.Name = "popupMatrixPage";
            // 
            // menuAddColumn
            // 
            this.menuAddColumn.Caption = "Add Column";
            this.menuAddColumn.Id = 21;
            this.menuAddColumn.Name = "menuAddColumn";
            this.menuAddColumn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddColumn_ItemClick);
            // 
            // menuInsertColumn
            // 
            this.menuInsertColumn.Caption = "Insert Column";
            this.menuInsertColumn.Id = 22;
            this.menuInsertColumn.Name = "menuInsertColumn";
            this.menuInsertColumn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuInsertColumn_ItemClick);
            // 
            // menuEditColumn
            // 
            this.menuEditColumn.Caption = "Edit Column";
            this.menuEditColumn.Id = 35;
            this.menuEditColumn.Name = "menuEditColumn";
            this.menuEditColumn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuEditColumn_ItemClick);
            // 
            // menuDeleteColumn
            // 
            this.menuDeleteColumn.Caption = "Delete Column";
            this.menuDeleteColumn.Id = 23;
            this.menuDeleteColumn.Name = "menuDeleteColumn";
            this.menuDeleteColumn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuDeleteColumn_ItemClick);
            // 
            // menuMoveColumnRight
            // 
            this.menuMoveColumnRight.Caption = "Move Column Right";
            this.menuMoveColumnRight.Id = 36;
            this.menuMoveColumnRight.Name = "menuMoveColumnRight";
            this.menuMoveColumnRight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMoveColumnRight_ItemClick);
            // 
            // menuMoveColumnLeft
            // 
            this.menuMoveColumnLeft.Caption = "Move Column Left";
            this.menuMoveColumnLeft.Id = 37;
            this.menuMoveColumnLeft.Name = "menuMoveColumnLeft";
            this.menuMoveColumnLeft.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMoveColumnLeft_ItemClick);
            // 
            // menuFreezeColumn
            // 
            this.menuFreezeColumn.Caption = "Freeze Columns";
            this.menuFreezeColumn.Id = 0;
            this.menuFreezeColumn.Name = "menuFreezeColumn";
            this.menuFreezeColumn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuFreezeColumn_ItemClick);
            // 
            // menuUnfreezeColumn
            // 
            this.menuUnfreezeColumn.Caption = "Unfreeze Columns";
            this.menuUnfreezeColumn.Id = 1;
            this.menuUnfreezeColumn.Name = "menuUnfreezeColumn";
            this.menuUnfreezeColumn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuUnfreezeColumn_ItemClick);
            // 
            // menuInsertStep
            // 
            this.menuInsertStep.Caption = "Insert Step";
            this.menuInsertStep.Id = 2;
            this.menuInsertStep.Name = "menuInsertStep";
            this.menuInsertStep.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuInsertStep_ItemClick);
            // 
            // menuInsetManySteps
            // 
            this.menuInsetManySteps.Caption = "Insert Many Steps...";
            this.menuInsetManySteps.Id = 3;
            this.menuInsetManySteps.Name = "menuInsetManySteps";
            this.menuInsetManySteps.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuInsetManySteps_ItemClick);
            // 
            // menuAddStep
            // 
            this.menuAddStep.Caption = "Add Step";
            this.menuAddStep.Id = 4;
            this.menuAddStep.Name = "menuAddStep";
            this.menuAddStep.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddStep_ItemClick);
            // 
            // menuAddManySteps
            // 
            this.menuAddManySteps.Caption = "Add Many Steps...";
            this.menuAddManySteps.Id = 5;
            this.menuAddManySteps.Name = "menuAddManySteps";
            this.menuAddManySteps.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddManySteps_ItemClick);
            // 
            // menuDeleteStep
            // 
            this.menuDeleteStep.Caption = "Delete Step";
            this.menuDeleteStep.Id = 6;
            this.menuDeleteStep.Name = "menuDeleteStep";
            this.menuDeleteStep.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuDeleteStep_ItemClick);
            // 
            // menuAddScheduleComponent
            // 
            this.menuAddScheduleComponent.Caption = "Add Schedule Component...";
            this.menuAddScheduleComponent.Id = 38;
            this.menuAddScheduleComponent.Name = "menuAddScheduleComponent";
            this.menuAddScheduleComponent.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddScheduleComponent_ItemClick);
            // 
            // menuMatrixCopy
            // 
            this.menuMatrixCopy.Caption = "Copy";
            this.menuMatrixCopy.Id = 7;
            this.menuMatrixCopy.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control));
            this.menuMatrixCopy.Name = "menuMatrixCopy";
            this.menuMatrixCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMatrixCopy_ItemClick);
            // 
            // menuMatrixPaste
            // 
            this.menuMatrixPaste.Caption = "Paste";
            this.menuMatrixPaste.Id = 8;
            this.menuMatrixPaste.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control));
            this.menuMatrixPaste.Name = "menuMatrixPaste";
            this.menuMatrixPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMatrixPaste_ItemClick);
            // 
            // menuMatrixUndo
            // 
            this.menuMatrixUndo.Caption = "Undo";
            this.menuMatrixUndo.Id = 17;
            this.menuMatrixUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control));
            this.menuMatrixUndo.Name = "menuMatrixUndo";
            this.menuMatrixUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMatrixUndo_ItemClick);
            // 
            // menuMatrixRedo
            // 
            this.menuMatrixRedo.Caption = "Redo";
            this.menuMatrixRedo.Id = 18;
            this.menuMatrixRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control));
            this.menuMatrixRedo.Name = "menuMatrixRedo";
            this.menuMatrixRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMatrixRedo_ItemClick);
            // 
            // menuPreview
            // 
            this.menuPreview.Caption = "View Profile";
            this.menuPreview.Id = 29;
            this.menuPreview.Name = "menuPreview";
            this.menuPreview.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuPreview_ItemClick);
            // 
            // menuCopyToBatteries
            // 
            this.menuCopyToBatteries.Caption = "Copy to Specimens...";
            this.menuCopyToBatteries.Id = 30;
            this.menuCopyToBatteries.Name = "menuCopyToBatteries";
            this.menuCopyToBatteries.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuCopyToBatteries_ItemClick);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuFreezeColumn,
            this.menuUnfreezeColumn,
            this.menuInsertStep,
            this.menuInsetManySteps,
            this.menuAddStep,
            this.menuAddManySteps,
            this.menuDeleteStep,
            this.menuMatrixCopy,
            this.menuMatrixPaste,
            this.menuListAddToEnd,
            this.menuListCopyRow,
            this.menuListPasteRow,
            this.menuListInsertBefore,
            this.menuListEdit,
            this.menuListDelete,
            this.menuListMoveUp,
            this.menuListMoveDown,
            this.menuMatrixUndo,
            this.menuMatrixRedo,
            this.menuListUndo,
            this.menuListRedo,
            this.menuAddColumn,
            this.menuInsertColumn,
            this.menuDeleteColumn,
            this.menuNoteCut,
            this.menuNoteCopy,
            this.menuNotePaste,
            this.menuNoteUndo,
            this.menuNoteRedo,
            this.menuPreview,
            this.menuCopyToBatteries,
            this.menuFailCondClear,
            this.menuFailCondUndo,
            this.menuFailCondRedo,
            this.menuFailCondClearRow,
            this.menuEditColumn,
            this.menuMoveColumnRight,
            this.menuMoveColumnLeft,
            this.menuAddScheduleComponent});
            this.barManager1.MaxItemId = 39;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.barDockControlTop.Size = new System.Drawing.Size(1377, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 740);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.barDockControlBottom.Size = new System.Drawing.Size(1377, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 740);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1377, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 740);
            // 
            // menuListAddToEnd
            // 
            this.menuListAddToEnd.Caption = "Add to End";
            this.menuListAddToEnd.Id = 9;
            this.menuListAddToEnd.Name = "menuListAddToEnd";
            this.menuListAddToEnd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuListAddToEnd_ItemClick);
            // 
            // menuListCopyRow
            // 
            this.menuListCopyRow.Caption = "Copy";
            this.menuListCopyRow.Id = 10;
            this.menuListCopyRow.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control));
            this.menuListCopyRow.Name = "menuListCopyRow";
            this.menuListCopyRow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuListCopyRow_ItemClick);
            // 
            // menuListPasteRow
            // 
            this.menuListPasteRow.Caption = "Paste";
            this.menuListPasteRow.Id = 11;
            this.menuListPasteRow.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control));
            this.menuListPasteRow.Name = "menuListPasteRow";
            this.menuListPasteRow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuListPasteRow_ItemClick);
            // 
            // menuListInsertBefore
            // 
            this.menuListInsertBefore.Caption = "Insert Before";
            this.menuListInsertBefore.Id = 12;
            this.menuListInsertBefore.Name = "menuListInsertBefore";
            this.menuListInsertBefore.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuListInsertBefore_ItemClick);
            // 
            // menuListEdit
            // 
            this.menuListEdit.Caption = "Edit";
            this.menuListEdit.Id = 13;
            this.menuListEdit.Name = "menuListEdit";
            this.menuListEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuListEdit_ItemClick);
            // 
            // menuListDelete
            // 
            this.menuListDelete.Caption = "Delete";
            this.menuListDelete.Id = 14;
            this.menuListDelete.Name = "menuListDelete";
            this.menuListDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuListDelete_ItemClick);
            // 
            // menuListMoveUp
            // 
            this.menuListMoveUp.Caption = "Move Up";
            this.menuListMoveUp.Id = 15;
            this.menuListMoveUp.Name = "menuListMoveUp";
            this.menuListMoveUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuListMoveUp_ItemClick);
            // 
            // menuListMoveDown
            // 
            this.menuListMoveDown.Caption = "Move Down";
            this.menuListMoveDown.Id = 16;
            this.menuListMoveDown.Name = "menuListMoveDown";
            this.menuListMoveDown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuListMoveDown_ItemClick);
            // 
            // menuListUndo
            // 
            this.menuListUndo.Caption = "Undo";
            this.menuListUndo.Id = 19;
            this.menuListUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control));
            this.menuListUndo.Name = "menuListUndo";
            this.menuListUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuListUndo_ItemClick);
            // 
            // menuListRedo
            // 
            this.menuListRedo.Caption = "Redo";
            this.menuListRedo.Id = 20;
            this.menuListRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control));
            this.menuListRedo.Name = "menuListRedo";
            this.menuListRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuListRedo_ItemClick);
            // 
            // menuNoteCut
            // 
            this.menuNoteCut.Caption = "Cut";
            this.menuNoteCut.Id = 24;
            this.menuNoteCut.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control));
            this.menuNoteCut.Name = "menuNoteCut";
            this.menuNoteCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuNoteCut_ItemClick);
            // 
            // menuNoteCopy
            // 
            this.menuNoteCopy.Caption = "Copy";
            this.menuNoteCopy.Id = 25;
            this.menuNoteCopy.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control));
            this.menuNoteCopy.Name = "menuNoteCopy";
            this.menuNoteCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuNoteCopy_ItemClick);
            // 
            // menuNotePaste
            // 
            this.menuNotePaste.Caption = "Paste";
            this.menuNotePaste.Id = 26;
            this.menuNotePaste.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control));
            this.menuNotePaste.Name = "menuNotePaste";
            this.menuNotePaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuNotePaste_ItemClick);
            // 
            // menuNoteUndo
            // 
            this.menuNoteUndo.Caption = "Undo";
            this.menuNoteUndo.Id = 27;
            this.menuNoteUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control));
            this.menuNoteUndo.Name = "menuNoteUndo";
            this.menuNoteUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuNoteUndo_ItemClick);
            // 
            // menuNoteRedo
            // 
            this.menuNoteRedo.Caption = "Redo";
            this.menuNoteRedo.Id = 28;
            this.menuNoteRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control));
            this.menuNoteRedo.Name = "menuNoteRedo";
            this.menuNoteRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuNoteRedo_ItemClick);
            // 
            // menuFailCondClear
            // 
            this.menuFailCondClear.Caption = "Clear All";
            this.menuFailCondClear.Id = 31;
            this.menuFailCondClear.Name = "menuFailCondClear";
            this.menuFailCondClear.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuFailCondClear_ItemClick);
            // 
            // menuFailCondUndo
            // 
            this.menuFailCondUndo.Caption = "Undo";
            this.menuFailCondUndo.Id = 32;
            this.menuFailCondUndo.Name = "menuFailCondUndo";
            this.menuFailCondUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuFailCondUndo_ItemClick);
            // 
            // menuFailCondRedo
            // 
            this.menuFailCondRedo.Caption = "Redo";
            this.menuFailCondRedo.Id = 33;
            this.menuFailCondRedo.Name = "menuFailCondRedo";
            this.menuFailCondRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuFailCondRedo_ItemClick);
            // 
            // menuFailCondClearRow
            // 
            this.menuFailCondClearRow.Caption = "Clear Row";
            this.menuFailCondClearRow.Id = 34;
            this.menuFailCondClearRow.Name = "menuFailCondClearRow";
            this.menuFailCondClearRow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuFailCondClearRow_ItemClick);
            // 
            // popupListPage
            // 
            this.popupListPage.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(menuListInsertBefore),
            new DevExpress.XtraBars.LinkPersistInfo(menuListAddToEnd),
            new DevExpress.XtraBars.LinkPersistInfo(menuListEdit),
            new DevExpress.XtraBars.LinkPersistInfo(menuListDelete),
            new DevExpress.XtraBars.LinkPersistInfo(menuListMoveUp, true),
            new DevExpress.XtraBars.LinkPersistInfo(menuListMoveDown),
            new DevExpress.XtraBars.LinkPersistInfo(menuListCopyRow, true),
            new DevExpress.XtraBars.LinkPersistInfo(menuListPasteRow),
            new DevExpress.XtraBars.LinkPersistInfo(menuListUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(menuListRedo)});
            this.popupListPage.Manager = barManager1;
            this.popupListPage.Name = "popupListPage";
            // 
            // popupNotePage
            // 
            this.popupNotePage.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(menuNoteCut),
            new DevExpress.XtraBars.LinkPersistInfo(menuNoteCopy),
            new DevExpress.XtraBars.LinkPersistInfo(menuNotePaste),
            new DevExpress.XtraBars.LinkPersistInfo(menuNoteUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(menuNoteRedo)});
            this.popupNotePage.Manager = barManager1;
            this.popupNotePage.Name = "popupNotePage";
            // 
            // popupFailCond
            // 
            this.popupFailCond.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(menuFailCondClear),
            new DevExpress.XtraBars.LinkPersistInfo(menuFailCondClearRow),
            new DevExpress.XtraBars.LinkPersistInfo(menuFailCondUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(menuFailCondRedo)});
            this.popupFailCond.Manager = barManager1;
            this.popupFailCond.Name = "popupFailCond";
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.InsertImage(Resource1.ScheduleLock, "ScheduleLock", typeof(Resource1), 0);
            this.imageCollection1.Images.SetKeyName(0, "ScheduleLock");
            this.imageCollection1.Images.SetKeyName(1, "ScheduleRuntimeHidden");
            // 
            // ScheduleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 23F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.SchTabCtrl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ScheduleEditor";
            this.Size = new System.Drawing.Size(1377, 740);
            ((System.ComponentModel.ISupportInitialize)(this.SchTabCtrl)).EndInit();
            this.SchTabCtrl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.popupMatrixPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupListPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupNotePage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupFailCond)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
