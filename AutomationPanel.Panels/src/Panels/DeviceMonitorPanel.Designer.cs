namespace Console.Panels {
    partial class DeviceMonitorPanel {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceMonitorPanel));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.btnResetFaults = new DevExpress.XtraEditors.SimpleButton();
            this.DevMonImgList = new System.Windows.Forms.ImageList(this.components);
            this.btnSoundCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelFaultAlarms = new System.Windows.Forms.Label();
            this.labelInfo = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelNumDisabled = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelNumFaults = new DevExpress.XtraEditors.LabelControl();
            this.labelNumCriticals = new DevExpress.XtraEditors.LabelControl();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnEnable = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDisplay = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.popupMenuActions = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.menuItemAddGroup = new DevExpress.XtraBars.BarSubItem();
            this.menuActionSelectFields = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionAddChannels = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionRemoveChannels = new DevExpress.XtraBars.BarButtonItem();
            this.menuTabEditRename = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionSetValue = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.menuActionAddEmptyList = new DevExpress.XtraBars.BarButtonItem();
            this.labelMID = new DevExpress.XtraEditors.LabelControl();
            this.labelAction = new DevExpress.XtraEditors.LabelControl();
            this.textInfo = new DevExpress.XtraEditors.LabelControl();
            this.textMID = new DevExpress.XtraEditors.LabelControl();
            this.textAction = new DevExpress.XtraEditors.LabelControl();
            this.btnModuleConfiguration = new DevExpress.XtraEditors.SimpleButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuActions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnResetFaults
            // 
            this.btnResetFaults.Appearance.Image = PanelsResources.Go;
            this.btnResetFaults.Appearance.Options.UseImage = true;
            this.btnResetFaults.ImageIndex = 2;
            this.btnResetFaults.ImageList = this.DevMonImgList;
            resources.ApplyResources(this.btnResetFaults, "btnResetFaults");
            this.btnResetFaults.Name = "btnResetFaults";
            this.btnResetFaults.Click += new System.EventHandler(this.btnResetFaults_Click);
            // 
            // DevMonImgList
            // 
            this.DevMonImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("DevMonImgList.ImageStream")));
            this.DevMonImgList.TransparentColor = System.Drawing.Color.Transparent;
            this.DevMonImgList.Images.SetKeyName(0, "Silence.png");
            this.DevMonImgList.Images.SetKeyName(1, "Sound.png");
            this.DevMonImgList.Images.SetKeyName(2, "DevMonReset.png");
            this.DevMonImgList.Images.SetKeyName(3, "module.ico");
            // 
            // btnSoundCancel
            // 
            this.btnSoundCancel.ImageIndex = 0;
            this.btnSoundCancel.ImageList = this.DevMonImgList;
            resources.ApplyResources(this.btnSoundCancel, "btnSoundCancel");
            this.btnSoundCancel.Name = "btnSoundCancel";
            this.btnSoundCancel.Click += new System.EventHandler(this.btnSoundCancel_Click);
            // 
            // labelFaultAlarms
            // 
            resources.ApplyResources(this.labelFaultAlarms, "labelFaultAlarms");
            this.labelFaultAlarms.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.labelFaultAlarms.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelFaultAlarms.Name = "labelFaultAlarms";
            // 
            // labelInfo
            // 
            resources.ApplyResources(this.labelInfo, "labelInfo");
            this.labelInfo.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelInfo.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelInfo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.labelInfo.Name = "labelInfo";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelNumDisabled
            // 
            resources.ApplyResources(this.labelNumDisabled, "labelNumDisabled");
            this.labelNumDisabled.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelNumDisabled.Appearance.BackColor")));
            this.labelNumDisabled.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelNumDisabled.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.labelNumDisabled.Name = "labelNumDisabled";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelNumFaults
            // 
            resources.ApplyResources(this.labelNumFaults, "labelNumFaults");
            this.labelNumFaults.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelNumFaults.Appearance.BackColor")));
            this.labelNumFaults.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelNumFaults.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.labelNumFaults.Name = "labelNumFaults";
            // 
            // labelNumCriticals
            // 
            resources.ApplyResources(this.labelNumCriticals, "labelNumCriticals");
            this.labelNumCriticals.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelNumCriticals.Appearance.BackColor")));
            this.labelNumCriticals.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelNumCriticals.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.labelNumCriticals.Name = "labelNumCriticals";
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            gridLevelNode1.RelationName = "Level1";
            this.gridControl1.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridControl1.LookAndFeel.SkinName = "VS2010";
            this.gridControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonEdit1,
            this.repositoryItemButtonEdit2});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.EvenRow.BackColor")));
            this.gridView1.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView1.Appearance.HorzLine.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.HorzLine.BackColor")));
            this.gridView1.Appearance.HorzLine.Options.UseBackColor = true;
            this.gridView1.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.OddRow.BackColor")));
            this.gridView1.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView1.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.SelectedRow.BackColor")));
            this.gridView1.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridView1.Appearance.VertLine.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.VertLine.BackColor")));
            this.gridView1.Appearance.VertLine.Options.UseBackColor = true;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumnEnable,
            this.gridColumnDisplay,
            this.gridColumn3,
            this.gridColumn4,
            this.gridColumn5,
            this.gridColumn6});
            this.gridView1.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
            styleFormatCondition1});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            this.gridView1.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gridView1_CustomColumnSort);
            this.gridView1.Click += new System.EventHandler(this.gridView1_Click);
            // 
            // gridColumn1
            // 
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.FieldName = "Module ID";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            this.gridColumn1.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumn1.OptionsColumn.AllowMove = false;
            this.gridColumn1.OptionsColumn.AllowShowHide = false;
            this.gridColumn1.OptionsColumn.ReadOnly = true;
            this.gridColumn1.OptionsFilter.AllowAutoFilter = false;
            this.gridColumn1.OptionsFilter.AllowFilter = false;
            this.gridColumn1.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // gridColumn2
            // 
            resources.ApplyResources(this.gridColumn2, "gridColumn2");
            this.gridColumn2.FieldName = "Module Name";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.OptionsColumn.AllowEdit = false;
            this.gridColumn2.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumn2.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumn2.OptionsColumn.ReadOnly = true;
            this.gridColumn2.OptionsFilter.AllowAutoFilter = false;
            this.gridColumn2.OptionsFilter.AllowFilter = false;
            this.gridColumn2.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // gridColumnEnable
            // 
            resources.ApplyResources(this.gridColumnEnable, "gridColumnEnable");
            this.gridColumnEnable.FieldName = "Status";
            this.gridColumnEnable.Name = "gridColumnEnable";
            this.gridColumnEnable.OptionsColumn.AllowEdit = false;
            this.gridColumnEnable.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnEnable.OptionsColumn.AllowMove = false;
            this.gridColumnEnable.OptionsFilter.AllowAutoFilter = false;
            this.gridColumnEnable.OptionsFilter.AllowFilter = false;
            this.gridColumnEnable.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // gridColumnDisplay
            // 
            resources.ApplyResources(this.gridColumnDisplay, "gridColumnDisplay");
            this.gridColumnDisplay.ColumnEdit = this.repositoryItemButtonEdit1;
            this.gridColumnDisplay.FieldName = "Module Display";
            this.gridColumnDisplay.Name = "gridColumnDisplay";
            this.gridColumnDisplay.OptionsColumn.AllowEdit = false;
            this.gridColumnDisplay.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnDisplay.OptionsColumn.AllowMove = false;
            this.gridColumnDisplay.OptionsColumn.AllowShowHide = false;
            this.gridColumnDisplay.OptionsColumn.ReadOnly = true;
            this.gridColumnDisplay.OptionsFilter.AllowAutoFilter = false;
            this.gridColumnDisplay.OptionsFilter.AllowFilter = false;
            this.gridColumnDisplay.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gridColumnDisplay.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // repositoryItemButtonEdit1
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit1, "repositoryItemButtonEdit1");
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemButtonEdit1.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            // 
            // gridColumn3
            // 
            resources.ApplyResources(this.gridColumn3, "gridColumn3");
            this.gridColumn3.FieldName = "Connection";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.OptionsColumn.AllowEdit = false;
            this.gridColumn3.OptionsColumn.ReadOnly = true;
            this.gridColumn3.OptionsFilter.AllowAutoFilter = false;
            this.gridColumn3.OptionsFilter.AllowFilter = false;
            this.gridColumn3.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // gridColumn4
            // 
            resources.ApplyResources(this.gridColumn4, "gridColumn4");
            this.gridColumn4.FieldName = "Busy";
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.OptionsColumn.AllowEdit = false;
            this.gridColumn4.OptionsColumn.ReadOnly = true;
            this.gridColumn4.OptionsFilter.AllowAutoFilter = false;
            this.gridColumn4.OptionsFilter.AllowFilter = false;
            this.gridColumn4.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // gridColumn5
            // 
            resources.ApplyResources(this.gridColumn5, "gridColumn5");
            this.gridColumn5.FieldName = "Fault";
            this.gridColumn5.Name = "gridColumn5";
            this.gridColumn5.OptionsColumn.AllowEdit = false;
            this.gridColumn5.OptionsColumn.ReadOnly = true;
            this.gridColumn5.OptionsFilter.AllowAutoFilter = false;
            this.gridColumn5.OptionsFilter.AllowFilter = false;
            this.gridColumn5.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // gridColumn6
            // 
            resources.ApplyResources(this.gridColumn6, "gridColumn6");
            this.gridColumn6.ColumnEdit = this.repositoryItemButtonEdit2;
            this.gridColumn6.Name = "gridColumn6";
            // 
            // repositoryItemButtonEdit2
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit2, "repositoryItemButtonEdit2");
            this.repositoryItemButtonEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEdit2.Buttons"))), PanelsResources.INDICATOR_TYPE_DESC, ((int)(resources.GetObject("repositoryItemButtonEdit2.Buttons1"))), ((bool)(resources.GetObject("repositoryItemButtonEdit2.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEdit2.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEdit2.Buttons4"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEdit2.Buttons5"))), PanelsResources.DevMonReset2, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, PanelsResources.INDICATOR_TYPE_DESC, resources.GetObject("repositoryItemButtonEdit2.Buttons6"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEdit2.Buttons7"))), ((bool)(resources.GetObject("repositoryItemButtonEdit2.Buttons8"))))});
            this.repositoryItemButtonEdit2.HideSelection = false;
            this.repositoryItemButtonEdit2.Name = "repositoryItemButtonEdit2";
            this.repositoryItemButtonEdit2.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemButtonEdit2.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.colReset_ButtonClick);
            // 
            // popupMenuActions
            // 
            this.popupMenuActions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem4)});
            this.popupMenuActions.Manager = this.barManager1;
            this.popupMenuActions.Name = "popupMenuActions";
            // 
            // barButtonItem4
            // 
            resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
            this.barButtonItem4.Id = 18;
            this.barButtonItem4.Name = "barButtonItem4";
            this.barButtonItem4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem4_ItemClick);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuItemAddGroup,
            this.menuActionSelectFields,
            this.menuActionAddChannels,
            this.menuActionRemoveChannels,
            this.menuTabEditRename,
            this.menuActionSetValue,
            this.barButtonItem1,
            this.menuActionAddEmptyList,
            this.barButtonItem4});
            this.barManager1.MaxItemId = 19;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // menuItemAddGroup
            // 
            resources.ApplyResources(this.menuItemAddGroup, "menuItemAddGroup");
            this.menuItemAddGroup.Id = 4;
            this.menuItemAddGroup.Name = "menuItemAddGroup";
            // 
            // menuActionSelectFields
            // 
            resources.ApplyResources(this.menuActionSelectFields, "menuActionSelectFields");
            this.menuActionSelectFields.Id = 6;
            this.menuActionSelectFields.Name = "menuActionSelectFields";
            // 
            // menuActionAddChannels
            // 
            resources.ApplyResources(this.menuActionAddChannels, "menuActionAddChannels");
            this.menuActionAddChannels.Id = 7;
            this.menuActionAddChannels.Name = "menuActionAddChannels";
            // 
            // menuActionRemoveChannels
            // 
            resources.ApplyResources(this.menuActionRemoveChannels, "menuActionRemoveChannels");
            this.menuActionRemoveChannels.Id = 8;
            this.menuActionRemoveChannels.Name = "menuActionRemoveChannels";
            // 
            // menuTabEditRename
            // 
            resources.ApplyResources(this.menuTabEditRename, "menuTabEditRename");
            this.menuTabEditRename.Id = 12;
            this.menuTabEditRename.Name = "menuTabEditRename";
            // 
            // menuActionSetValue
            // 
            resources.ApplyResources(this.menuActionSetValue, "menuActionSetValue");
            this.menuActionSetValue.Id = 13;
            this.menuActionSetValue.Name = "menuActionSetValue";
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 14;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // menuActionAddEmptyList
            // 
            resources.ApplyResources(this.menuActionAddEmptyList, "menuActionAddEmptyList");
            this.menuActionAddEmptyList.Id = 15;
            this.menuActionAddEmptyList.Name = "menuActionAddEmptyList";
            // 
            // labelMID
            // 
            resources.ApplyResources(this.labelMID, "labelMID");
            this.labelMID.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelMID.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.labelMID.Name = "labelMID";
            // 
            // labelAction
            // 
            resources.ApplyResources(this.labelAction, "labelAction");
            this.labelAction.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelAction.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelAction.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.labelAction.Name = "labelAction";
            // 
            // textInfo
            // 
            resources.ApplyResources(this.textInfo, "textInfo");
            this.textInfo.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.textInfo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.textInfo.Name = "textInfo";
            // 
            // textMID
            // 
            resources.ApplyResources(this.textMID, "textMID");
            this.textMID.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.textMID.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.textMID.Name = "textMID";
            // 
            // textAction
            // 
            resources.ApplyResources(this.textAction, "textAction");
            this.textAction.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.textAction.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.textAction.Name = "textAction";
            // 
            // btnModuleConfiguration
            // 
            resources.ApplyResources(this.btnModuleConfiguration, "btnModuleConfiguration");
            this.btnModuleConfiguration.ImageIndex = 3;
            this.btnModuleConfiguration.ImageList = this.DevMonImgList;
            this.btnModuleConfiguration.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.btnModuleConfiguration.Name = "btnModuleConfiguration";
            this.btnModuleConfiguration.Click += new System.EventHandler(this.btnModuleConfiguration_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.gridControl1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.labelFaultAlarms, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel2, 3, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.btnResetFaults);
            this.flowLayoutPanel1.Controls.Add(this.btnSoundCancel);
            this.flowLayoutPanel1.Controls.Add(this.btnModuleConfiguration);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.labelInfo, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.textAction, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.labelMID, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.textMID, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.labelAction, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.textInfo, 1, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.labelNumCriticals);
            this.flowLayoutPanel2.Controls.Add(this.labelNumFaults);
            this.flowLayoutPanel2.Controls.Add(this.labelControl2);
            this.flowLayoutPanel2.Controls.Add(this.labelNumDisabled);
            this.flowLayoutPanel2.Controls.Add(this.labelControl1);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // DeviceMonitorPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.MinimumSize = new System.Drawing.Size(850, 400);
            this.Name = "DeviceMonitorPanel";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuActions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnResetFaults;
        private DevExpress.XtraEditors.SimpleButton btnSoundCancel;
        private System.Windows.Forms.ImageList DevMonImgList;
        private System.Windows.Forms.Label labelFaultAlarms;
        private DevExpress.XtraEditors.LabelControl labelInfo;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelNumDisabled;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelNumFaults;
        private DevExpress.XtraEditors.LabelControl labelNumCriticals;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnEnable;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDisplay;
        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private DevExpress.XtraBars.PopupMenu popupMenuActions;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarSubItem menuItemAddGroup;
        private DevExpress.XtraBars.BarButtonItem menuActionSelectFields;
        private DevExpress.XtraBars.BarButtonItem menuActionAddChannels;
        private DevExpress.XtraBars.BarButtonItem menuActionRemoveChannels;
        private DevExpress.XtraBars.BarButtonItem menuTabEditRename;
        private DevExpress.XtraBars.BarButtonItem menuActionSetValue;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem menuActionAddEmptyList;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraEditors.LabelControl labelMID;
        private DevExpress.XtraEditors.LabelControl textInfo;
        private DevExpress.XtraEditors.LabelControl labelAction;
        private DevExpress.XtraEditors.LabelControl textAction;
        private DevExpress.XtraEditors.LabelControl textMID;
        private DevExpress.XtraEditors.SimpleButton btnModuleConfiguration;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
    }
}
