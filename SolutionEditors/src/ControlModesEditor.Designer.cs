namespace SolutionEditors
{
    partial class ControlModesEditor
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
            this.gridRows = new GridControlSolutionEditor();
            this.gridView1 = new GridViewSolutionEditor();
            this.colPIDGroup1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPIDGroup1Edit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colPIDGroup2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPIDGroup2Edit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colModeSwitchProcedure = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModeSwitchProcedureEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.btnInsertBefore = new DevExpress.XtraBars.BarButtonItem();
            this.btnAddToEnd = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnCut = new DevExpress.XtraBars.BarButtonItem();
            this.btnCopy = new DevExpress.XtraBars.BarButtonItem();
            this.btnPaste = new DevExpress.XtraBars.BarButtonItem();
            this.btnUndo = new DevExpress.XtraBars.BarButtonItem();
            this.btnRedo = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colPIDGroup1Edit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colPIDGroup2Edit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colModeSwitchProcedureEdit)).BeginInit();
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
            this.colModeSwitchProcedureEdit,
            this.colPIDGroup1Edit,
            this.colPIDGroup2Edit});
            this.gridRows.Size = new System.Drawing.Size(343, 252);
            this.gridRows.TabIndex = 0;
            this.gridRows.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.ColumnOrder = "PIDGroup1,PIDGroup2,ModeSwitchProcedure";
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colPIDGroup1,
            this.colPIDGroup2,
            this.colModeSwitchProcedure});
            this.gridView1.GridControl = this.gridRows;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.Click;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowEditor);
            this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            // 
            // colPIDGroup1
            // 
            this.colPIDGroup1.Caption = "PID Group 1";
            this.colPIDGroup1.ColumnEdit = this.colPIDGroup1Edit;
            this.colPIDGroup1.FieldName = "PIDGroup1";
            this.colPIDGroup1.Name = "colPIDGroup1";
            this.colPIDGroup1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPIDGroup1.OptionsFilter.AllowFilter = false;
            this.colPIDGroup1.Visible = true;
            this.colPIDGroup1.VisibleIndex = 0;
            // 
            // colPIDGroup1Edit
            // 
            this.colPIDGroup1Edit.AutoHeight = false;
            this.colPIDGroup1Edit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colPIDGroup1Edit.Name = "colPIDGroup1Edit";
            this.colPIDGroup1Edit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // colPIDGroup2
            // 
            this.colPIDGroup2.Caption = "PID Group 2";
            this.colPIDGroup2.ColumnEdit = this.colPIDGroup2Edit;
            this.colPIDGroup2.FieldName = "PIDGroup2";
            this.colPIDGroup2.Name = "colPIDGroup2";
            this.colPIDGroup2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPIDGroup2.OptionsFilter.AllowFilter = false;
            this.colPIDGroup2.Visible = true;
            this.colPIDGroup2.VisibleIndex = 1;
            // 
            // colPIDGroup2Edit
            // 
            this.colPIDGroup2Edit.AutoHeight = false;
            this.colPIDGroup2Edit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colPIDGroup2Edit.Name = "colPIDGroup2Edit";
            this.colPIDGroup2Edit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // colModeSwitchProcedure
            // 
            this.colModeSwitchProcedure.Caption = "Mode-Switch Procedure";
            this.colModeSwitchProcedure.ColumnEdit = this.colModeSwitchProcedureEdit;
            this.colModeSwitchProcedure.FieldName = "ModeSwitchProcedure";
            this.colModeSwitchProcedure.Name = "colModeSwitchProcedure";
            this.colModeSwitchProcedure.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colModeSwitchProcedure.OptionsFilter.AllowFilter = false;
            this.colModeSwitchProcedure.Visible = true;
            this.colModeSwitchProcedure.VisibleIndex = 2;
            // 
            // colModeSwitchProcedureEdit
            // 
            this.colModeSwitchProcedureEdit.AutoHeight = false;
            this.colModeSwitchProcedureEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colModeSwitchProcedureEdit.Name = "colModeSwitchProcedureEdit";
            this.colModeSwitchProcedureEdit.Sorted = true;
            this.colModeSwitchProcedureEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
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
            this.btnRedo});
            this.barManager1.MaxItemId = 10;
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
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRedo)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // ControlModesEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridRows);
            this.Name = "ControlModesEditor";
            this.Size = new System.Drawing.Size(343, 252);
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colPIDGroup1Edit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colPIDGroup2Edit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colModeSwitchProcedureEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            this.ResumeLayout(false);
        }

        private GridViewSolutionEditor gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colPIDGroup1;
        private DevExpress.XtraGrid.Columns.GridColumn colPIDGroup2;
        private DevExpress.XtraGrid.Columns.GridColumn colModeSwitchProcedure;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem btnInsertBefore;
        private DevExpress.XtraBars.BarButtonItem btnAddToEnd;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarButtonItem btnCut;
        private DevExpress.XtraBars.BarButtonItem btnCopy;
        private DevExpress.XtraBars.BarButtonItem btnPaste;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox colModeSwitchProcedureEdit;
        private DevExpress.XtraBars.BarButtonItem btnUndo;
        private DevExpress.XtraBars.BarButtonItem btnRedo;
        private GridControlSolutionEditor gridRows;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox colPIDGroup1Edit;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox colPIDGroup2Edit;
    }
}
