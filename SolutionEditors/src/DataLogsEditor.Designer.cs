namespace SolutionEditors
{
    partial class DataLogsEditor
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
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModuleID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLogType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cmbLogType = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colOutputType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cmbOutputType = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colTimeAlignChannels = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkTimeAlignChannels = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colRate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDuration = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAvgsToRecord = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAvgIncludePartial = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cmbAvgIPA = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colLOL = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cmbLOL = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colOutputFilename = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPostLogActions = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPreLogActions = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colChannelWaitFor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUvl = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cmbUvl = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.cmbOutputTypeDat = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.btnAddToEnd = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnCut = new DevExpress.XtraBars.BarButtonItem();
            this.btnCopy = new DevExpress.XtraBars.BarButtonItem();
            this.btnPaste = new DevExpress.XtraBars.BarButtonItem();
            this.btnUndo = new DevExpress.XtraBars.BarButtonItem();
            this.btnRedo = new DevExpress.XtraBars.BarButtonItem();
            this.btnSelectChannel = new DevExpress.XtraBars.BarButtonItem();
            this.btnAddToEndModuleID = new DevExpress.XtraBars.BarSubItem();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.listBoxControl1 = new DevExpress.XtraEditors.ListBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLogType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbOutputType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTimeAlignChannels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLOL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbUvl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbOutputTypeDat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAvgIPA)).BeginInit();
            this.SuspendLayout();
            // 
            // gridRows
            // 
            this.gridRows.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridRows.Location = new System.Drawing.Point(131, 0);
            this.gridRows.MainView = this.gridView1;
            this.gridRows.Name = "gridRows";
            this.gridRows.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.chkTimeAlignChannels,
            this.cmbLogType,
            this.cmbOutputType,
            this.cmbOutputTypeDat,
            this.cmbUvl,
            this.cmbLOL,
            this.cmbAvgIPA});
            this.gridRows.Size = new System.Drawing.Size(212, 252);
            this.gridRows.TabIndex = 0;
            this.gridRows.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.ColumnOrder = "Name,ModuleID,LogType,OutputType,TimeAlignChannels,Rate,Duration,NTR,LOL,OutputFi" +
    "lename,PreLogActions,PostLogActions,ChannelWaitFor,Uvl";
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colModuleID,
            this.colLogType,
            this.colOutputType,
            this.colTimeAlignChannels,
            this.colRate,
            this.colDuration,
            this.colAvgsToRecord,
            this.colAvgIncludePartial,
            this.colLOL,
            this.colOutputFilename,
            this.colPostLogActions,
            this.colPreLogActions,
            this.colChannelWaitFor,
            this.colUvl});
            this.gridView1.GridControl = this.gridRows;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(this.gridView1_RowCellClick);
            this.gridView1.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridView1_RowCellStyle);
            this.gridView1.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView1_CustomRowCellEdit);
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowEditor);
            this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            this.gridView1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.gridView1_KeyPress);
            this.gridView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridView1_ValidatingEditor);
            // 
            // colName
            // 
            this.colName.Caption = "Name";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            // 
            // colModuleID
            // 
            this.colModuleID.Caption = "Module ID";
            this.colModuleID.FieldName = "ModuleID";
            this.colModuleID.Name = "colModuleID";
            this.colModuleID.OptionsColumn.AllowEdit = false;
            this.colModuleID.OptionsColumn.ReadOnly = true;
            this.colModuleID.Visible = true;
            this.colModuleID.VisibleIndex = 1;
            // 
            // colLogType
            // 
            this.colLogType.Caption = "Log Type";
            this.colLogType.ColumnEdit = this.cmbLogType;
            this.colLogType.FieldName = "LogType";
            this.colLogType.Name = "colLogType";
            this.colLogType.Visible = true;
            this.colLogType.VisibleIndex = 2;
            // 
            // cmbLogType
            // 
            this.cmbLogType.AutoHeight = false;
            this.cmbLogType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbLogType.Name = "cmbLogType";
            // 
            // colOutputType
            // 
            this.colOutputType.Caption = "Output Type";
            this.colOutputType.ColumnEdit = this.cmbOutputType;
            this.colOutputType.FieldName = "OutputType";
            this.colOutputType.Name = "colOutputType";
            this.colOutputType.Visible = true;
            this.colOutputType.VisibleIndex = 3;
            // 
            // cmbOutputType
            // 
            this.cmbOutputType.AutoHeight = false;
            this.cmbOutputType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbOutputType.Name = "cmbOutputType";
            // 
            // colTimeAlignChannels
            // 
            this.colTimeAlignChannels.Caption = "Time Align Channels";
            this.colTimeAlignChannels.ColumnEdit = this.chkTimeAlignChannels;
            this.colTimeAlignChannels.FieldName = "TimeAlignChannels";
            this.colTimeAlignChannels.Name = "colTimeAlignChannels";
            this.colTimeAlignChannels.Visible = true;
            this.colTimeAlignChannels.VisibleIndex = 4;
            // 
            // chkTimeAlignChannels
            // 
            this.chkTimeAlignChannels.AutoHeight = false;
            this.chkTimeAlignChannels.Name = "chkTimeAlignChannels";
            // 
            // colRate
            // 
            this.colRate.Caption = "Rate (Hz)";
            this.colRate.FieldName = "Rate";
            this.colRate.Name = "colRate";
            this.colRate.Visible = true;
            this.colRate.VisibleIndex = 5;
            // 
            // colDuration
            // 
            this.colDuration.Caption = "Duration";
            this.colDuration.FieldName = "Duration";
            this.colDuration.Name = "colDuration";
            this.colDuration.Visible = true;
            this.colDuration.VisibleIndex = 6;
            // 
            // colAvgsToRecord
            // 
            this.colAvgsToRecord.Caption = "Avgs To Record";
            this.colAvgsToRecord.FieldName = "NTR";
            this.colAvgsToRecord.Name = "colAvgsToRecord";
            this.colAvgsToRecord.Visible = true;
            this.colAvgsToRecord.VisibleIndex = 7;
            // 
            // colAvgIncludePartial
            // 
            this.colAvgIncludePartial.Caption = "Include Partial Avg";
            this.colAvgIncludePartial.ColumnEdit = this.cmbAvgIPA;
            this.colAvgIncludePartial.FieldName = "IPA";
            this.colAvgIncludePartial.Name = "colAvgIncludePartial";
            this.colAvgIncludePartial.Visible = true;
            this.colAvgIncludePartial.VisibleIndex = 8;
            // 
            // cmbAvgIPA
            // 
            this.cmbAvgIPA.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbAvgIPA.Name = "cmbAvgIPA";
            this.cmbAvgIPA.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // colLOL
            // 
            this.colLOL.Caption = "LOL";
            this.colLOL.ColumnEdit = this.cmbLOL;
            this.colLOL.FieldName = "LOL";
            this.colLOL.Name = "colLOL";
            this.colLOL.Visible = true;
            this.colLOL.VisibleIndex = 9;
            // 
            // cmbLOL
            // 
            this.cmbLOL.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbLOL.Name = "cmbLOL";
            this.cmbLOL.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // colOutputFilename
            // 
            this.colOutputFilename.Caption = "Output Filename";
            this.colOutputFilename.FieldName = "OutputFilename";
            this.colOutputFilename.Name = "colOutputFilename";
            this.colOutputFilename.Visible = true;
            this.colOutputFilename.VisibleIndex = 10;
            // 
            // colPreLogActions
            // 
            this.colPreLogActions.Caption = "Pre Log Actions";
            this.colPreLogActions.FieldName = "PreLogActions";
            this.colPreLogActions.Name = "colPreLogActions";
            this.colPreLogActions.OptionsColumn.AllowEdit = false;
            this.colPreLogActions.Visible = true;
            this.colPreLogActions.VisibleIndex = 11;
            // 
            // colPostLogActions
            // 
            this.colPostLogActions.Caption = "Post Log Actions";
            this.colPostLogActions.FieldName = "PostLogActions";
            this.colPostLogActions.Name = "colPostLogActions";
            this.colPostLogActions.OptionsColumn.AllowEdit = false;
            this.colPostLogActions.Visible = true;
            this.colPostLogActions.VisibleIndex = 12;
            // 
            // colChannelWaitFor
            // 
            this.colChannelWaitFor.Caption = "Wait Channel";
            this.colChannelWaitFor.FieldName = "ChannelWaitFor";
            this.colChannelWaitFor.Name = "colChannelWaitFor";
            this.colChannelWaitFor.Visible = true;
            this.colChannelWaitFor.VisibleIndex = 13;
            // 
            // colUvl
            // 
            this.colUvl.Caption = "UVL File";
            this.colUvl.ColumnEdit = this.cmbUvl;
            this.colUvl.FieldName = "Uvl";
            this.colUvl.Name = "colUvl";
            this.colUvl.Visible = true;
            this.colUvl.VisibleIndex = 14;
            // 
            // cmbUvl
            // 
            this.cmbUvl.AutoHeight = false;
            this.cmbUvl.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbUvl.Name = "cmbUvl";
            // 
            // cmbOutputTypeDat
            // 
            this.cmbOutputTypeDat.AutoHeight = false;
            this.cmbOutputTypeDat.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbOutputTypeDat.Name = "cmbOutputTypeDat";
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
            this.btnSelectChannel,
            this.btnAddToEndModuleID});
            this.barManager1.MaxItemId = 13;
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
            // btnSelectChannel
            // 
            this.btnSelectChannel.Caption = "Select Channel";
            this.btnSelectChannel.Id = 11;
            this.btnSelectChannel.Name = "btnSelectChannel";
            this.btnSelectChannel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSelectChannel_ItemClick);
            // 
            // btnAddToEndModuleID
            // 
            this.btnAddToEndModuleID.Caption = "Add to End";
            this.btnAddToEndModuleID.Id = 12;
            this.btnAddToEndModuleID.Name = "btnAddToEndModuleID";
            this.btnAddToEndModuleID.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSelectChannel),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddToEnd, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddToEndModuleID),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCut, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRedo)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // listBoxControl1
            // 
            this.listBoxControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxControl1.Location = new System.Drawing.Point(0, 0);
            this.listBoxControl1.Name = "listBoxControl1";
            this.listBoxControl1.Size = new System.Drawing.Size(125, 252);
            this.listBoxControl1.TabIndex = 1;
            // 
            // DataLogsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listBoxControl1);
            this.Controls.Add(this.gridRows);
            this.Name = "DataLogsEditor";
            this.Size = new System.Drawing.Size(343, 252);
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLogType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbOutputType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTimeAlignChannels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLOL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbUvl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbOutputTypeDat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAvgIPA)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private GridControlSolutionEditor gridRows;
        private GridViewSolutionEditor gridView1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem btnAddToEnd;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarButtonItem btnCut;
        private DevExpress.XtraBars.BarButtonItem btnCopy;
        private DevExpress.XtraBars.BarButtonItem btnPaste;
        private DevExpress.XtraBars.BarButtonItem btnUndo;
        private DevExpress.XtraBars.BarButtonItem btnRedo;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colLogType;
        private DevExpress.XtraGrid.Columns.GridColumn colOutputType;
        private DevExpress.XtraGrid.Columns.GridColumn colTimeAlignChannels;
        private DevExpress.XtraGrid.Columns.GridColumn colRate;
        private DevExpress.XtraGrid.Columns.GridColumn colDuration;
        private DevExpress.XtraGrid.Columns.GridColumn colAvgsToRecord;
        private DevExpress.XtraGrid.Columns.GridColumn colAvgIncludePartial;
        private DevExpress.XtraGrid.Columns.GridColumn colLOL;
        private DevExpress.XtraGrid.Columns.GridColumn colOutputFilename;
        private DevExpress.XtraGrid.Columns.GridColumn colPostLogActions;
        private DevExpress.XtraGrid.Columns.GridColumn colPreLogActions;
        private DevExpress.XtraGrid.Columns.GridColumn colChannelWaitFor;
        private DevExpress.XtraGrid.Columns.GridColumn colUvl;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit cmbLogType;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit cmbOutputType;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit cmbOutputTypeDat;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit cmbUvl;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkTimeAlignChannels;
        private DevExpress.XtraBars.BarButtonItem btnSelectChannel;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbAvgIPA;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbLOL;
        private DevExpress.XtraGrid.Columns.GridColumn colModuleID;
        private DevExpress.XtraBars.BarSubItem btnAddToEndModuleID;
        private DevExpress.XtraEditors.ListBoxControl listBoxControl1;
    }

}
