using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace SolutionEditors
{
    partial class LogOrderListEditor : XtraUserControl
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
            this.gridRows = new SolutionEditors.GridControlSolutionEditor();
            this.gridView1 = new SolutionEditors.GridViewSolutionEditor();
            this.colChannelName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAlias = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCustomerName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModuleID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStdDev = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkStdDev = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colMin = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkMin = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colMax = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkMax = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colDelta = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkDelta = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colCV = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkCV = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colRMS = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkRMS = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colDataQuality = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkDataQuality = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.channelNameButton = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.chkStepParam = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.chkAssignable = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.chkStepOp = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.chkDisplayable = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.chkLogged = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.chkLimits = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.cmbSetpoint = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.cmbLowLimit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.cmbHighLimit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.cmbDecimal = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.cmbUnits = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.btnAddToEnd = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnCut = new DevExpress.XtraBars.BarButtonItem();
            this.btnCopy = new DevExpress.XtraBars.BarButtonItem();
            this.btnPaste = new DevExpress.XtraBars.BarButtonItem();
            this.btnUndo = new DevExpress.XtraBars.BarButtonItem();
            this.btnRedo = new DevExpress.XtraBars.BarButtonItem();
            this.btnInsertBefore = new DevExpress.XtraBars.BarButtonItem();
            this.barMoveUp = new DevExpress.XtraBars.BarButtonItem();
            this.barMoveDown = new DevExpress.XtraBars.BarButtonItem();
            this.btnShowAliasCustomerName = new DevExpress.XtraBars.BarButtonItem();
            this.btnFind = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkStdDev)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDelta)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCV)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRMS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDataQuality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelNameButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkStepParam)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAssignable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkStepOp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDisplayable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLogged)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSetpoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLowLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbHighLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDecimal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridRows
            // 
            this.gridRows.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRows.Location = new System.Drawing.Point(0, 0);
            this.gridRows.MainView = this.gridView1;
            this.gridRows.Name = "gridRows";
            this.gridRows.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.channelNameButton,
            this.chkStepParam,
            this.chkAssignable,
            this.chkStepOp,
            this.chkDisplayable,
            this.chkLogged,
            this.chkLimits,
            this.cmbSetpoint,
            this.cmbLowLimit,
            this.cmbHighLimit,
            this.cmbDecimal,
            this.cmbUnits,
            this.chkStdDev,
            this.chkMin,
            this.chkMax,
            this.chkDelta,
            this.chkCV,
            this.chkRMS,
            this.chkDataQuality});
            this.gridRows.Size = new System.Drawing.Size(343, 252);
            this.gridRows.TabIndex = 0;
            this.gridRows.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridView1.ColumnOrder = "ChannelName,Alias,CustomerName,ModuleID,StdDev,Min,Max,Delta,CV,RMS,DataQuality";
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colChannelName,
            this.colAlias,
            this.colCustomerName,
            this.colModuleID,
            this.colStdDev,
            this.colMin,
            this.colMax,
            this.colDelta,
            this.colCV,
            this.colRMS,
            this.colDataQuality});
            this.gridView1.GridControl = this.gridRows;
            this.gridView1.IndicatorWidth = 30;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
            this.gridView1.OptionsFind.AllowFindPanel = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.RowCellClick += gridView1_RowCellClick;
            this.gridView1.RowCellStyle += gridView1_RowCellStyle;
            this.gridView1.FocusedRowChanged += gridView1_FocusedRowChanged;
            this.gridView1.CellValueChanged += gridView1_CellValueChanged;
            this.gridView1.CellValueChanging += gridView1_CellValueChanging;
            this.gridView1.ShowingEditor += gridView1_ShowEditor;
            // 
            // colChannelName
            // 
            this.colChannelName.Caption = "Channel";
            this.colChannelName.FieldName = "ChannelName";
            this.colChannelName.Name = "colChannelName";
            this.colChannelName.OptionsColumn.AllowEdit = false;
            this.colChannelName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colChannelName.OptionsColumn.FixedWidth = true;
            this.colChannelName.OptionsFilter.AllowFilter = false;
            this.colChannelName.Visible = true;
            this.colChannelName.VisibleIndex = 0;
            this.colChannelName.Width = 150;
            // 
            // colAlias
            // 
            this.colAlias.Caption = "Alias";
            this.colAlias.FieldName = "Alias";
            this.colAlias.Name = "colAlias";
            this.colAlias.OptionsColumn.AllowEdit = false;
            this.colAlias.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colAlias.OptionsColumn.FixedWidth = true;
            this.colAlias.OptionsFilter.AllowFilter = false;
            this.colAlias.Visible = true;
            this.colAlias.VisibleIndex = 1;
            this.colAlias.Width = 150;
            // 
            // colCustomerName
            // 
            this.colCustomerName.Caption = "Customer Name";
            this.colCustomerName.FieldName = "CustomerName";
            this.colCustomerName.Name = "colCustomerName";
            this.colCustomerName.OptionsColumn.AllowEdit = false;
            this.colCustomerName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colCustomerName.OptionsColumn.FixedWidth = true;
            this.colCustomerName.Visible = true;
            this.colCustomerName.VisibleIndex = 2;
            this.colCustomerName.Width = 150;
            // 
            // colModuleID
            // 
            this.colModuleID.Caption = "Module ID";
            this.colModuleID.FieldName = "ModuleID";
            this.colModuleID.Name = "colModuleID";
            this.colModuleID.OptionsColumn.AllowEdit = false;
            this.colModuleID.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colModuleID.OptionsColumn.FixedWidth = true;
            this.colModuleID.Visible = true;
            this.colModuleID.VisibleIndex = 3;
            // 
            // colStdDev
            // 
            this.colStdDev.Caption = "StdDev";
            this.colStdDev.ColumnEdit = this.chkStdDev;
            this.colStdDev.FieldName = "StdDev";
            this.colStdDev.Name = "colStdDev";
            this.colStdDev.OptionsColumn.FixedWidth = true;
            this.colStdDev.Visible = true;
            this.colStdDev.VisibleIndex = 4;
            this.colStdDev.Width = 50;
            // 
            // chkStdDev
            // 
            this.chkStdDev.AutoHeight = false;
            this.chkStdDev.Name = "chkStdDev";
            // 
            // colMin
            // 
            this.colMin.Caption = "Min";
            this.colMin.ColumnEdit = this.chkMin;
            this.colMin.FieldName = "Min";
            this.colMin.Name = "colMin";
            this.colMin.OptionsColumn.FixedWidth = true;
            this.colMin.Visible = true;
            this.colMin.VisibleIndex = 5;
            this.colMin.Width = 50;
            // 
            // chkMin
            // 
            this.chkMin.AutoHeight = false;
            this.chkMin.Name = "chkMin";
            // 
            // colMax
            // 
            this.colMax.Caption = "Max";
            this.colMax.ColumnEdit = this.chkMax;
            this.colMax.FieldName = "Max";
            this.colMax.Name = "colMax";
            this.colMax.OptionsColumn.FixedWidth = true;
            this.colMax.Visible = true;
            this.colMax.VisibleIndex = 6;
            this.colMax.Width = 50;
            // 
            // chkMax
            // 
            this.chkMax.AutoHeight = false;
            this.chkMax.Name = "chkMax";
            // 
            // colDelta
            // 
            this.colDelta.Caption = "Delta";
            this.colDelta.ColumnEdit = this.chkDelta;
            this.colDelta.FieldName = "Delta";
            this.colDelta.Name = "colDelta";
            this.colDelta.OptionsColumn.FixedWidth = true;
            this.colDelta.Visible = true;
            this.colDelta.VisibleIndex = 7;
            this.colDelta.Width = 50;
            // 
            // chkDelta
            // 
            this.chkDelta.AutoHeight = false;
            this.chkDelta.Name = "chkDelta";
            // 
            // colCV
            // 
            this.colCV.Caption = "CV";
            this.colCV.ColumnEdit = this.chkCV;
            this.colCV.FieldName = "CV";
            this.colCV.Name = "colCV";
            this.colCV.OptionsColumn.FixedWidth = true;
            this.colCV.Visible = true;
            this.colCV.VisibleIndex = 8;
            this.colCV.Width = 50;
            // 
            // chkCV
            // 
            this.chkCV.AutoHeight = false;
            this.chkCV.Name = "chkCV";
            // 
            // colRMS
            // 
            this.colRMS.Caption = "RMS";
            this.colRMS.ColumnEdit = this.chkRMS;
            this.colRMS.FieldName = "RMS";
            this.colRMS.Name = "colRMS";
            this.colRMS.OptionsColumn.FixedWidth = true;
            this.colRMS.Visible = true;
            this.colRMS.VisibleIndex = 9;
            this.colRMS.Width = 50;
            // 
            // chkRMS
            // 
            this.chkRMS.AutoHeight = false;
            this.chkRMS.Name = "chkRMS";
            // 
            // colDataQuality
            // 
            this.colDataQuality.Caption = "Data Quality";
            this.colDataQuality.ColumnEdit = this.chkDataQuality;
            this.colDataQuality.FieldName = "DataQuality";
            this.colDataQuality.Name = "colDataQuality";
            this.colDataQuality.OptionsColumn.FixedWidth = true;
            this.colDataQuality.Visible = true;
            this.colDataQuality.VisibleIndex = 10;
            this.colDataQuality.Width = 50;
            // 
            // chkDataQuality
            // 
            this.chkDataQuality.AutoHeight = false;
            this.chkDataQuality.Name = "chkDataQuality";
            // 
            // channelNameButton
            // 
            this.channelNameButton.AutoHeight = false;
            this.channelNameButton.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.channelNameButton.Name = "channelNameButton";
            // 
            // chkStepParam
            // 
            this.chkStepParam.AutoHeight = false;
            this.chkStepParam.Name = "chkStepParam";
            // 
            // chkAssignable
            // 
            this.chkAssignable.AutoHeight = false;
            this.chkAssignable.Name = "chkAssignable";
            // 
            // chkStepOp
            // 
            this.chkStepOp.AutoHeight = false;
            this.chkStepOp.Name = "chkStepOp";
            // 
            // chkDisplayable
            // 
            this.chkDisplayable.AutoHeight = false;
            this.chkDisplayable.Name = "chkDisplayable";
            // 
            // chkLogged
            // 
            this.chkLogged.AutoHeight = false;
            this.chkLogged.Name = "chkLogged";
            // 
            // chkLimits
            // 
            this.chkLimits.AutoHeight = false;
            this.chkLimits.Name = "chkLimits";
            // 
            // cmbSetpoint
            // 
            this.cmbSetpoint.AutoHeight = false;
            this.cmbSetpoint.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbSetpoint.Items.AddRange(new object[] {
            "",
            "Current",
            "Voltage",
            "Power",
            "Chamber"});
            this.cmbSetpoint.Name = "cmbSetpoint";
            this.cmbSetpoint.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // cmbLowLimit
            // 
            this.cmbLowLimit.AutoHeight = false;
            this.cmbLowLimit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbLowLimit.Name = "cmbLowLimit";
            // 
            // cmbHighLimit
            // 
            this.cmbHighLimit.AutoHeight = false;
            this.cmbHighLimit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbHighLimit.Name = "cmbHighLimit";
            // 
            // cmbDecimal
            // 
            this.cmbDecimal.AutoHeight = false;
            this.cmbDecimal.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbDecimal.Name = "cmbDecimal";
            this.cmbDecimal.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // cmbUnits
            // 
            this.cmbUnits.AutoHeight = false;
            this.cmbUnits.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbUnits.Name = "cmbUnits";
            // 
            // barManager1
            // 
            this.barManager1.DockingEnabled = false;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnAddToEnd,
            this.btnDelete,
            this.btnCut,
            this.btnCopy,
            this.btnPaste,
            this.btnUndo,
            this.btnRedo,
            this.btnInsertBefore,
            this.barMoveUp,
            this.barMoveDown,
            this.btnShowAliasCustomerName,
            this.btnFind});
            this.barManager1.MaxItemId = 16;
            // 
            // btnAddToEnd
            // 
            this.btnAddToEnd.Caption = "Add to End";
            this.btnAddToEnd.Id = 3;
            this.btnAddToEnd.Name = "btnAddToEnd";
            this.btnAddToEnd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddToEnd_ItemClick);
            // 
            // btnDelete
            // 
            this.btnDelete.Caption = "Delete";
            this.btnDelete.Id = 4;
            this.btnDelete.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Delete);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // btnCut
            // 
            this.btnCut.Caption = "Cut";
            this.btnCut.Id = 5;
            this.btnCut.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control));
            this.btnCut.Name = "btnCut";
            this.btnCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCut_ItemClick);
            // 
            // btnCopy
            // 
            this.btnCopy.Caption = "Copy";
            this.btnCopy.Id = 6;
            this.btnCopy.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control));
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCopy_ItemClick);
            // 
            // btnPaste
            // 
            this.btnPaste.Caption = "Paste";
            this.btnPaste.Id = 7;
            this.btnPaste.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control));
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPaste_ItemClick);
            // 
            // btnUndo
            // 
            this.btnUndo.Caption = "Undo";
            this.btnUndo.Id = 8;
            this.btnUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control));
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUndo_ItemClick);
            // 
            // btnRedo
            // 
            this.btnRedo.Caption = "Redo";
            this.btnRedo.Id = 9;
            this.btnRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control));
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRedo_ItemClick);
            // 
            // btnInsertBefore
            // 
            this.btnInsertBefore.Caption = "Insert Before";
            this.btnInsertBefore.Id = 11;
            this.btnInsertBefore.Name = "btnInsertBefore";
            this.btnInsertBefore.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnInsertBefore_ItemClick);
            // 
            // barMoveUp
            // 
            this.barMoveUp.Caption = "Move Up";
            this.barMoveUp.Id = 12;
            this.barMoveUp.Name = "barMoveUp";
            this.barMoveUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barMoveUp_ItemClick);
            // 
            // barMoveDown
            // 
            this.barMoveDown.Caption = "Move Down";
            this.barMoveDown.Id = 13;
            this.barMoveDown.Name = "barMoveDown";
            this.barMoveDown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barMoveDown_ItemClick);
            // 
            // btnShowAliasCustomerName
            // 
            this.btnShowAliasCustomerName.Caption = "Show Alias";
            this.btnShowAliasCustomerName.Id = 14;
            this.btnShowAliasCustomerName.Name = "btnShowAliasCustomerName";
            this.btnShowAliasCustomerName.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnShowAliasCustomerName_ItemClick);
            // 
            // btnFind
            // 
            this.btnFind.Caption = "Find";
            this.btnFind.Id = 15;
            this.btnFind.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F))));
            this.btnFind.Name = "btnFind";
            this.btnFind.ShowItemShortcut = DevExpress.Utils.DefaultBoolean.True;
            this.btnFind.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnFind_ItemClick);
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnInsertBefore),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddToEnd),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.barMoveUp, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barMoveDown),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCopy, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRedo),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnShowAliasCustomerName, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnFind)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // LogOrderListEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridRows);
            this.Name = "LogOrderListEditor";
            this.Size = new System.Drawing.Size(343, 252);
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkStdDev)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDelta)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCV)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRMS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDataQuality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelNameButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkStepParam)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAssignable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkStepOp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDisplayable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLogged)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSetpoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLowLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbHighLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDecimal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion

        private GridViewSolutionEditor gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colChannelName;
        private BarManager barManager1;
        private PopupMenu popupMenu1;
        private BarButtonItem btnAddToEnd;
        private BarButtonItem btnDelete;
        private BarButtonItem btnCut;
        private BarButtonItem btnCopy;
        private BarButtonItem btnPaste;
        private BarButtonItem btnUndo;
        private BarButtonItem btnRedo;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit channelNameButton;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkStepParam;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkStepOp;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkAssignable;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkDisplayable;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkLogged;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkLimits;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbSetpoint;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbLowLimit;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbHighLimit;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbDecimal;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbUnits;
        private GridControlSolutionEditor gridRows;
        private DevExpress.XtraGrid.Columns.GridColumn colAlias;
        private DevExpress.XtraGrid.Columns.GridColumn colStdDev;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkStdDev;
        private DevExpress.XtraGrid.Columns.GridColumn colMin;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkMin;
        private DevExpress.XtraGrid.Columns.GridColumn colMax;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkMax;
        private DevExpress.XtraGrid.Columns.GridColumn colDelta;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkDelta;
        private DevExpress.XtraGrid.Columns.GridColumn colCV;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkCV;
        private DevExpress.XtraGrid.Columns.GridColumn colRMS;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkRMS;
        private DevExpress.XtraGrid.Columns.GridColumn colDataQuality;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkDataQuality;
        private BarButtonItem btnInsertBefore;
        private BarButtonItem barMoveUp;
        private BarButtonItem barMoveDown;
        private BarButtonItem btnShowAliasCustomerName;
        private DevExpress.XtraGrid.Columns.GridColumn colCustomerName;
        private DevExpress.XtraGrid.Columns.GridColumn colModuleID;
        private BarButtonItem btnFind;
    }
}
