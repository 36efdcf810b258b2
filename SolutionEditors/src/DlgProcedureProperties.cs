/*
 * Provides a dialog that edits a Script procedure's level, return type and argument list. Setting
 * Item makes LoadItem copy the script's values into the combo boxes and into a separate
 * BindingListEx, which the grid edits. The OK button calls Save, which compares that copy with the
 * script and, only if something differs, builds an UndoProcedureProperties, adds it to the
 * collection's undo manager and runs it. A context menu adds and deletes argument rows, and
 * choosing an array type forces the argument's PassAs to ChanName and locks that cell.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Console.Shared;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using SolutionData;

namespace SolutionEditors
{
    public class DlgProcedureProperties : Form
    {
        /// <summary>
        /// Attaches the Add/Delete popup menu to the grid and fills the PassAs lookup editor from
        /// PassAsValues, so the dialog is usable before Item is set.
        /// </summary>
        public DlgProcedureProperties()
        {
            this.InitializeComponent();
            this.barManager1.SetPopupContextMenu(this.gridArguments, this.popupMenu1);
            DataLogsEditor.CreateRepositoryItemLookUpEdit(this.repositoryItemComboBox2, PassAsValues);
        }

        /// <summary>
        /// Assigning a script reloads every control from it; assigning null stores null but leaves
        /// the controls as they were, because LoadItem returns at once.
        /// </summary>
        public Script Item
        {
            get { return this._Script; }
            set
            {
                this._Script = value;
                this.LoadItem();
            }
        }

        public TextEditorControl Editor { get; internal set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelLevel = new DevExpress.XtraEditors.LabelControl();
            this.labelReturns = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxLevel = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxReturns = new DevExpress.XtraEditors.ComboBoxEdit();
            this.gridArguments = new DevExpress.XtraGrid.GridControl();
            this.gridArgumentsView = new GridViewSolutionEditor();
            this.gridName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridPassAs = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barAddToEnd = new DevExpress.XtraBars.BarButtonItem();
            this.barDelete = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxLevel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxReturns.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridArguments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridArgumentsView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(342, 23);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 29;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(342, 52);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 30;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // labelLevel
            // 
            this.labelLevel.Location = new Point(12, 30);
            this.labelLevel.Name = "labelLevel";
            this.labelLevel.Size = new System.Drawing.Size(25, 13);
            this.labelLevel.TabIndex = 31;
            this.labelLevel.Text = "Level";
            // 
            // labelReturns
            // 
            this.labelReturns.Location = new Point(12, 59);
            this.labelReturns.Name = "labelReturns";
            this.labelReturns.Size = new System.Drawing.Size(38, 13);
            this.labelReturns.TabIndex = 32;
            this.labelReturns.Text = "Returns";
            // 
            // comboBoxLevel
            // 
            this.comboBoxLevel.EditValue = "";
            this.comboBoxLevel.Location = new Point(85, 27);
            this.comboBoxLevel.Name = "comboBoxLevel";
            this.comboBoxLevel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxLevel.Properties.DropDownRows = 10;
            this.comboBoxLevel.Properties.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9"});
            this.comboBoxLevel.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxLevel.Size = new System.Drawing.Size(135, 20);
            this.comboBoxLevel.TabIndex = 40;
            // 
            // comboBoxReturns
            // 
            this.comboBoxReturns.EditValue = "";
            this.comboBoxReturns.Location = new Point(85, 52);
            this.comboBoxReturns.Name = "comboBoxReturns";
            this.comboBoxReturns.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxReturns.Properties.DropDownRows = 3;
            this.comboBoxReturns.Properties.Items.AddRange(new object[] {
            "None",
            "Number",
            "String"});
            this.comboBoxReturns.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxReturns.Size = new System.Drawing.Size(135, 20);
            this.comboBoxReturns.TabIndex = 41;
            // 
            // gridArguments
            // 
            this.gridArguments.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.gridArguments.Location = new Point(0, 88);
            this.gridArguments.MainView = this.gridArgumentsView;
            this.gridArguments.MenuManager = this.barManager1;
            this.gridArguments.Name = "gridArguments";
            this.gridArguments.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemComboBox2});
            this.gridArguments.Size = new System.Drawing.Size(426, 180);
            this.gridArguments.TabIndex = 42;
            this.gridArguments.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridArgumentsView});
            // 
            // gridArgumentsView
            // 
            this.gridArgumentsView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridName,
            this.gridType,
            this.gridPassAs});
            this.gridArgumentsView.GridControl = this.gridArguments;
            this.gridArgumentsView.Name = "gridArgumentsView";
            this.gridArgumentsView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
            this.gridArgumentsView.OptionsCustomization.AllowColumnMoving = false;
            this.gridArgumentsView.OptionsCustomization.AllowFilter = false;
            this.gridArgumentsView.OptionsCustomization.AllowGroup = false;
            this.gridArgumentsView.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridArgumentsView.OptionsCustomization.AllowSort = false;
            this.gridArgumentsView.OptionsMenu.EnableColumnMenu = false;
            this.gridArgumentsView.OptionsMenu.EnableFooterMenu = false;
            this.gridArgumentsView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridArgumentsView.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridArgumentsView.OptionsView.ShowGroupPanel = false;
            this.gridArgumentsView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridArgumentsView_RowCellStyle);
            this.gridArgumentsView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridArgumentsView_ShowingEditor);
            this.gridArgumentsView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridArgumentsView_CellValueChanged);
            this.gridArgumentsView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridArgumentsView_ValidatingEditor);
            // 
            // gridName
            // 
            this.gridName.Caption = "Name";
            this.gridName.FieldName = "Name";
            this.gridName.Name = "gridName";
            this.gridName.Visible = true;
            this.gridName.VisibleIndex = 0;
            // 
            // gridType
            // 
            this.gridType.Caption = "Type";
            this.gridType.ColumnEdit = this.repositoryItemComboBox1;
            this.gridType.FieldName = "Type";
            this.gridType.Name = "gridType";
            this.gridType.Visible = true;
            this.gridType.VisibleIndex = 1;
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.DropDownRows = 4;
            this.repositoryItemComboBox1.Items.AddRange(new object[] {
            "Number",
            "String",
            "ArrayNum",
            "ArrayStr"});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // gridPassAs
            // 
            this.gridPassAs.Caption = "Pass As";
            this.gridPassAs.ColumnEdit = this.repositoryItemComboBox2;
            this.gridPassAs.FieldName = "PassAs";
            this.gridPassAs.Name = "gridPassAs";
            this.gridPassAs.Visible = true;
            this.gridPassAs.VisibleIndex = 2;
            // 
            // repositoryItemComboBox2
            // 
            this.repositoryItemComboBox2.AutoHeight = false;
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox2.DropDownRows = 3;
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            this.repositoryItemComboBox2.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barAddToEnd,
            this.barDelete});
            this.barManager1.MaxItemId = 3;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(428, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new Point(0, 269);
            this.barDockControlBottom.Size = new System.Drawing.Size(428, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 269);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new Point(428, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 269);
            // 
            // barAddToEnd
            // 
            this.barAddToEnd.Caption = "Add to End";
            this.barAddToEnd.Id = 0;
            this.barAddToEnd.Name = "barAddToEnd";
            this.barAddToEnd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barAddToEnd_ItemClick);
            // 
            // barDelete
            // 
            this.barDelete.Caption = "Delete";
            this.barDelete.Id = 1;
            this.barDelete.Name = "barDelete";
            this.barDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barDelete_ItemClick);
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barAddToEnd),
            new DevExpress.XtraBars.LinkPersistInfo(this.barDelete)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            this.popupMenu1.CloseUp += this.popupMenu1_CloseUp;
            this.popupMenu1.BeforePopup += this.popupMenu1_BeforePopup;
            // 
            // DlgProcedureProperties
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(428, 269);
            this.Controls.Add(this.gridArguments);
            this.Controls.Add(this.comboBoxReturns);
            this.Controls.Add(this.comboBoxLevel);
            this.Controls.Add(this.labelReturns);
            this.Controls.Add(this.labelLevel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.MinimumSize = new System.Drawing.Size(444, 308);
            this.Name = "DlgProcedureProperties";
            this.ShowIcon = false;
            this.Text = "Procedure Properties";
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxLevel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxReturns.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridArguments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridArgumentsView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void LoadItem()
        {
            if (this._Script == null) { return; }

            this.comboBoxLevel.SelectedItem = this._Script.Level;
            string sRet = "None";
            // A null or empty Returns is shown as the "None" item of the combo box.
            if (!string.IsNullOrEmpty(this._Script.Returns)) { sRet = this._Script.Returns; }
            this.comboBoxReturns.SelectedItem = sRet;

            // The grid is bound to a copy of the script's list, so edits reach the script only
            // through Save.
            this._Arguments = new BindingListEx<Argument>();
            // Each argument is copied field by field, so grid edits never touch the script's own
            // Argument objects.
            foreach (Argument a in this._Script.Arguments)
            {
                this._Arguments.Add(new Argument { Name = a.Name, Type = a.Type, PassAs = a.PassAs });
            }
            // Lets the grid's binding add rows through AddNew and drop rows through Remove.
            this._Arguments.AllowNew = this._Arguments.AllowRemove = true;
            this.gridArguments.DataSource = this._Arguments;
            this.gridArgumentsView.RefreshData();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Save();
            this.Close();
        }

        /// <summary>
        /// Compares the count first and then each position in order, so a reordering counts as a
        /// change: script [a, b] against list [b, a] returns true at i = 0.
        /// </summary>
        private bool AreArgumentsChanged(BindingListEx<Argument> Arguments)
        {
            if (this._Script.Arguments.Count != Arguments.Count) { return true; }
            for (int i = 0; i < this._Script.Arguments.Count; i++)
            {
                if (this._Script.Arguments[i].Name != Arguments[i].Name) { return true; }
                if (this._Script.Arguments[i].PassAs != Arguments[i].PassAs) { return true; }
                if (this._Script.Arguments[i].Type != Arguments[i].Type) { return true; }
            }
            return false;
        }

        private void Save()
        {
            // When level, return type and arguments all match the script, Save returns without
            // adding an undo entry.
            if (this._Script.Level == this.comboBoxLevel.SelectedItem.ToString() &&
                this._Script.Returns == this.comboBoxReturns.SelectedItem.ToString() &&
                !this.AreArgumentsChanged(this.gridArguments.DataSource as BindingListEx<Argument>)) { return; }

            UndoProcedureProperties undo = new UndoProcedureProperties(this._Script,
                this.gridArguments.DataSource as BindingListEx<Argument>,
                this.comboBoxLevel.SelectedItem as string,
                this.comboBoxReturns.SelectedItem as string);

            // The change is registered with the script collection's undo manager and then run
            // through UndoRedo(false), so the script is only modified through the undo object.
            this._Script.Collection.UndoManager.Add(undo);
            undo.UndoRedo(false);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Each of the three columns rejects a value that is null or only whitespace, and shows its
        /// own resource message.
        /// </summary>
        private void gridArgumentsView_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            GridViewSolutionEditor view = sender as GridViewSolutionEditor;
            if (view.FocusedColumn == this.gridName)
            {
                string s = e.Value as string;
                if (s == null || s.Trim().Length <= 0)
                {
                    e.Valid = false;
                    e.ErrorText = string.Format(Properties.Resources.NAME_EMPTY);
                }
            }
            else if (view.FocusedColumn == this.gridType)
            {
                string s = e.Value as string;
                if (s == null || s.Trim().Length <= 0)
                {
                    e.Valid = false;
                    e.ErrorText = string.Format(Properties.Resources.TYPE_EMPTY);
                }
            }
            else if (view.FocusedColumn == this.gridPassAs)
            {
                string s = e.Value as string;
                if (s == null || s.Trim().Length <= 0)
                {
                    e.Valid = false;
                    e.ErrorText = string.Format(Properties.Resources.PASS_AS_EMPTY);
                }
            }
        }

        /// <summary>
        /// Tries NewArgument1, NewArgument2 and so on, ignoring case when comparing with existing
        /// names: with "newargument1" and "NewArgument2" present it returns "NewArgument3".
        /// </summary>
        private string GetNewArgumentName()
        {
            string NewName;
            int i = 1;
            while (true)
            {
                NewName = "NewArgument" + i.ToString();
                Argument arg = this._Arguments.FirstOrDefault(x => string.Compare(NewName, x.Name, true) == 0);
                if (arg == null) { break; }
                i += 1;
            }
            return NewName;
        }

        private void barAddToEnd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Arguments are capped at 10; the same number is passed into the message text.
            if (this._Arguments.Count >= 10)
            {
                Solution.MsgBox(string.Format(Properties.Resources.MAX_PROCEDURE_PARAMETERS, 10),
                     MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }
            // AddNew appends a blank Argument; it is then named, focused and opened in the Name
            // editor so the user can rename it at once.
            Argument addedArg = this._Arguments.AddNew();
            addedArg.Name = this.GetNewArgumentName();
            int index = this._Arguments.IndexOf(addedArg);
            this.gridArgumentsView.FocusedRowHandle = this.gridArgumentsView.GetRowHandle(index);
            this.gridArgumentsView.FocusedColumn = this.gridName;
            this.gridArgumentsView.ShowEditor();
        }

        private void barDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Uses the row recorded when the menu opened, not the current focus; if that handle
            // gives no Argument, nothing is removed.
            Argument r = this.gridArgumentsView.GetRow(this._ContextRowHandle) as Argument;
            if (r == null) { return; }
            this._Arguments.Remove(r);
        }

        // Make sure the item that is right-clicked is focused
        private void popupMenu1_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The row under the mouse is recorded in _ContextRowHandle for barDelete_ItemClick;
            // the focused row itself is not moved.
            GridViewSolutionEditor view = this.gridArgumentsView;
            view.Focus();
            GridHitInfo info = view.CalcHitInfo(this.gridArguments.PointToClient(Cursor.Position));
            this._ContextRowHandle = info.RowHandle;
        }

        private void popupMenu1_CloseUp(object sender, EventArgs e)
        {
            // Once the menu closes, the recorded handle falls back to the focused row.
            this._ContextRowHandle = this.gridArgumentsView.FocusedRowHandle;
        }

        private void gridArgumentsView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            Argument r = (sender as GridViewSolutionEditor).GetRow(e.RowHandle) as Argument;
            // The column is matched by its Name string, so renaming gridType would silently
            // disable this rule.
            if (e.Column.Name == "gridType")
            {
                string s = e.Value as string;
                if (s != null && (s == "ArrayNum" || s == "ArrayStr"))
                {
                    // Array arguments always pass as ChanName; the refresh shows the new value and
                    // the grey read-only style.
                    r.PassAs = "ChanName";
                    this.gridArgumentsView.RefreshData();
                }
            }
        }

        /// <summary>
        /// Only the PassAs cell of an ArrayNum or ArrayStr row is read-only; a null row or any
        /// other column gives false.
        /// </summary>
        private bool IsCellReadOnly(Argument Row, GridColumn Col)
        {
            bool readOnly = false;
            if (Row != null && this.gridPassAs == Col)
            {
                if (Row.Type == "ArrayNum" || Row.Type == "ArrayStr")
                {
                    readOnly = true;
                }
            }
            return readOnly;
        }

        private void gridArgumentsView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            GridViewSolutionEditor view = sender as GridViewSolutionEditor;
            Argument r = view.GetRow(view.FocusedRowHandle) as Argument;
            GridColumn col = view.FocusedColumn;
            bool readOnly = this.IsCellReadOnly(r, col);
            // Cancelling here keeps the editor from opening on a read-only cell.
            e.Cancel = readOnly;
        }

        private void gridArgumentsView_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            try
            {
                // The catch below swallows any failure here, such as a row object that is not an
                // Argument, leaving the default appearance.
                Argument r = (Argument)this.gridArgumentsView.GetRow(e.RowHandle);
                GridColumn c = e.Column;
                // Read-only cells are greyed unless selected, so the selection highlight still
                // shows.
                if (this.IsCellReadOnly(r, c) && !this.gridArgumentsView.IsCellSelected(e.RowHandle, c))
                {
                    e.Appearance.BackColor = Color.FromArgb(225, 225, 225);
                }
            }
            catch (Exception) { }
        }

        private void DlgProcedureProperties_Load(object sender, EventArgs e)
        {
            // Level, return type and the argument grid are enabled only when development features
            // are allowed; OK and Cancel stay enabled.
            bool enable = SolutionBuilderLock.AllowDevelopmentFeatures;
            comboBoxLevel.Enabled = enable;
            comboBoxReturns.Enabled = enable;
            gridArguments.Enabled = enable;
        }

        /// <summary>
        /// Stored values ByVal, ByRef and ChanName with resource display text; ChanName must match
        /// the value set in gridArgumentsView_CellValueChanged.
        /// </summary>
        public static LookUpEditValue[] PassAsValues = new LookUpEditValue[]
        {
            new LookUpEditValue("ByVal", Properties.Resources.PASS_AS_BYVAL),
            new LookUpEditValue("ByRef", Properties.Resources.PASS_AS_BYREF),
            new LookUpEditValue("ChanName", Properties.Resources.PASS_AS_CHANNEL)
        };

        private Script _Script = null;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl labelLevel;
        private DevExpress.XtraEditors.LabelControl labelReturns;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxLevel;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxReturns;
        private DevExpress.XtraGrid.GridControl gridArguments;
        private GridViewSolutionEditor gridArgumentsView;
        private DevExpress.XtraGrid.Columns.GridColumn gridName;
        private DevExpress.XtraGrid.Columns.GridColumn gridType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraGrid.Columns.GridColumn gridPassAs;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemComboBox2;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barAddToEnd;
        private DevExpress.XtraBars.BarButtonItem barDelete;
        /// <summary>
        /// Working copy bound to the grid; LoadItem replaces it each time Item is set.
        /// </summary>
        private BindingListEx<Argument> _Arguments = new BindingListEx<Argument>();
        /// <summary>
        /// Row handle for the context menu's Delete; int.MinValue until the menu is first opened.
        /// </summary>
        private int _ContextRowHandle = int.MinValue;
    }
}
