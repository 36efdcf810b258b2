namespace SolutionEditors
{
    partial class CircuitEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gridCircuits = new GridControlSolutionEditor();
            this.gridView1 = new GridViewSolutionEditor();
            this.colCycler = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCirAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCirID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCirMode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAssignable = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colChanAssignBtn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCanBus1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCanBus1Btn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCanBus2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCanBus2Btn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCanBus3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCanBus3Btn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.menuInsertBefore = new DevExpress.XtraBars.BarButtonItem();
            this.menuAdd = new DevExpress.XtraBars.BarButtonItem();
            this.menuDelete = new DevExpress.XtraBars.BarButtonItem();
            this.menuMoveUp = new DevExpress.XtraBars.BarButtonItem();
            this.menuMoveDown = new DevExpress.XtraBars.BarButtonItem();
            this.menuCopyCirAssign = new DevExpress.XtraBars.BarButtonItem();
            this.menuPasteCirAssign = new DevExpress.XtraBars.BarButtonItem();
            this.menuDeleteCirAssign = new DevExpress.XtraBars.BarButtonItem();
            this.menuCopyCirCanSig = new DevExpress.XtraBars.BarButtonItem();
            this.menuPasteCirCanSig = new DevExpress.XtraBars.BarButtonItem();
            this.menuDeleteCirCanSig = new DevExpress.XtraBars.BarButtonItem();
            this.menuUndo = new DevExpress.XtraBars.BarButtonItem();
            this.menuRedo = new DevExpress.XtraBars.BarButtonItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridCircuits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridCircuits
            // 
            this.gridCircuits.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridCircuits.Location = new System.Drawing.Point(3, 3);
            this.gridCircuits.MainView = this.gridView1;
            this.gridCircuits.Name = "gridCircuits";
            this.gridCircuits.Size = new System.Drawing.Size(690, 342);
            this.gridCircuits.TabIndex = 12;
            this.gridCircuits.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colCycler,
            this.colCirAddress,
            this.colCirID,
            this.colCirMode,
            this.colAssignable,
            this.colChanAssignBtn,
            this.colCanBus1,
            this.colCanBus1Btn,
            this.colCanBus2,
            this.colCanBus2Btn,
            this.colCanBus3,
            this.colCanBus3Btn});
            this.gridView1.GridControl = this.gridCircuits;
            this.gridView1.IndicatorWidth = 30;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowingEditor);
            this.gridView1.ShownEditor += new System.EventHandler(this.gridView1_ShownEditor);
            this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            // 
            // colCycler
            // 
            this.colCycler.Caption = "Cycler";
            this.colCycler.FieldName = "Cycler";
            this.colCycler.Name = "colCycler";
            this.colCycler.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colCycler.Visible = true;
            this.colCycler.VisibleIndex = 0;
            // 
            // colCirAddress
            // 
            this.colCirAddress.Caption = "Circuit Address";
            this.colCirAddress.FieldName = "CirAddress";
            this.colCirAddress.Name = "colCirAddress";
            this.colCirAddress.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colCirAddress.Visible = true;
            this.colCirAddress.VisibleIndex = 1;
            // 
            // colCirID
            // 
            this.colCirID.Caption = "Circuit ID";
            this.colCirID.FieldName = "CirID";
            this.colCirID.Name = "colCirID";
            this.colCirID.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colCirID.Visible = true;
            this.colCirID.VisibleIndex = 2;
            // 
            // colCirMode
            // 
            this.colCirMode.Caption = "Circuit Mode";
            this.colCirMode.FieldName = "CirMode";
            this.colCirMode.Name = "colCirMode";
            this.colCirMode.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colCirMode.Visible = true;
            this.colCirMode.VisibleIndex = 3;
            // 
            // colAssignable
            // 
            this.colAssignable.Caption = "Assignable Channel";
            this.colAssignable.FieldName = "ChanAssign";
            this.colAssignable.Name = "colAssignable";
            this.colAssignable.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colAssignable.Visible = true;
            this.colAssignable.VisibleIndex = 4;
            // 
            // colChanAssignBtn
            // 
            this.colChanAssignBtn.MaxWidth = 20;
            this.colChanAssignBtn.Name = "colChanAssignBtn";
            this.colChanAssignBtn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colChanAssignBtn.Visible = true;
            this.colChanAssignBtn.VisibleIndex = 5;
            this.colChanAssignBtn.Width = 20;
            // 
            // colCanBus1
            // 
            this.colCanBus1.Caption = "CAN Bus 1";
            this.colCanBus1.FieldName = "CanBus1";
            this.colCanBus1.Name = "colCanBus1";
            this.colCanBus1.Visible = true;
            this.colCanBus1.VisibleIndex = 6;
            // 
            // colCanBus1Btn
            // 
            this.colCanBus1Btn.MaxWidth = 10;
            this.colCanBus1Btn.Name = "colCanBus1Btn";
            this.colCanBus1Btn.Visible = true;
            this.colCanBus1Btn.VisibleIndex = 7;
            this.colCanBus1Btn.Width = 10;
            // 
            // colCanBus2
            // 
            this.colCanBus2.Caption = "CAN Bus 2";
            this.colCanBus2.FieldName = "CanBus2";
            this.colCanBus2.Name = "colCanBus2";
            this.colCanBus2.Visible = true;
            this.colCanBus2.VisibleIndex = 8;
            // 
            // colCanBus2Btn
            // 
            this.colCanBus2Btn.MaxWidth = 10;
            this.colCanBus2Btn.Name = "colCanBus1Btn";
            this.colCanBus2Btn.Visible = true;
            this.colCanBus2Btn.VisibleIndex = 9;
            this.colCanBus2Btn.Width = 10;
            // 
            // colCanBus3
            // 
            this.colCanBus3.Caption = "CAN Bus 3";
            this.colCanBus3.FieldName = "CanBus3";
            this.colCanBus3.Name = "colCanBus3";
            this.colCanBus3.Visible = true;
            this.colCanBus3.VisibleIndex = 10;
            // 
            // colCanBus3Btn
            // 
            this.colCanBus3Btn.MaxWidth = 10;
            this.colCanBus3Btn.Name = "colCanBus3Btn";
            this.colCanBus3Btn.Visible = true;
            this.colCanBus3Btn.VisibleIndex = 11;
            this.colCanBus3Btn.Width = 10;
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuInsertBefore),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveUp, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveDown),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuCopyCirAssign, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuPasteCirAssign),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuDeleteCirAssign),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuCopyCirCanSig, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuPasteCirCanSig),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuDeleteCirCanSig),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRedo)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // menuInsertBefore
            // 
            this.menuInsertBefore.Caption = "Insert Before";
            this.menuInsertBefore.Id = 0;
            this.menuInsertBefore.Name = "menuInsertBefore";
            this.menuInsertBefore.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuInsertBefore_ItemClick);
            // 
            // menuAdd
            // 
            this.menuAdd.Caption = "Add to End";
            this.menuAdd.Id = 1;
            this.menuAdd.Name = "menuAdd";
            this.menuAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAdd_ItemClick);
            // 
            // menuDelete
            // 
            this.menuDelete.Caption = "Delete";
            this.menuDelete.Id = 2;
            this.menuDelete.Name = "menuDelete";
            this.menuDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuDelete_ItemClick);
            // 
            // menuMoveUp
            // 
            this.menuMoveUp.Caption = "Move Up";
            this.menuMoveUp.Id = 3;
            this.menuMoveUp.Name = "menuMoveUp";
            this.menuMoveUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMoveUp_ItemClick);
            // 
            // menuMoveDown
            // 
            this.menuMoveDown.Caption = "Move Down";
            this.menuMoveDown.Id = 4;
            this.menuMoveDown.Name = "menuMoveDown";
            this.menuMoveDown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMoveDown_ItemClick);
            // 
            // menuCopyCirAssign
            // 
            this.menuCopyCirAssign.Caption = "Copy Circuit Assignment";
            this.menuCopyCirAssign.Id = 7;
            this.menuCopyCirAssign.Name = "menuCopyCirAssign";
            this.menuCopyCirAssign.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuCopyCirAssign_ItemClick);
            // 
            // menuPasteCirAssign
            // 
            this.menuPasteCirAssign.Caption = "Paste Circuit Assignment";
            this.menuPasteCirAssign.Id = 8;
            this.menuPasteCirAssign.Name = "menuPasteCirAssign";
            this.menuPasteCirAssign.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuPasteCirAssign_ItemClick);
            // 
            // menuDeleteCirAssign
            // 
            this.menuDeleteCirAssign.Caption = "Delete Circuit Assignment";
            this.menuDeleteCirAssign.Id = 9;
            this.menuDeleteCirAssign.Name = "menuDeleteCirAssign";
            this.menuDeleteCirAssign.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuDeleteCirAssign_ItemClick);
            // 
            // menuCopyCirCanSig
            // 
            this.menuCopyCirCanSig.Caption = "Copy Circuit CAN Signals";
            this.menuCopyCirCanSig.Id = 10;
            this.menuCopyCirCanSig.Name = "menuCopyCirCanSig";
            this.menuCopyCirCanSig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuCopyCirCanSig_ItemClick);
            // 
            // menuPasteCirCanSig
            // 
            this.menuPasteCirCanSig.Caption = "Paste Circuit CAN Signals";
            this.menuPasteCirCanSig.Id = 11;
            this.menuPasteCirCanSig.Name = "menuPasteCirCanSig";
            this.menuPasteCirCanSig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuPasteCirCanSig_ItemClick);
            // 
            // menuDeleteCirCanSig
            // 
            this.menuDeleteCirCanSig.Caption = "Delete Circuit CAN Signals";
            this.menuDeleteCirCanSig.Id = 12;
            this.menuDeleteCirCanSig.Name = "menuDeleteCirCanSig";
            this.menuDeleteCirCanSig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuDeleteCirCanSig_ItemClick);
            // 
            // menuUndo
            // 
            this.menuUndo.Caption = "Undo";
            this.menuUndo.Id = 5;
            this.menuUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z));
            this.menuUndo.Name = "menuUndo";
            this.menuUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuUndo_ItemClick);
            // 
            // menuRedo
            // 
            this.menuRedo.Caption = "Redo";
            this.menuRedo.Id = 6;
            this.menuRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y));
            this.menuRedo.Name = "menuRedo";
            this.menuRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuRedo_ItemClick);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuInsertBefore,
            this.menuAdd,
            this.menuDelete,
            this.menuMoveUp,
            this.menuMoveDown,
            this.menuUndo,
            this.menuRedo,
            this.menuCopyCirAssign,
            this.menuPasteCirAssign,
            this.menuDeleteCirAssign,
            this.menuCopyCirCanSig,
            this.menuPasteCirCanSig,
            this.menuDeleteCirCanSig});
            this.barManager1.MaxItemId = 13;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(693, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 345);
            this.barDockControlBottom.Size = new System.Drawing.Size(693, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 345);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(693, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 345);
            // 
            // CircuitEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridCircuits);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "CircuitEditor";
            this.Size = new System.Drawing.Size(693, 345);
            ((System.ComponentModel.ISupportInitialize)(this.gridCircuits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraGrid.GridControl gridCircuits;
        private GridViewSolutionEditor gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colCycler;
        private DevExpress.XtraGrid.Columns.GridColumn colCirAddress;
        private DevExpress.XtraGrid.Columns.GridColumn colCirID;
        private DevExpress.XtraGrid.Columns.GridColumn colCirMode;
        private DevExpress.XtraGrid.Columns.GridColumn colAssignable;
        private DevExpress.XtraGrid.Columns.GridColumn colChanAssignBtn;
        private DevExpress.XtraGrid.Columns.GridColumn colCanBus1;
        private DevExpress.XtraGrid.Columns.GridColumn colCanBus1Btn;
        private DevExpress.XtraGrid.Columns.GridColumn colCanBus2;
        private DevExpress.XtraGrid.Columns.GridColumn colCanBus2Btn;
        private DevExpress.XtraGrid.Columns.GridColumn colCanBus3;
        private DevExpress.XtraGrid.Columns.GridColumn colCanBus3Btn;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem menuInsertBefore;
        private DevExpress.XtraBars.BarButtonItem menuAdd;
        private DevExpress.XtraBars.BarButtonItem menuDelete;
        private DevExpress.XtraBars.BarButtonItem menuMoveUp;
        private DevExpress.XtraBars.BarButtonItem menuMoveDown;
        private DevExpress.XtraBars.BarButtonItem menuCopyCirAssign;
        private DevExpress.XtraBars.BarButtonItem menuPasteCirAssign;
        private DevExpress.XtraBars.BarButtonItem menuDeleteCirAssign;
        private DevExpress.XtraBars.BarButtonItem menuCopyCirCanSig;
        private DevExpress.XtraBars.BarButtonItem menuPasteCirCanSig;
        private DevExpress.XtraBars.BarButtonItem menuDeleteCirCanSig;
        private DevExpress.XtraBars.BarButtonItem menuUndo;
        private DevExpress.XtraBars.BarButtonItem menuRedo;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
    }
}
