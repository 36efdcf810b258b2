namespace Panels.BRIRIBEX
{
    partial class CircuitMonitorPanel
    {
        /// <summary>
        /// Required method for Designer support: the circuit grid, the counters and buttons
        /// above it, and the grid's popup menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.textEditCircuitRunning = new DevExpress.XtraEditors.TextEdit();
            this.textEditCircuitTotal = new DevExpress.XtraEditors.TextEdit();
            this.btnStart = new DevExpress.XtraEditors.SimpleButton();
            this.btnStop = new DevExpress.XtraEditors.SimpleButton();
            this.btnPause = new DevExpress.XtraEditors.SimpleButton();
            this.btnCirInfo = new DevExpress.XtraEditors.SimpleButton();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.popupMenuActions = new DevExpress.XtraBars.PopupMenu(this.components);
            this.menuSelectColumn = new DevExpress.XtraBars.BarButtonItem();
            this.menuRefreshTestBatt = new DevExpress.XtraBars.BarButtonItem();
            this.menuApplyTest = new DevExpress.XtraBars.BarSubItem();
            this.menuApplyBattery = new DevExpress.XtraBars.BarSubItem();
            this.menuUnAssignBattID = new DevExpress.XtraBars.BarButtonItem();
            this.menuAddGroup = new DevExpress.XtraBars.BarButtonItem();
            this.menuRenameGroup = new DevExpress.XtraBars.BarButtonItem();
            this.menuDeleteGroup = new DevExpress.XtraBars.BarButtonItem();
            this.menuMoveUp = new DevExpress.XtraBars.BarButtonItem();
            this.menuMoveDown = new DevExpress.XtraBars.BarButtonItem();
            this.menuMoveSpecimen = new DevExpress.XtraBars.BarButtonItem();
            this.menuApplyTestInGroup = new DevExpress.XtraBars.BarSubItem();
            this.menuApplyBatteryInGroup = new DevExpress.XtraBars.BarSubItem();
            this.menuExportBMSMapping = new DevExpress.XtraBars.BarButtonItem();
            this.menuImportBMSMapping = new DevExpress.XtraBars.BarButtonItem();
            this.SuspendLayout();
            //
            // top row: counters and buttons
            //
            this.labelControl1.Text = Resource1.CIRMON_CIRCUIT;
            this.labelControl2.Text = Resource1.CIRMON_START;
            this.textEditCircuitRunning.Properties.ReadOnly = true;
            this.textEditCircuitTotal.Properties.ReadOnly = true;
            this.btnStart.Text = Resource1.CIRMON_START;
            this.btnStop.Text = Resource1.CIRMON_DLG_STOP;
            this.btnPause.Text = Resource1.CIRMON_PAUSE;
            this.btnCirInfo.Text = Resource1.CIRMON_DLG_BATTID;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            this.btnCirInfo.Click += new System.EventHandler(this.btnCirInfo_Click);
            this.tableLayoutPanel2.ColumnCount = 8;
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Controls.Add(this.labelControl1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.textEditCircuitTotal, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelControl2, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.textEditCircuitRunning, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnStart, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnStop, 5, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnPause, 6, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnCirInfo, 7, 0);
            //
            // gridControl1
            //
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.MainView = this.gridView1;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.Click += new System.EventHandler(this.gridView1_Click);
            this.gridView1.DoubleClick += new System.EventHandler(this.gridView1_DoubleClick);
            this.gridView1.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView1_CustomRowCellEdit);
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowingEditor);
            this.gridView1.DragObjectDrop += new DevExpress.XtraGrid.Views.Base.DragObjectDropEventHandler(this.gridView1_DragObjectDrop);
            this.gridView1.DragObjectOver += new DevExpress.XtraGrid.Views.Base.DragObjectOverEventHandler(this.gridView1_DragObjectOver);
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gridControl1, 0, 1);
            //
            // barManager1 / popupMenuActions
            //
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.menuSelectColumn.Caption = Resource1.CIRMON_SELECT_TR;
            this.menuRefreshTestBatt.Caption = Resource1.CIRMON_REFRESH_TEST;
            this.menuApplyTest.Caption = Resource1.CIRMON_TESTS;
            this.menuApplyBattery.Caption = Resource1.CIRMON_BATT_SPEC;
            this.menuApplyTestInGroup.Caption = Resource1.CIRMON_TESTS;
            this.menuApplyBatteryInGroup.Caption = Resource1.CIRMON_BATT_SPEC;
            this.menuUnAssignBattID.Caption = Resource1.CIRMON_DLG_BATTID;
            this.menuAddGroup.Caption = "Add Group";
            this.menuRenameGroup.Caption = "Rename Group";
            this.menuDeleteGroup.Caption = "Delete Group";
            this.menuMoveUp.Caption = "Move Up";
            this.menuMoveDown.Caption = "Move Down";
            this.menuMoveSpecimen.Caption = "Move Specimen";
            this.menuExportBMSMapping.Caption = "Export BMS Mapping";
            this.menuImportBMSMapping.Caption = "Import BMS Mapping";
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuSelectColumn, this.menuRefreshTestBatt, this.menuApplyTest, this.menuApplyBattery, this.menuUnAssignBattID,
            this.menuAddGroup, this.menuRenameGroup, this.menuDeleteGroup, this.menuMoveUp, this.menuMoveDown,
            this.menuMoveSpecimen, this.menuApplyTestInGroup, this.menuApplyBatteryInGroup, this.menuExportBMSMapping, this.menuImportBMSMapping});
            this.popupMenuActions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuSelectColumn),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuUnAssignBattID),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRefreshTestBatt),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuApplyTest),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuApplyBattery),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuApplyTestInGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuApplyBatteryInGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAddGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRenameGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuDeleteGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveUp),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveDown),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveSpecimen),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuExportBMSMapping),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuImportBMSMapping)});
            this.popupMenuActions.Manager = this.barManager1;
            this.popupMenuActions.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenuActions_BeforePopup);
            this.menuUnAssignBattID.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuUnAssignBattID_ItemClick);
            this.menuAddGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddGroup_ItemClick);
            this.menuRenameGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuRenameGroup_ItemClick);
            this.menuDeleteGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuDeleteGroup_ItemClick);
            this.menuMoveUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMoveUp_ItemClick);
            this.menuMoveDown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMoveDown_ItemClick);
            this.menuMoveSpecimen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMoveSpecimen_ItemClick);
            this.menuExportBMSMapping.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuExportSpecimen_ItemClick);
            this.menuImportBMSMapping.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuImportSpecimen_ItemClick);
            //
            // CircuitMonitorPanel
            //
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "CircuitMonitorPanel";
            this.Load += new System.EventHandler(this.CircuitMonitorPanel_Load);
            this.Size = new System.Drawing.Size(800, 400);
            this.ResumeLayout(false);
        }
    }
}
