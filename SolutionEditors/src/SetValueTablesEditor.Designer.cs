namespace SolutionEditors
{
    partial class SetValueTablesEditor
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
            this.gridRows = new GridControlSolutionEditor();
            this.gridView1 = new GridViewSolutionEditor();
            this.colDelay = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colChannelName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.channelNameButton = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.colAlternateName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSetValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.btnInsertBefore = new DevExpress.XtraBars.BarButtonItem();
            this.btnAddToEnd = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnCut = new DevExpress.XtraBars.BarButtonItem();
            this.btnCopy = new DevExpress.XtraBars.BarButtonItem();
            this.btnPaste = new DevExpress.XtraBars.BarButtonItem();
            this.btnUndo = new DevExpress.XtraBars.BarButtonItem();
            this.btnRedo = new DevExpress.XtraBars.BarButtonItem();
            this.menuShowCustomerName = new DevExpress.XtraBars.BarCheckItem();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelNameButton)).BeginInit();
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
            this.channelNameButton});
            this.gridRows.Size = new System.Drawing.Size(343, 252);
            this.gridRows.TabIndex = 0;
            this.gridRows.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.ColumnOrder = "Delay,ChannelName,Alias,SetValue";
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colDelay,
            this.colChannelName,
            this.colSetValue,
            this.colAlternateName});
            this.gridView1.GridControl = this.gridRows;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.Click;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowEditor);
            this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            this.gridView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridView1_ValidatingEditor);
            // 
            // colDelay
            // 
            this.colDelay.Caption = "Delay";
            this.colDelay.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colDelay.FieldName = "Delay";
            this.colDelay.Name = "colDelay";
            this.colDelay.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colDelay.OptionsFilter.AllowFilter = false;
            this.colDelay.Visible = true;
            this.colDelay.VisibleIndex = 0;
            // 
            // colChannelName
            // 
            this.colChannelName.Caption = "Channel Name";
            this.colChannelName.ColumnEdit = this.channelNameButton;
            this.colChannelName.FieldName = "ChannelName";
            this.colChannelName.Name = "colChannelName";
            this.colChannelName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colChannelName.OptionsFilter.AllowFilter = false;
            this.colChannelName.Visible = true;
            this.colChannelName.VisibleIndex = 1;
            // 
            // channelNameButton
            // 
            this.channelNameButton.AutoHeight = false;
            this.channelNameButton.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.channelNameButton.Name = "channelNameButton";
            // 
            // colAlternateName
            // 
            this.colAlternateName.FieldName = "Alias";
            this.colAlternateName.Name = "colAlternateName";
            this.colAlternateName.OptionsColumn.AllowEdit = false;
            this.colAlternateName.OptionsColumn.ReadOnly = true;
            this.colAlternateName.Visible = true;
            this.colAlternateName.VisibleIndex = 2;
            // 
            // colSetValue
            // 
            this.colSetValue.Caption = "Set Value";
            this.colSetValue.ColumnEdit = this.channelNameButton;
            this.colSetValue.FieldName = "SetValue";
            this.colSetValue.Name = "colSetValue";
            this.colSetValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colSetValue.OptionsFilter.AllowFilter = false;
            this.colSetValue.Visible = true;
            this.colSetValue.VisibleIndex = 3;
            // 
            // barManager1
            // 
            this.barManager1.DockingEnabled = false;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnInsertBefore,
            this.btnAddToEnd,
            this.btnDelete,
            this.btnCut,
            this.btnCopy,
            this.btnPaste,
            this.btnUndo,
            this.btnRedo,
            this.menuShowCustomerName});
            this.barManager1.MaxItemId = 11;
            // 
            // btnInsertBefore
            // 
            this.btnInsertBefore.Caption = "Insert Before";
            this.btnInsertBefore.Id = 2;
            this.btnInsertBefore.Name = "btnInsertBefore";
            this.btnInsertBefore.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnInsertBefore_ItemClick);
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
            this.btnCut.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X));
            this.btnCut.Name = "btnCut";
            this.btnCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCut_ItemClick);
            // 
            // btnCopy
            // 
            this.btnCopy.Caption = "Copy";
            this.btnCopy.Id = 6;
            this.btnCopy.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C));
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCopy_ItemClick);
            // 
            // btnPaste
            // 
            this.btnPaste.Caption = "Paste";
            this.btnPaste.Id = 7;
            this.btnPaste.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V));
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPaste_ItemClick);
            // 
            // btnUndo
            // 
            this.btnUndo.Caption = "Undo";
            this.btnUndo.Id = 8;
            this.btnUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z));
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUndo_ItemClick);
            // 
            // btnRedo
            // 
            this.btnRedo.Caption = "Redo";
            this.btnRedo.Id = 9;
            this.btnRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y));
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRedo_ItemClick);
            // 
            // menuShowCustomerName
            // 
            this.menuShowCustomerName.Caption = "Show Customer Name";
            this.menuShowCustomerName.Id = 10;
            this.menuShowCustomerName.Name = "menuShowCustomerName";
            this.menuShowCustomerName.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.menuShowCustomerName_CheckedChanged);
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnInsertBefore),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddToEnd),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCut, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRedo),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuShowCustomerName)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // SetValueTablesEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridRows);
            this.Name = "SetValueTablesEditor";
            this.Size = new System.Drawing.Size(343, 252);
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelNameButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private GridViewSolutionEditor gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colDelay;
        private DevExpress.XtraGrid.Columns.GridColumn colChannelName;
        private DevExpress.XtraGrid.Columns.GridColumn colSetValue;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem btnInsertBefore;
        private DevExpress.XtraBars.BarButtonItem btnAddToEnd;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarButtonItem btnCut;
        private DevExpress.XtraBars.BarButtonItem btnCopy;
        private DevExpress.XtraBars.BarButtonItem btnPaste;
        private DevExpress.XtraBars.BarButtonItem btnUndo;
        private DevExpress.XtraBars.BarButtonItem btnRedo;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit channelNameButton;
        private DevExpress.XtraBars.BarCheckItem menuShowCustomerName;
        private GridControlSolutionEditor gridRows;
        private DevExpress.XtraGrid.Columns.GridColumn colAlternateName;
    }
}
