namespace Console.Panels
{
    partial class MessagesPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Console.Panels.MessagesPanel));
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageSys = new DevExpress.XtraTab.XtraTabPage();
            this.tableLayoutPanelSys = new System.Windows.Forms.TableLayoutPanel();
            this.gridControlSys = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnSysId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSysType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSysTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSysSource = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSysMsg = new DevExpress.XtraGrid.Columns.GridColumn();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkButtonSysProc = new DevExpress.XtraEditors.CheckButton();
            this.checkButtonSysLimit = new DevExpress.XtraEditors.CheckButton();
            this.checkButtonSysErrors = new DevExpress.XtraEditors.CheckButton();
            this.checkButtonSysWarn = new DevExpress.XtraEditors.CheckButton();
            this.checkButtonSysOther = new DevExpress.XtraEditors.CheckButton();
            this.xtraTabPageOp = new DevExpress.XtraTab.XtraTabPage();
            this.gridControlOp = new DevExpress.XtraGrid.GridControl();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnOpId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnOpTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnOpSource = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnOpMsg = new DevExpress.XtraGrid.Columns.GridColumn();
            this.xtraTabPageSysLog = new DevExpress.XtraTab.XtraTabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnSysLogRefresh = new DevExpress.XtraEditors.SimpleButton();
            this.gridControlSysLog = new DevExpress.XtraGrid.GridControl();
            this.gridView4 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColSeq = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColTypeImage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.menuActionRemove = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionPrint = new DevExpress.XtraBars.BarButtonItem();
            this.menuViewAction = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuActions = new DevExpress.XtraBars.PopupMenu(this.components);
            this.xtraTabPageEvent = new DevExpress.XtraTab.XtraTabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanelEvent = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkButtonEventGray = new DevExpress.XtraEditors.CheckButton();
            this.checkButtonEventYellow = new DevExpress.XtraEditors.CheckButton();
            this.checkButtonEventRed = new DevExpress.XtraEditors.CheckButton();
            this.checkButtonEventGreen = new DevExpress.XtraEditors.CheckButton();
            this.checkButtonEventMalformed = new DevExpress.XtraEditors.CheckButton();
            this.btnEventSettings = new DevExpress.XtraEditors.SimpleButton();
            this.gridControlEvent = new DevExpress.XtraGrid.GridControl();
            this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnEventID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnEventType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnEventTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnEventSource = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnEventMsg = new DevExpress.XtraGrid.Columns.GridColumn();
            this.richEditControl1 = new DevExpress.XtraRichEdit.RichEditControl();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPageSys.SuspendLayout();
            this.tableLayoutPanelSys.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.xtraTabPageOp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlOp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            this.xtraTabPageSysLog.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSysLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuActions)).BeginInit();
            this.xtraTabPageEvent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanelEvent.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlEvent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPageSys;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageSys,
            this.xtraTabPageOp,
            this.xtraTabPageSysLog,
            this.xtraTabPageEvent});
            // 
            // xtraTabPageSys
            // 
            this.xtraTabPageSys.Controls.Add(this.tableLayoutPanelSys);
            this.xtraTabPageSys.Name = "xtraTabPageSys";
            resources.ApplyResources(this.xtraTabPageSys, "xtraTabPageSys");
            // 
            // tableLayoutPanelSys
            // 
            resources.ApplyResources(this.tableLayoutPanelSys, "tableLayoutPanelSys");
            this.tableLayoutPanelSys.Controls.Add(this.gridControlSys, 0, 1);
            this.tableLayoutPanelSys.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanelSys.Name = "tableLayoutPanelSys";
            // 
            // gridControlSys
            // 
            resources.ApplyResources(this.gridControlSys, "gridControlSys");
            this.gridControlSys.LookAndFeel.SkinName = "VS2010";
            this.gridControlSys.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControlSys.MainView = this.gridView1;
            this.gridControlSys.Name = "gridControlSys";
            this.gridControlSys.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnSysId,
            this.gridColumnSysType,
            this.gridColumnSysTime,
            this.gridColumnSysSource,
            this.gridColumnSysMsg});
            this.gridView1.GridControl = this.gridControlSys;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumnSysId, DevExpress.Data.ColumnSortOrder.Descending)});
            // 
            // gridColumnSysId
            // 
            resources.ApplyResources(this.gridColumnSysId, "gridColumnSysId");
            this.gridColumnSysId.FieldName = "id";
            this.gridColumnSysId.Name = "gridColumnSysId";
            this.gridColumnSysId.OptionsColumn.AllowEdit = false;
            // 
            // gridColumnSysType
            // 
            resources.ApplyResources(this.gridColumnSysType, "gridColumnSysType");
            this.gridColumnSysType.FieldName = "MsgIcon";
            this.gridColumnSysType.FieldNameSortGroup = "MsgTypeText";
            this.gridColumnSysType.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.gridColumnSysType.Name = "gridColumnSysType";
            this.gridColumnSysType.OptionsColumn.AllowEdit = false;
            this.gridColumnSysType.OptionsColumn.FixedWidth = true;
            this.gridColumnSysType.OptionsColumn.ShowCaption = false;
            this.gridColumnSysType.OptionsFilter.FilterBySortField = DevExpress.Utils.DefaultBoolean.True;
            // 
            // gridColumnSysTime
            // 
            resources.ApplyResources(this.gridColumnSysTime, "gridColumnSysTime");
            this.gridColumnSysTime.DisplayFormat.FormatString = "yyyy/MM/dd HH:mm:ss";
            this.gridColumnSysTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumnSysTime.FieldName = "timestamp";
            this.gridColumnSysTime.MinWidth = 150;
            this.gridColumnSysTime.Name = "gridColumnSysTime";
            this.gridColumnSysTime.OptionsColumn.AllowEdit = false;
            this.gridColumnSysTime.OptionsColumn.FixedWidth = true;
            // 
            // gridColumnSysSource
            // 
            resources.ApplyResources(this.gridColumnSysSource, "gridColumnSysSource");
            this.gridColumnSysSource.FieldName = "sender";
            this.gridColumnSysSource.MinWidth = 150;
            this.gridColumnSysSource.Name = "gridColumnSysSource";
            this.gridColumnSysSource.OptionsColumn.AllowEdit = false;
            this.gridColumnSysSource.OptionsColumn.FixedWidth = true;
            // 
            // gridColumnSysMsg
            // 
            resources.ApplyResources(this.gridColumnSysMsg, "gridColumnSysMsg");
            this.gridColumnSysMsg.FieldName = "displaymsg";
            this.gridColumnSysMsg.MinWidth = 100;
            this.gridColumnSysMsg.Name = "gridColumnSysMsg";
            this.gridColumnSysMsg.OptionsColumn.AllowEdit = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.checkButtonSysProc);
            this.flowLayoutPanel1.Controls.Add(this.checkButtonSysLimit);
            this.flowLayoutPanel1.Controls.Add(this.checkButtonSysErrors);
            this.flowLayoutPanel1.Controls.Add(this.checkButtonSysWarn);
            this.flowLayoutPanel1.Controls.Add(this.checkButtonSysOther);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // checkButtonSysProc
            // 
            this.checkButtonSysProc.Appearance.Options.UseTextOptions = true;
            this.checkButtonSysProc.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.checkButtonSysProc, "checkButtonSysProc");
            this.checkButtonSysProc.Name = "checkButtonSysProc";
            this.checkButtonSysProc.CheckedChanged += new System.EventHandler(this.checkButtonSysProc_CheckedChanged);
            // 
            // checkButtonSysLimit
            // 
            this.checkButtonSysLimit.Appearance.Options.UseTextOptions = true;
            this.checkButtonSysLimit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.checkButtonSysLimit, "checkButtonSysLimit");
            this.checkButtonSysLimit.Name = "checkButtonSysLimit";
            this.checkButtonSysLimit.CheckedChanged += new System.EventHandler(this.checkButtonSysLimit_CheckedChanged);
            // 
            // checkButtonSysErrors
            // 
            this.checkButtonSysErrors.Appearance.Options.UseTextOptions = true;
            this.checkButtonSysErrors.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.checkButtonSysErrors, "checkButtonSysErrors");
            this.checkButtonSysErrors.Name = "checkButtonSysErrors";
            this.checkButtonSysErrors.CheckedChanged += new System.EventHandler(this.checkButtonSysErrors_CheckedChanged);
            // 
            // checkButtonSysWarn
            // 
            this.checkButtonSysWarn.Appearance.Options.UseTextOptions = true;
            this.checkButtonSysWarn.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.checkButtonSysWarn, "checkButtonSysWarn");
            this.checkButtonSysWarn.Name = "checkButtonSysWarn";
            this.checkButtonSysWarn.CheckedChanged += new System.EventHandler(this.checkButtonSysWarn_CheckedChanged);
            // 
            // checkButtonSysOther
            // 
            this.checkButtonSysOther.Appearance.Options.UseTextOptions = true;
            this.checkButtonSysOther.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.checkButtonSysOther, "checkButtonSysOther");
            this.checkButtonSysOther.Name = "checkButtonSysOther";
            this.checkButtonSysOther.CheckedChanged += new System.EventHandler(this.checkButtonSysOther_CheckedChanged);
            // 
            // xtraTabPageOp
            // 
            this.xtraTabPageOp.Controls.Add(this.gridControlOp);
            this.xtraTabPageOp.Name = "xtraTabPageOp";
            resources.ApplyResources(this.xtraTabPageOp, "xtraTabPageOp");
            // 
            // gridControlOp
            // 
            resources.ApplyResources(this.gridControlOp, "gridControlOp");
            this.gridControlOp.LookAndFeel.SkinName = "VS2010";
            this.gridControlOp.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControlOp.MainView = this.gridView2;
            this.gridControlOp.Name = "gridControlOp";
            this.gridControlOp.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView2});
            // 
            // gridView2
            // 
            this.gridView2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnOpId,
            this.gridColumnOpTime,
            this.gridColumnOpSource,
            this.gridColumnOpMsg});
            this.gridView2.GridControl = this.gridControlOp;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsCustomization.AllowGroup = false;
            this.gridView2.OptionsSelection.MultiSelect = true;
            this.gridView2.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            this.gridView2.OptionsView.ColumnAutoWidth = false;
            this.gridView2.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumnOpId
            // 
            resources.ApplyResources(this.gridColumnOpId, "gridColumnOpId");
            this.gridColumnOpId.FieldName = "id";
            this.gridColumnOpId.Name = "gridColumnOpId";
            this.gridColumnOpId.OptionsColumn.ShowCaption = false;
            // 
            // gridColumnOpTime
            // 
            resources.ApplyResources(this.gridColumnOpTime, "gridColumnOpTime");
            this.gridColumnOpTime.DisplayFormat.FormatString = "yyyy/MM/dd HH:mm:ss";
            this.gridColumnOpTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumnOpTime.FieldName = "timestamp";
            this.gridColumnOpTime.MinWidth = 120;
            this.gridColumnOpTime.Name = "gridColumnOpTime";
            this.gridColumnOpTime.OptionsColumn.AllowEdit = false;
            this.gridColumnOpTime.OptionsColumn.FixedWidth = true;
            // 
            // gridColumnOpSource
            // 
            resources.ApplyResources(this.gridColumnOpSource, "gridColumnOpSource");
            this.gridColumnOpSource.FieldName = "sender";
            this.gridColumnOpSource.MinWidth = 150;
            this.gridColumnOpSource.Name = "gridColumnOpSource";
            this.gridColumnOpSource.OptionsColumn.FixedWidth = true;
            // 
            // gridColumnOpMsg
            // 
            resources.ApplyResources(this.gridColumnOpMsg, "gridColumnOpMsg");
            this.gridColumnOpMsg.FieldName = "displaymsg";
            this.gridColumnOpMsg.Name = "gridColumnOpMsg";
            // 
            // xtraTabPageSysLog
            // 
            this.xtraTabPageSysLog.Controls.Add(this.tableLayoutPanel1);
            this.xtraTabPageSysLog.Name = "xtraTabPageSysLog";
            this.xtraTabPageSysLog.PageVisible = false;
            resources.ApplyResources(this.xtraTabPageSysLog, "xtraTabPageSysLog");
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gridControlSysLog, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.btnSysLogRefresh);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // btnSysLogRefresh
            // 
            resources.ApplyResources(this.btnSysLogRefresh, "btnSysLogRefresh");
            this.btnSysLogRefresh.Name = "btnSysLogRefresh";
            this.btnSysLogRefresh.Click += new System.EventHandler(this.btnSysLogRefresh_Click);
            // 
            // gridControlSysLog
            // 
            resources.ApplyResources(this.gridControlSysLog, "gridControlSysLog");
            this.gridControlSysLog.LookAndFeel.SkinName = "VS2010";
            this.gridControlSysLog.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControlSysLog.MainView = this.gridView4;
            this.gridControlSysLog.MenuManager = this.barManager1;
            this.gridControlSysLog.Name = "gridControlSysLog";
            this.gridControlSysLog.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView4});
            // 
            // gridView4
            // 
            this.gridView4.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColSeq,
            this.gridColTypeImage,
            this.gridColTime,
            this.gridColDesc});
            this.gridView4.GridControl = this.gridControlSysLog;
            this.gridView4.Name = "gridView4";
            this.gridView4.OptionsView.ColumnAutoWidth = false;
            this.gridView4.OptionsView.ShowGroupPanel = false;
            // 
            // gridColSeq
            // 
            resources.ApplyResources(this.gridColSeq, "gridColSeq");
            this.gridColSeq.FieldName = "Sequence";
            this.gridColSeq.Name = "gridColSeq";
            // 
            // gridColTypeImage
            // 
            this.gridColTypeImage.FieldName = "TypeImage";
            this.gridColTypeImage.FieldNameSortGroup = "TypeText";
            this.gridColTypeImage.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.gridColTypeImage.Name = "gridColTypeImage";
            this.gridColTypeImage.OptionsColumn.AllowEdit = false;
            this.gridColTypeImage.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColTypeImage.OptionsColumn.FixedWidth = true;
            this.gridColTypeImage.OptionsColumn.ShowCaption = false;
            this.gridColTypeImage.OptionsFilter.FilterBySortField = DevExpress.Utils.DefaultBoolean.True;
            resources.ApplyResources(this.gridColTypeImage, "gridColTypeImage");
            // 
            // gridColTime
            // 
            resources.ApplyResources(this.gridColTime, "gridColTime");
            this.gridColTime.DisplayFormat.FormatString = "d";
            this.gridColTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColTime.FieldName = "Time";
            this.gridColTime.Name = "gridColTime";
            this.gridColTime.OptionsColumn.AllowEdit = false;
            this.gridColTime.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            // 
            // gridColDesc
            // 
            resources.ApplyResources(this.gridColDesc, "gridColDesc");
            this.gridColDesc.FieldName = "Text";
            this.gridColDesc.Name = "gridColDesc";
            this.gridColDesc.OptionsColumn.AllowEdit = false;
            this.gridColDesc.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuActionRemove,
            this.menuActionPrint,
            this.menuViewAction});
            this.barManager1.MaxItemId = 8;
            this.barManager1.QueryShowPopupMenu += new DevExpress.XtraBars.QueryShowPopupMenuEventHandler(this.barManager1_QueryShowPopupMenu);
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
            // menuActionRemove
            // 
            resources.ApplyResources(this.menuActionRemove, "menuActionRemove");
            this.menuActionRemove.Id = 5;
            this.menuActionRemove.Name = "menuActionRemove";
            this.menuActionRemove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionRemove_ItemClick);
            // 
            // menuActionPrint
            // 
            resources.ApplyResources(this.menuActionPrint, "menuActionPrint");
            this.menuActionPrint.Id = 6;
            this.menuActionPrint.Name = "menuActionPrint";
            this.menuActionPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuActionPrint_ItemClick);
            // 
            // menuViewAction
            // 
            resources.ApplyResources(this.menuViewAction, "menuViewAction");
            this.menuViewAction.Id = 7;
            this.menuViewAction.Name = "menuViewAction";
            this.menuViewAction.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuViewAction_ItemClick);
            // 
            // popupMenuActions
            // 
            this.popupMenuActions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionRemove),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuActionPrint),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuViewAction)});
            this.popupMenuActions.Manager = this.barManager1;
            this.popupMenuActions.Name = "popupMenuActions";
            // 
            // xtraTabPageEvent
            // 
            this.xtraTabPageEvent.Controls.Add(this.splitContainer1);
            this.xtraTabPageEvent.Name = "xtraTabPageEvent";
            this.xtraTabPageEvent.PageVisible = false;
            resources.ApplyResources(this.xtraTabPageEvent, "xtraTabPageEvent");
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanelEvent);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.richEditControl1);
            // 
            // tableLayoutPanelEvent
            // 
            resources.ApplyResources(this.tableLayoutPanelEvent, "tableLayoutPanelEvent");
            this.tableLayoutPanelEvent.Controls.Add(this.flowLayoutPanel2, 0, 0);
            this.tableLayoutPanelEvent.Controls.Add(this.gridControlEvent, 0, 1);
            this.tableLayoutPanelEvent.Name = "tableLayoutPanelEvent";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.checkButtonEventGray);
            this.flowLayoutPanel2.Controls.Add(this.checkButtonEventYellow);
            this.flowLayoutPanel2.Controls.Add(this.checkButtonEventRed);
            this.flowLayoutPanel2.Controls.Add(this.checkButtonEventGreen);
            this.flowLayoutPanel2.Controls.Add(this.checkButtonEventMalformed);
            this.flowLayoutPanel2.Controls.Add(this.btnEventSettings);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // checkButtonEventGray
            // 
            this.checkButtonEventGray.Appearance.Options.UseTextOptions = true;
            this.checkButtonEventGray.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.checkButtonEventGray, "checkButtonEventGray");
            this.checkButtonEventGray.Name = "checkButtonEventGray";
            this.checkButtonEventGray.CheckedChanged += new System.EventHandler(this.checkButtonEventGray_CheckedChanged);
            // 
            // checkButtonEventYellow
            // 
            this.checkButtonEventYellow.Appearance.Options.UseTextOptions = true;
            this.checkButtonEventYellow.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.checkButtonEventYellow, "checkButtonEventYellow");
            this.checkButtonEventYellow.Name = "checkButtonEventYellow";
            this.checkButtonEventYellow.CheckedChanged += new System.EventHandler(this.checkButtonEventYellow_CheckedChanged);
            // 
            // checkButtonEventRed
            // 
            this.checkButtonEventRed.Appearance.Options.UseTextOptions = true;
            this.checkButtonEventRed.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.checkButtonEventRed, "checkButtonEventRed");
            this.checkButtonEventRed.Name = "checkButtonEventRed";
            this.checkButtonEventRed.CheckedChanged += new System.EventHandler(this.checkButtonEventRed_CheckedChanged);
            // 
            // checkButtonEventGreen
            // 
            this.checkButtonEventGreen.Appearance.Options.UseTextOptions = true;
            this.checkButtonEventGreen.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.checkButtonEventGreen, "checkButtonEventGreen");
            this.checkButtonEventGreen.Name = "checkButtonEventGreen";
            this.checkButtonEventGreen.CheckedChanged += new System.EventHandler(this.checkButtonEventGreen_CheckedChanged);
            // 
            // checkButtonEventMalformed
            // 
            this.checkButtonEventMalformed.Appearance.Options.UseTextOptions = true;
            this.checkButtonEventMalformed.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.checkButtonEventMalformed, "checkButtonEventMalformed");
            this.checkButtonEventMalformed.Name = "checkButtonEventMalformed";
            this.checkButtonEventMalformed.CheckedChanged += new System.EventHandler(this.checkButtonEventMalformed_CheckedChanged);
            // 
            // btnEventSettings
            // 
            this.btnEventSettings.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnEventSettings.ImageOptions.Image")));
            resources.ApplyResources(this.btnEventSettings, "btnEventSettings");
            this.btnEventSettings.Name = "btnEventSettings";
            this.btnEventSettings.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnEventSettings_MouseClick);
            // 
            // gridControlEvent
            // 
            resources.ApplyResources(this.gridControlEvent, "gridControlEvent");
            this.gridControlEvent.LookAndFeel.SkinName = "VS2010";
            this.gridControlEvent.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControlEvent.MainView = this.gridView3;
            this.gridControlEvent.Name = "gridControlEvent";
            this.gridControlEvent.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView3});
            // 
            // gridView3
            // 
            this.gridView3.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnEventID,
            this.gridColumnEventType,
            this.gridColumnEventTime,
            this.gridColumnEventSource,
            this.gridColumnEventMsg});
            this.gridView3.GridControl = this.gridControlEvent;
            this.gridView3.Name = "gridView3";
            this.gridView3.OptionsCustomization.AllowGroup = false;
            this.gridView3.OptionsCustomization.AllowSort = false;
            this.gridView3.OptionsSelection.MultiSelect = true;
            this.gridView3.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            this.gridView3.OptionsView.ColumnAutoWidth = false;
            this.gridView3.OptionsView.ShowGroupPanel = false;
            this.gridView3.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumnEventID, DevExpress.Data.ColumnSortOrder.Descending)});
            this.gridView3.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView3_FocusedRowChanged);
            // 
            // gridColumnEventID
            // 
            resources.ApplyResources(this.gridColumnEventID, "gridColumnEventID");
            this.gridColumnEventID.FieldName = "id";
            this.gridColumnEventID.Name = "gridColumnEventID";
            this.gridColumnEventID.OptionsColumn.AllowEdit = false;
            // 
            // gridColumnEventType
            // 
            resources.ApplyResources(this.gridColumnEventType, "gridColumnEventType");
            this.gridColumnEventType.FieldName = "MsgIcon";
            this.gridColumnEventType.FieldNameSortGroup = "MsgTypeText";
            this.gridColumnEventType.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.gridColumnEventType.Name = "gridColumnEventType";
            this.gridColumnEventType.OptionsColumn.AllowEdit = false;
            this.gridColumnEventType.OptionsColumn.FixedWidth = true;
            this.gridColumnEventType.OptionsColumn.ShowCaption = false;
            this.gridColumnEventType.OptionsFilter.FilterBySortField = DevExpress.Utils.DefaultBoolean.True;
            // 
            // gridColumnEventTime
            // 
            resources.ApplyResources(this.gridColumnEventTime, "gridColumnEventTime");
            this.gridColumnEventTime.DisplayFormat.FormatString = "yyyy/MM/dd HH:mm:ss";
            this.gridColumnEventTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumnEventTime.FieldName = "timestamp";
            this.gridColumnEventTime.MinWidth = 150;
            this.gridColumnEventTime.Name = "gridColumnEventTime";
            this.gridColumnEventTime.OptionsColumn.AllowEdit = false;
            this.gridColumnEventTime.OptionsColumn.FixedWidth = true;
            // 
            // gridColumnEventSource
            // 
            resources.ApplyResources(this.gridColumnEventSource, "gridColumnEventSource");
            this.gridColumnEventSource.FieldName = "sender";
            this.gridColumnEventSource.MinWidth = 150;
            this.gridColumnEventSource.Name = "gridColumnEventSource";
            this.gridColumnEventSource.OptionsColumn.AllowEdit = false;
            this.gridColumnEventSource.OptionsColumn.FixedWidth = true;
            // 
            // gridColumnEventMsg
            // 
            resources.ApplyResources(this.gridColumnEventMsg, "gridColumnEventMsg");
            this.gridColumnEventMsg.FieldName = "displaymsg";
            this.gridColumnEventMsg.MinWidth = 100;
            this.gridColumnEventMsg.Name = "gridColumnEventMsg";
            this.gridColumnEventMsg.OptionsColumn.AllowEdit = false;
            // 
            // richEditControl1
            // 
            this.richEditControl1.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            resources.ApplyResources(this.richEditControl1, "richEditControl1");
            this.richEditControl1.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
            this.richEditControl1.MenuManager = this.barManager1;
            this.richEditControl1.Name = "richEditControl1";
            this.richEditControl1.Options.Behavior.ShowPopupMenu = DevExpress.XtraRichEdit.DocumentCapability.Hidden;
            this.richEditControl1.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            this.richEditControl1.Options.Hyperlinks.ModifierKeys = DevExpress.Portable.Input.PortableKeys.None;
            this.richEditControl1.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            this.richEditControl1.Overtype = true;
            this.richEditControl1.ReadOnly = true;
            this.richEditControl1.ShowCaretInReadOnly = false;
            // 
            // MessagesPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.xtraTabControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "MessagesPanel";
            this.barManager1.SetPopupContextMenu(this, this.popupMenuActions);
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPageSys.ResumeLayout(false);
            this.tableLayoutPanelSys.ResumeLayout(false);
            this.tableLayoutPanelSys.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSys)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.xtraTabPageOp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlOp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            this.xtraTabPageSysLog.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSysLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuActions)).EndInit();
            this.xtraTabPageEvent.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanelEvent.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlEvent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSys;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageOp;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSysLog;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageEvent;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSys;
        private DevExpress.XtraGrid.GridControl gridControlSys;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevExpress.XtraEditors.CheckButton checkButtonSysProc;
        private DevExpress.XtraEditors.CheckButton checkButtonSysLimit;
        private DevExpress.XtraEditors.CheckButton checkButtonSysErrors;
        private DevExpress.XtraEditors.CheckButton checkButtonSysWarn;
        private DevExpress.XtraEditors.CheckButton checkButtonSysOther;
        private DevExpress.XtraGrid.GridControl gridControlOp;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSysTime;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSysSource;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSysMsg;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnOpTime;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnOpSource;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnOpMsg;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSysId;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnOpId;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSysType;
        private DevExpress.XtraBars.PopupMenu popupMenuActions;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem menuActionRemove;
        private DevExpress.XtraBars.BarButtonItem menuActionPrint;
        private DevExpress.XtraBars.BarButtonItem menuViewAction;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelEvent;
        private DevExpress.XtraGrid.GridControl gridControlEvent;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnEventID;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnEventType;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnEventTime;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnEventSource;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnEventMsg;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private DevExpress.XtraEditors.CheckButton checkButtonEventGray;
        private DevExpress.XtraEditors.CheckButton checkButtonEventYellow;
        private DevExpress.XtraEditors.CheckButton checkButtonEventRed;
        private DevExpress.XtraEditors.CheckButton checkButtonEventGreen;
        private DevExpress.XtraEditors.CheckButton checkButtonEventMalformed;
        private DevExpress.XtraRichEdit.RichEditControl richEditControl1;
        private DevExpress.XtraGrid.GridControl gridControlSysLog;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColTime;
        private DevExpress.XtraGrid.Columns.GridColumn gridColTypeImage;
        private DevExpress.XtraGrid.Columns.GridColumn gridColDesc;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton btnSysLogRefresh;
        private DevExpress.XtraGrid.Columns.GridColumn gridColSeq;
        private DevExpress.XtraEditors.SimpleButton btnEventSettings;
    }
}
