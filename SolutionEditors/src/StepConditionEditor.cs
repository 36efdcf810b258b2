/*
 * Edits one step condition in a grid of condition rows, plus a label text box, inside a DevExpress
 * user control. Setting Item loads the condition from its file, binds its Rows list straight to
 * the grid, and subscribes to the condition's undo manager. Cell edits, inserts, appends, deletes
 * and moves each push an undo record and mark the condition's collection dirty. A shared context
 * row handle decides which popup menu items are enabled and which row the menu commands act on. It
 * comes from focus changes or from the right-click point. When auto-naming is on, the text box is
 * disabled and the label is rebuilt from the rows after certain edits and undos.
 */
using Console.Shared;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using SolutionData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SolutionEditors
{
    public class StepConditionEditor : XtraUserControl, ISolutionEditor
    {
        /// <summary>
        /// The condition being edited; set only through Item, and every handler below assumes it is
        /// non-null.
        /// </summary>
        private StepCondition _StepCondition;
        private UndoManager _UndoManager;
        /// <summary>
        /// Property value captured when a cell editor opens; it becomes the "before" value of the
        /// undo record when the cell changes.
        /// </summary>
        private object _OldValue;
        /// <summary>
        /// Stays false until the Item setter finishes, so the label text written during loading
        /// does not mark anything dirty.
        /// </summary>
        private bool bLoaded;
        /// <summary>
        /// Row the menu commands act on; int.MinValue or any negative value means no row, which
        /// disables the row-specific items.
        /// </summary>
        private int _ContextRowHandle;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl lblDescription;
        private DevExpress.XtraEditors.TextEdit txtLabel;
        private GridViewSolutionEditor gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colParameter;
        private DevExpress.XtraGrid.Columns.GridColumn colOperator;
        private DevExpress.XtraGrid.Columns.GridColumn colOperand;
        private DevExpress.XtraGrid.Columns.GridColumn colLogic;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem menuInsertBefore;
        private DevExpress.XtraBars.BarButtonItem menuAdd;
        private DevExpress.XtraBars.BarButtonItem menuDelete;
        private DevExpress.XtraBars.BarButtonItem menuMoveUp;
        private DevExpress.XtraBars.BarButtonItem menuMoveDown;
        private DevExpress.XtraBars.BarButtonItem menuUndo;
        private DevExpress.XtraBars.BarButtonItem menuRedo;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private GridControlSolutionEditor gridStepCond;

        /// <summary>
        /// These three collections are filled once by StepConditionHelper in the constructor and
        /// then passed by ref to the grid setup and to the combo handlers.
        /// </summary>
        public List<string> lstParams;
        public List<string> lstOperands;
        public Dictionary<string, string> mapChanNames;
        bool bAutoName;
        public StepConditionEditor()
        {
            this.lstParams = new List<string>();
            this.lstOperands = new List<string>();
            this.mapChanNames = new Dictionary<string, string>();
            // Read once per control; it defaults to false when the setting is absent.
            this.bAutoName = INI.ReadBOOL("AutoNameConditions", false, "");
            // Starts as "no row", so EnableMenuItems disables the row commands until a row is
            // focused or clicked.
            this._ContextRowHandle = int.MinValue;

            this.InitializeComponent();

            // In auto-name mode the label is generated from the rows, so manual typing is blocked.
            txtLabel.Enabled = !bAutoName;

            StepConditionHelper.GetStepCondParamsAndOperands(ref lstParams, ref lstOperands, ref mapChanNames);

            // Releases the undo manager subscription when the window handle goes away. Otherwise
            // the manager would keep holding and invoking this control's handler.
            HandleDestroyed += new EventHandler(this.StepCondEditor_HandleDestroyed);

            this.barManager1.SetPopupContextMenu(this.gridStepCond, this.popupMenu1);
            this.popupMenu1.BeforePopup +=new CancelEventHandler(this.PopupMenu1_BeforePopup);
            this.popupMenu1.CloseUp += new EventHandler(this.PopupMenu1_CloseUp);

            this.gridView1.HiddenEditor += new System.EventHandler(this.GridView1_HiddenEditor);
        }

        /// <summary>
        /// BeginInvoke queues EnableMenuItems on the message loop, so it runs after the current
        /// event chain has finished.
        /// </summary>
        void GridView1_HiddenEditor(object sender, EventArgs e)
        {
            // We need to delay updating the control states to give the code in the Focused* events a chance to run
            this.BeginInvoke(new Action(EnableMenuItems));
        }

        /// <summary>
        /// Callers must pass a StepCondition, because the cast result is used without a null check.
        /// </summary>
        public Object Item
        {
            get => this._StepCondition;
            set
            {
                this._StepCondition = value as StepCondition;
                this._StepCondition.Load(this._StepCondition.FilePath);
                this.txtLabel.Text = this._StepCondition.Label;
                this._StepCondition.mapChanNames = this.mapChanNames;

                // Detaches from the previous condition's manager before switching. A freshly
                // created delegate removes the old one because delegates compare by target and
                // method.
                if (null != this._UndoManager)
                    this._UndoManager.UndoCalled -= new UndoCalledEventHandler(this.UndoManager_UndoCalled);

                this._UndoManager = _StepCondition.UndoManager;

                if (null != this._UndoManager)
                    this._UndoManager.UndoCalled += new UndoCalledEventHandler(this.UndoManager_UndoCalled);

                this.ShowStepCondition();
                // Set last, so the txtLabel.Text assignment above counts as loading rather than
                // editing.
                this.bLoaded = true;
            }
        }

        /// <summary>
        /// Only DelimitedFieldRowFindItem values are handled; the grid is focused on the matching
        /// cell only when both the row and the column are found.
        /// </summary>
        public FindItem FindItem
        {
            set
            {
                DelimitedFieldRowFindItem row = value as DelimitedFieldRowFindItem;

                if (null == row)
                    return;

                int rowHandle = this.gridView1.FindRow(row.Row);
                DevExpress.XtraGrid.Columns.GridColumn column = this.gridView1.Columns.ColumnByFieldName(row.FieldName);

                // int.MinValue is the handle FindRow returns when the row is not in the grid.
                if (int.MinValue != rowHandle && null != column)
                {
                    this.gridView1.Focus();
                    this.gridView1.FocusedRowHandle = rowHandle;
                    this.gridView1.FocusedColumn = column;
                }
            }
        }

        /// <summary>
        /// Builds the two combo repositories with their change handlers and lets the helper
        /// configure the view. The grid is then bound to the condition's Rows list itself, so grid
        /// row handles and list indexes refer to the same row objects.
        /// </summary>
        private void ShowStepCondition()
        {
            DataTable dataTable = new DataTable();
            GridView gridView = (GridView)this.gridStepCond.DefaultView;

            var parameterComboBoxRepository = new RepositoryItemComboBox();
            var operandComboBoxRepository = new RepositoryItemComboBox();
            parameterComboBoxRepository.SelectedValueChanged += this.Parameter_SelectedValueChanged;
            operandComboBoxRepository.SelectedValueChanged += this.Operand_SelectedValueChanged;
            StepCondEditorHelper.InitializeStepCondGrid(ref dataTable, ref gridView, ref this.lstParams, ref this.lstOperands, ref parameterComboBoxRepository, ref operandComboBoxRepository);

            this.gridStepCond.DataSource = this._StepCondition.Rows;
            gridStepCond.RefreshDataSource();
        }

        /// <summary>
        /// Runs when a parameter combo selection changes; the true flag tells the helper it is a
        /// parameter, where the operand handler passes false.
        /// </summary>
        private void Parameter_SelectedValueChanged(object sender, EventArgs e)
        {
            var editor = sender as ComboBoxEdit;
            GridView gridView = (GridView)this.gridStepCond.DefaultView;
            StepCondEditorHelper.CreateNewStepConditionParamOrOperand(ref editor, true, ref gridView, ref this.lstParams, ref this.lstOperands, ref this.mapChanNames);

            _StepCondition.Collection.IsDirty = true;
        }

        private void Operand_SelectedValueChanged(object sender, EventArgs e)
        {
            var editor = sender as ComboBoxEdit;
            GridView gridView = (GridView)this.gridStepCond.DefaultView;
            StepCondEditorHelper.CreateNewStepConditionParamOrOperand(ref editor, false, ref gridView, ref this.lstParams, ref this.lstOperands, ref this.mapChanNames);

            _StepCondition.Collection.IsDirty = true;
        }

        private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            // Numbers data rows from 1 (handle 0 shows "1") and hides the indicator image;
            // negative handles keep default drawing.
            if (e.Info.IsRowIndicator && e.RowHandle >= 0)
            {
                e.Info.DisplayText = (e.RowHandle + 1).ToString();
                e.Info.ImageIndex = -1;
            }
        }

        /// <summary>
        /// Reads the pre-edit value by reflection. This requires each column's FieldName to be a
        /// public property of StepCondRow.
        /// </summary>
        private void gridView1_ShownEditor(object sender, EventArgs e)
        {
            GridView view = sender as GridView;
            StepCondRow row = view.GetRow(view.FocusedRowHandle) as StepCondRow;
            GridColumn column = view.FocusedColumn;

            if (null != row && null != column)
                this._OldValue = row.GetType().GetProperty(column.FieldName).GetValue(row, null);
            else
                this._OldValue = null;
        }

        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // An undo record is added only when a pre-edit value was captured. A cell that was
            // null before editing therefore gets no record and no collection dirty flag, though
            // the condition itself is still marked dirty below.
            if (null != this._OldValue)
            {
                StepCondRow row = (sender as GridView).GetRow(e.RowHandle) as StepCondRow;
                string propertyName = e.Column.FieldName;

                this._UndoManager.Add(new Console.Shared.UndoPropertyChange(
                    row, propertyName, 
                    this._OldValue, e.Value, null, null));

                _StepCondition.Collection.IsDirty = true;

                this.EnableMenuItems();
            }

            // only update the label if it's one of the first two rows
            // since that's all we use to create the new label
            if (e.RowHandle <= 1)
            {
                this.UpdateStepConditionLabel();
            }

            this._StepCondition.IsDirty = true;
        }

        /// <summary>
        /// Converts the rows to a DataTable, generates the description from it and writes it to
        /// both the condition and the text box. Setting txtLabel.Text fires EditValueChanged, but
        /// that handler ignores changes in auto-name mode.
        /// </summary>
        private void UpdateStepConditionLabel()
        {
            // if bAutoName is true - generate step condition label based on the step condition string of the step condition
            if (false == bAutoName)
                return;

            DataTable dataTable = StepConditionHelper.ConvertToDataTable<StepCondRow>(this._StepCondition.Rows);
            Console.Shared.Logger.Write("30", "dataTable= " + StepConditionHelper.ConvertToString(ref dataTable));

            string sCond = StepConditionHelper.GenerateAutoDescription(ref dataTable);

            this._StepCondition.Label = sCond;
            this.txtLabel.Text = _StepCondition.Label;

            Console.Shared.Logger.Write("30", "dataTable.Conds= " + sCond);
            Console.Shared.Logger.Write("30", "label= " + this.txtLabel.Text);
        }

        private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            this._ContextRowHandle = e.FocusedRowHandle;
            this.EnableMenuItems();
        }

        private void StepCondEditor_HandleDestroyed(object sender, EventArgs e)
        {
            if (null != this._UndoManager)
                this._UndoManager.UndoCalled -= new UndoCalledEventHandler(this.UndoManager_UndoCalled);
        }

        /// <summary>
        /// Takes the row under the mouse rather than the focused row, so a right-click on another
        /// row targets that row. Clicking outside the data rows gives a negative handle, leaving
        /// only Add, Undo and Redo available.
        /// </summary>
        private void PopupMenu1_BeforePopup(object sender, CancelEventArgs e)
        {
            GridViewSolutionEditor view = this.gridView1;
            view.Focus();
            GridHitInfo hitInfo = view.CalcHitInfo(this.gridStepCond.PointToClient(Cursor.Position));
            this._ContextRowHandle = hitInfo.RowHandle;
            this.EnableMenuItems();
        }

        /// <summary>
        /// Once the menu closes, commands follow the focused row again.
        /// </summary>
        private void PopupMenu1_CloseUp(object sender, EventArgs e)
        {
            this._ContextRowHandle = this.gridView1.FocusedRowHandle;
            this.EnableMenuItems();
        }

        /// <summary>
        /// Add to End is never disabled here. With 3 rows, handle 0 disables Move Up only, and
        /// handle 2 disables Move Down because 2 &lt; 3 - 1 is false.
        /// </summary>
        private void EnableMenuItems()
        {
            GridViewSolutionEditor view = this.gridView1;

            bool bEnabled = this._ContextRowHandle >= 0;

            this.menuInsertBefore.Enabled = bEnabled;
            this.menuDelete.Enabled = bEnabled;
            this.menuMoveUp.Enabled = bEnabled && this._ContextRowHandle > 0;
            this.menuMoveDown.Enabled = bEnabled && this._ContextRowHandle < this._StepCondition.Rows.Count - 1;

            bool bUndoRedo = null != this._UndoManager;
            // The undo manager is asked about undo and redo with this editor as the context.
            this.menuUndo.Enabled = bUndoRedo && this._UndoManager.CanUndoRedo(true, this);
            this.menuRedo.Enabled = bUndoRedo && this._UndoManager.CanUndoRedo(false, this);
        }

        /// <summary>
        /// Called by the undo manager after it undoes or redoes an item. Only property changes and
        /// row moves are handled beyond refreshing the menu states; the exact type test means
        /// subclasses of either type are not matched.
        /// </summary>
        private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            this.EnableMenuItems();

            Type type = Item.GetType();

            if (type == typeof(UndoPropertyChange))
            {
                UndoPropertyChange propChange = Item as UndoPropertyChange;

                if (null == propChange)
                    return;

                StepCondRow row = propChange.Object as StepCondRow;

                if (null == row)
                    return;

                DevExpress.XtraGrid.Columns.GridColumn column = this.gridView1.Columns.ColumnByFieldName(propChange.PropertyName);

                if (null == column)
                    return;

                int rowHandle = this.gridView1.FindRow(row);

                if (rowHandle < 0)
                    return;

                // Focuses the reverted cell so the user sees what changed, then refreshes the auto
                // label.
                this.gridView1.Focus();
                this.gridView1.FocusedColumn = column;
                this.gridView1.FocusedRowHandle = rowHandle;

                this.UpdateStepConditionLabel();
            }
            else if (type == typeof(StepCondEditorUndoListRowMove))
            {
                // Writes both recorded rows back into the two list slots of the move, using the
                // stored index and offset. The Undo flag is not consulted here.
                StepCondEditorUndoListRowMove rowMove = Item as StepCondEditorUndoListRowMove;
                int iRow = rowMove.MovedRowIdx;
                int iOffset = rowMove.MoveRowOffset;

                //undo row move
                this._StepCondition.Rows[iRow] = rowMove.MovedToRow;
                this._StepCondition.Rows[iRow + iOffset] = rowMove.MovedRow;

                this.UpdateStepConditionLabel();
            }
        }

        /// <summary>
        /// Inserting at the context row's list index makes the new row take that index, pushing the
        /// context row down by one. The label is not regenerated here.
        /// </summary>
        private void menuInsertBefore_ItemClick(Object sender, ItemClickEventArgs e)
        {
            if (this._ContextRowHandle < 0)
                return;

            StepCondRow toRow = this.gridView1.GetRow(this._ContextRowHandle) as StepCondRow;

            if (null == toRow)
                return;

            int index = this._StepCondition.Rows.IndexOf(toRow);
            StepCondRow newRow = new StepCondRow(this._StepCondition, "");
            this._StepCondition.Rows.Insert(index, newRow);

            this._UndoManager.Add(new UndoListAdd(this._StepCondition.Rows, newRow, toRow));

            _StepCondition.Collection.IsDirty = true;
        }

        private void menuAdd_ItemClick(Object sender, ItemClickEventArgs e)
        {
            // AddNew appends to the end, so the undo record gets no neighbouring row.
            StepCondRow newRow = this._StepCondition.Rows.AddNew();

            this._UndoManager.Add(new UndoListAdd(this._StepCondition.Rows, newRow, null));

            _StepCondition.Collection.IsDirty = true;
        }

        private void menuDelete_ItemClick(Object sender, ItemClickEventArgs e)
        {
            // There is no handle check here; a handle with no row gives null and the method
            // returns.
            StepCondRow delRow = this.gridView1.GetRow(this._ContextRowHandle) as StepCondRow;

            if (null == delRow)
                return;

            // The undo record is created while the row is still in the list, before Remove.
            UndoListRemove undoListRemove = new UndoListRemove(this._StepCondition.Rows, delRow);
            this._StepCondition.Rows.Remove(delRow);
            this._UndoManager.Add(undoListRemove);

            _StepCondition.Collection.IsDirty = true;

            //reset label based on the remaining rows
            this.UpdateStepConditionLabel();
        }

        private void menuUndo_ItemClick(Object sender, ItemClickEventArgs e)
        {
            if (null != this._UndoManager)
                this._UndoManager.UndoRedo(true, this);
        }

        private void menuRedo_ItemClick(Object sender, ItemClickEventArgs e)
        {
            if (null != this._UndoManager)
                this._UndoManager.UndoRedo(false, this);
        }

        private void menuMoveUp_ItemClick(Object sender, ItemClickEventArgs e)
        {
            this.MoveRow(-1);
        }

        private void menuMoveDown_ItemClick(Object sender, ItemClickEventArgs e)
        {
            this.MoveRow(1);
        }

        /// <summary>
        /// Swaps the context row with its neighbour at handle + offset. For example, handle 2 with
        /// offset -1 puts row 1 at index 2 and row 2 at index 1. Handles can index Rows because
        /// sorting, filtering and grouping are turned off in InitializeComponent.
        /// </summary>
        private void MoveRow(int offset)
        {
            if (this._ContextRowHandle < 0)
                return;

            GridViewSolutionEditor view = this.gridView1;

            StepCondRow toRow = view.GetRow(this._ContextRowHandle) as StepCondRow;

            if (null == toRow)
                return;

            StepCondRow fromRow = view.GetRow(this._ContextRowHandle + offset) as StepCondRow;

            // Moving row 0 up or the last row down finds no neighbour and stops here.
            if (null == fromRow)
                return;

            //actually move the row
            this._StepCondition.Rows[this._ContextRowHandle] = fromRow;
            this._StepCondition.Rows[this._ContextRowHandle + offset] = toRow;

            this._UndoManager.Add(new StepCondEditorUndoListRowMove(toRow, fromRow, this._ContextRowHandle, offset));

            this._StepCondition.Collection.IsDirty = true;
            this._StepCondition.IsDirty = true;

            //refresh the gridview
            view.RefreshRow(this._ContextRowHandle);
            view.RefreshRow(this._ContextRowHandle + offset);

            this.UpdateStepConditionLabel();
        }

        /// <summary>
        /// In manual mode the typed text becomes the label; changes count as edits only after Item
        /// has finished loading.
        /// </summary>
        private void txtLabel_EditValueChanged(Object sender, EventArgs e)
        {
            if (false == this.bAutoName)
            {
                this._StepCondition.Label = this.txtLabel.Text;

                if (this.bLoaded)
                {
                    this._StepCondition.Collection.IsDirty = true;
                    this._StepCondition.IsDirty = true;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the label, text box, grid with its four unsortable columns, and the popup menu
        /// with Ctrl+Z and Ctrl+Y shortcuts. It wires the grid and menu events; the popup
        /// attachment and HiddenEditor handler are added in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblDescription = new DevExpress.XtraEditors.LabelControl();
            this.txtLabel = new DevExpress.XtraEditors.TextEdit();
            this.gridStepCond = new GridControlSolutionEditor();
            this.gridView1 = new GridViewSolutionEditor();
            this.colParameter = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOperator = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOperand = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLogic = new DevExpress.XtraGrid.Columns.GridColumn();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.menuInsertBefore = new DevExpress.XtraBars.BarButtonItem();
            this.menuAdd = new DevExpress.XtraBars.BarButtonItem();
            this.menuDelete = new DevExpress.XtraBars.BarButtonItem();
            this.menuMoveUp = new DevExpress.XtraBars.BarButtonItem();
            this.menuMoveDown = new DevExpress.XtraBars.BarButtonItem();
            this.menuUndo = new DevExpress.XtraBars.BarButtonItem();
            this.menuRedo = new DevExpress.XtraBars.BarButtonItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtLabel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridStepCond)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.Appearance.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblDescription.Location = new System.Drawing.Point(18, 18);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(102, 13);
            this.lblDescription.TabIndex = 4;
            this.lblDescription.Text = "Step Condition Label:";
            // 
            // txtLabel
            // 
            this.txtLabel.Location = new System.Drawing.Point(168, 15);
            this.txtLabel.Name = "txtLabel";
            this.txtLabel.Size = new System.Drawing.Size(464, 20);
            this.txtLabel.TabIndex = 5;
            this.txtLabel.EditValueChanged += new System.EventHandler(this.txtLabel_EditValueChanged);
            // 
            // gridStepCond
            // 
            this.gridStepCond.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridStepCond.Location = new System.Drawing.Point(0, 59);
            this.gridStepCond.MainView = this.gridView1;
            this.gridStepCond.Name = "gridStepCond";
            this.gridStepCond.Size = new System.Drawing.Size(756, 349);
            this.gridStepCond.TabIndex = 11;
            this.gridStepCond.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colParameter,
            this.colOperator,
            this.colOperand,
            this.colLogic});
            this.gridView1.GridControl = this.gridStepCond;
            this.gridView1.IndicatorWidth = 20;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.ShownEditor += new System.EventHandler(this.gridView1_ShownEditor);
            this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            // 
            // colParameter
            // 
            this.colParameter.Caption = "Parameter";
            this.colParameter.Name = "colParameter";
            this.colParameter.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colParameter.Visible = true;
            this.colParameter.VisibleIndex = 0;
            // 
            // colOperator
            // 
            this.colOperator.Caption = "Operator";
            this.colOperator.Name = "colOperator";
            this.colOperator.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colOperator.Visible = true;
            this.colOperator.VisibleIndex = 1;
            // 
            // colOperand
            // 
            this.colOperand.Caption = "Operand";
            this.colOperand.Name = "colOperand";
            this.colOperand.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colOperand.Visible = true;
            this.colOperand.VisibleIndex = 2;
            // 
            // colLogic
            // 
            this.colLogic.Caption = "Logic";
            this.colLogic.Name = "colLogic";
            this.colLogic.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colLogic.Visible = true;
            this.colLogic.VisibleIndex = 3;
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuInsertBefore),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveUp, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMoveDown),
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
            this.menuRedo});
            this.barManager1.MaxItemId = 7;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(756, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 408);
            this.barDockControlBottom.Size = new System.Drawing.Size(756, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 408);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(756, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 408);
            // 
            // StepConditionEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridStepCond);
            this.Controls.Add(this.txtLabel);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "StepConditionEditor";
            this.Size = new System.Drawing.Size(756, 408);
            ((System.ComponentModel.ISupportInitialize)(this.txtLabel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridStepCond)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
