/*
 * Edits a DynamicCalc's rows in a grid with Customer Name, Alias, Units and Formula columns,
 * beside a helper bar in the left split panel. Setting Item loads the object, binds its Rows list
 * to the grid and hooks its UndoManager. Cell edits and menu actions change the rows and add undo
 * records, and mark the object dirty. The right-click menu works on _ContextRowHandle: BeforePopup
 * takes it from the row under the cursor, and CloseUp resets it to the focused row. While a
 * formula cell's memo editor is open, only the channel, function and syntax-check items are shown.
 * Channels and functions can also be dragged onto cells.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Console.Shared;

using SolutionData;

using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;


namespace SolutionEditors
{
    public class DynamicCalcEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
    {
        /// <summary>
        /// The object being edited. It is set only through Item, and every handler below assumes it
        /// is non-null.
        /// </summary>
        private SolutionData.DynamicCalc _DynamicCalc = null;
        /// <summary>
        /// The focused cell's value, read by ShownEditor when an editor opens. CellValueChanged
        /// uses it as the "before" value for undo and skips recording when it is null.
        /// </summary>
        private object _OldValue = null;
        /// <summary>
        /// The undo manager of the current _DynamicCalc. This editor stays subscribed to its
        /// UndoCalled event until Item replaces it.
        /// </summary>
        UndoManager _UndoManager = null;
        HelperBarCtrl _HelperBar;

        private System.ComponentModel.IContainer components = null;
        private GridControlSolutionEditor gridDynamicCalc;
        private GridViewSolutionEditor gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colCustomerName;
        private DevExpress.XtraGrid.Columns.GridColumn colAlias;
        private DevExpress.XtraGrid.Columns.GridColumn colUnits;
        private DevExpress.XtraGrid.Columns.GridColumn colFormula;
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
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cboCustomerName;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit editFormula;
        private DevExpress.XtraBars.BarButtonItem menuCopy;
        private DevExpress.XtraBars.BarButtonItem menuPaste;
        private DevExpress.XtraBars.BarButtonItem menuInsertChannel;
        private DevExpress.XtraBars.BarButtonItem menuSelectFunc;
        private DevExpress.XtraBars.BarButtonItem menuCheckSyntax;
        private System.Windows.Forms.SplitContainer splitContainer1;


        /// <summary>
        /// Puts the grid in the right panel and the helper bar in the left one. The bar is anchored
        /// on all sides, so it resizes with the splitter. DragEnter and DragOver share one handler.
        /// </summary>
        public DynamicCalcEditor()
        {
            InitializeComponent();

            gridDynamicCalc.Dock = DockStyle.Fill;
            splitContainer1.Panel2.Controls.Add(gridDynamicCalc);

            _HelperBar = new HelperBarCtrl(1);
            _HelperBar.Top = 0;
            _HelperBar.Left = 0;
            _HelperBar.Width = splitContainer1.Panel1.Width;
            _HelperBar.Height = splitContainer1.Panel1.Height;
            _HelperBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            splitContainer1.Panel1.Controls.Add(_HelperBar);

            gridDynamicCalc.AllowDrop = true;
            gridDynamicCalc.DragEnter += gridDynamicCalc_DragOver;
            gridDynamicCalc.DragOver += gridDynamicCalc_DragOver;
            gridDynamicCalc.DragDrop += gridDynamicCalc_DragDrop;

            gridView1.ValidatingEditor += GridView1_ValidatingEditor;

            // Overrides the Sorted = true set in InitializeComponent, so the channel list keeps
            // the order that GetDynamicCalcChannels returns.
            cboCustomerName.Sorted = false;
        }

        /// <summary>
        /// Checks only the Formula column. A null value counts as empty. Text longer than
        /// MAX_DYNAMIC_CALC_LENGTH is rejected, and the editor stays open showing the error text.
        /// </summary>
        private void GridView1_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            if (gridView1.FocusedColumn == colFormula)
            {
                string strFormula = e.Value?.ToString() ?? "";
                if (strFormula.Length > Console.Shared.calneNixLimits.MAX_DYNAMIC_CALC_LENGTH)
                {
                    e.Valid = false;
                    e.ErrorText = string.Format(Resource1.ERR_DYNCALC_TOO_LONG,
                        Console.Shared.calneNixLimits.MAX_DYNAMIC_CALC_LENGTH);
                }
            }
        }

        #region quick properties

        /// <summary>
        /// The setter reloads the object from its FilePath and moves the UndoCalled subscription
        /// from the previous undo manager to the new one. Without that move, undo on an older
        /// object would still update this grid.
        /// </summary>
        public object Item
        {
            get { return _DynamicCalc; }
            set
            {
                _DynamicCalc = value as SolutionData.DynamicCalc;
                _DynamicCalc.Load(_DynamicCalc.FilePath);

                if (_UndoManager != null)
                    _UndoManager.UndoCalled -= UndoManager_UndoCalled;
                _UndoManager = _DynamicCalc.UndoManager;
                if (_UndoManager != null)
                    _UndoManager.UndoCalled += UndoManager_UndoCalled;

                ShowDynamicCalc();
            }
        }

        /// <summary>
        /// Accepts only a DelimitedFieldRowFindItem; any other value is ignored. The cell is
        /// focused only when the row object is found in the view and a column has the item's
        /// FieldName. FindRow reports a missing row as int.MinValue.
        /// </summary>
        public SolutionData.FindItem FindItem
        {
            set
            {
                DelimitedFieldRowFindItem item = value as DelimitedFieldRowFindItem;

                if (item == null)
                    return;

                int rowHandle = gridView1.FindRow(item.Row);
                GridColumn col = gridView1.Columns.ColumnByFieldName(item.FieldName);
                if (int.MinValue != rowHandle && col != null)
                {
                    gridView1.Focus();
                    gridView1.FocusedRowHandle = rowHandle;
                    gridView1.FocusedColumn = col;
                }
            }
        }

        #endregion


        #region helper methods

        /// <summary>
        /// Binds the rows and attaches the popup menu. The combo's channel list is filled only
        /// while it is empty, so after the first load the list is not rebuilt.
        /// </summary>
        void ShowDynamicCalc()
        {
            gridDynamicCalc.DataSource = _DynamicCalc.Rows;
            gridDynamicCalc.RefreshDataSource();

            barManager1.SetPopupContextMenu(gridDynamicCalc, popupMenu1);
            popupMenu1.BeforePopup += PopupMenu1_BeforePopup;
            popupMenu1.CloseUp += PopupMenu1_CloseUp;

            colCustomerName.ColumnEdit = cboCustomerName;

            if (cboCustomerName.Items.Count == 0)
            {
                cboCustomerName.Items.AddRange(_DynamicCalc.GetDynamicCalcChannels());
            }

            colFormula.ColumnEdit = editFormula;
        }

        /// <summary>
        /// Numbers data rows from 1 in the indicator column: handle 0 shows "1", handle 4 shows
        /// "5". Negative handles, which are not data rows, keep their default drawing.
        /// </summary>
        void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            if (e.Info.IsRowIndicator && e.RowHandle >= 0)
            {
                e.Info.DisplayText = (e.RowHandle + 1).ToString();
                e.Info.ImageIndex = -1;
            }
        }

        /// <summary>
        /// Reads the cell's current value through reflection, using the column's FieldName as a
        /// property name on DynamicCalcRow. That property name must therefore match the column's
        /// FieldName. CellValueChanged later uses this value as the undo "before" value.
        /// </summary>
        void gridView1_ShownEditor(object sender, EventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            DynamicCalcRow row = view.GetRow(view.FocusedRowHandle) as DynamicCalcRow;
            GridColumn col = view.FocusedColumn;

            if (row != null && col != null)
            {
                _OldValue = row.GetType().GetProperty(col.FieldName).GetValue(row, null);
            }
            else
                _OldValue = null;
        }

        /// <summary>
        /// Records undo only when ShownEditor captured an old value; menuPaste clears _OldValue
        /// first so that it can record its own undo entry. A Customer Name change also records the
        /// matching Alias and Units changes, all between BatchBegin and BatchEnd. Old and new
        /// values come from GetChannelAlias and GetChannelUnits of the old and new names. The
        /// object is marked dirty on every change.
        /// </summary>
        private void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            if (_OldValue != null)
            {
                DynamicCalcRow row = (sender as DevExpress.XtraGrid.Views.Grid.GridView).GetRow(e.RowHandle) as DynamicCalcRow;
                string strField = e.Column.FieldName;
                if (strField == "CustomerName")
                {
                    _UndoManager.BatchBegin(false);
                    
                    _UndoManager.Add(new UndoPropertyChange(row, strField, _OldValue, e.Value));

                    string oldValue = row.GetChannelAlias(_OldValue.ToString());
                    string value = row.GetChannelAlias(e.Value.ToString());
                    _UndoManager.Add(new UndoPropertyChange(row, "Alias", oldValue, value));

                    oldValue = row.GetChannelUnits(_OldValue.ToString());
                    value = row.GetChannelUnits(e.Value.ToString());
                    _UndoManager.Add(new UndoPropertyChange(row, "Units", oldValue, value));
                    _UndoManager.BatchEnd();
                }
                else
                {
                    _UndoManager.Add(new UndoPropertyChange(row, strField, _OldValue, e.Value));
                }
                _DynamicCalc.Collection.IsDirty = true;
                EnableMenuItems();
            }
            _DynamicCalc.IsDirty = true;
        }

        /// <summary>
        /// The menu is cancelled while the Customer Name combo editor is open. Otherwise the hit
        /// test under the mouse sets _ContextRowHandle; clicking a header or empty space gives a
        /// negative handle, which disables the row commands.
        /// </summary>
        private void PopupMenu1_BeforePopup(object sender, CancelEventArgs e)
        {
            var view = gridView1;
            if (view.ActiveEditor != null && view.FocusedColumn == colCustomerName)
            {
                e.Cancel = true;
                return;
            }
            view.Focus();
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hi = view.CalcHitInfo(gridDynamicCalc.PointToClient(Cursor.Position));
            _ContextRowHandle = hi.RowHandle;
            EnableMenuItems();
        }

        /// <summary>
        /// Once the menu closes, the context row falls back to the focused row, so later enable
        /// checks follow the keyboard focus.
        /// </summary>
        private void PopupMenu1_CloseUp(object sender, EventArgs e)
        {
            _ContextRowHandle = gridView1.FocusedRowHandle;
            EnableMenuItems();
        }

        /// <summary>
        /// Runs after each undo or redo. It refreshes the menu state, then handles two record
        /// types. A property change refocuses the changed cell, but only when its object is a
        /// StepCondRow still shown in the grid. A row move writes the two stored rows back into
        /// their two stored positions.
        /// </summary>
        private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            EnableMenuItems();

            Type type = Item.GetType();
            if (type == typeof(UndoPropertyChange))
            {
                UndoPropertyChange item = Item as UndoPropertyChange;
                if (item == null)
                    return;

                StepCondRow row = item.Object as StepCondRow;
                if (row == null)
                    return;
                GridColumn col = gridView1.Columns.ColumnByFieldName(item.PropertyName);
                if (col == null)
                    return;
                int iRowHandle = gridView1.FindRow(row);
                if (iRowHandle < 0)
                    return;

                gridView1.Focus();
                gridView1.FocusedColumn = col;
                gridView1.FocusedRowHandle = iRowHandle;
            }

            else if (type == typeof(DynamicCalcEditorUndoListRowMove))
            {
                DynamicCalcEditorUndoListRowMove item = Item as DynamicCalcEditorUndoListRowMove;
                int iRowIdx = item.MovedRowIdx;
                int iOffset = item.MoveRowOffset;
                _DynamicCalc.Rows[iRowIdx] = item.MovedToRow;
                _DynamicCalc.Rows[iRowIdx + iOffset] = item.MovedRow;
            }
        }

        #endregion


        #region event handlers

        /// <summary>
        /// Row handle that the row commands act on. It starts at int.MinValue, so nothing is
        /// enabled until a menu opens.
        /// </summary>
        private int _ContextRowHandle = int.MinValue;

        /// <summary>
        /// Row commands need a row handle of 0 or more. Move Up needs a handle above 0, and Move
        /// Down needs one below Count - 1: with 5 rows, handle 4 cannot move down and handle 0
        /// cannot move up. Paste is never offered on the read-only Alias and Units columns.
        /// </summary>
        private void EnableMenuItems()
        {
            var view = gridView1;

            bool bValidRow = _ContextRowHandle >= 0;
            menuInsertBefore.Enabled = bValidRow;
            menuDelete.Enabled = bValidRow;
            menuMoveUp.Enabled = bValidRow && _ContextRowHandle > 0;
            menuMoveDown.Enabled = bValidRow && _ContextRowHandle < _DynamicCalc.Rows.Count - 1;

            bool bUndo = _UndoManager != null;
            menuUndo.Enabled = bUndo && _UndoManager.CanUndoRedo(true, this);
            menuRedo.Enabled = bUndo && _UndoManager.CanUndoRedo(false, this);

            bool bCanCopy = CopyPasteHelper.GetSelection(view, out var rows, out var cols);
            menuCopy.Enabled = bValidRow || bCanCopy;
            menuPaste.Enabled = bCanCopy && Clipboard.ContainsText() && view.FocusedColumn != colAlias &&
                                view.FocusedColumn != colUnits;

            // Formula mode means the focused cell is Formula and its active editor is a MemoEdit.
            bool bFormula = false;
            if (bValidRow &&
                view.FocusedColumn == colFormula &&
                view.ActiveEditor != null &&
                view.ActiveEditor.GetType() == typeof(DevExpress.XtraEditors.MemoEdit))
            {
                bFormula = true;
            }

            // Matches items by their Name strings, so renaming these three items would break the
            // switch. In formula mode only they are visible; outside it, they are hidden and every
            // other item is visible.
            foreach (DevExpress.XtraBars.BarItemLink link in popupMenu1.ItemLinks)
            {
                if (link.Item.Name == "menuInsertChannel" ||
                    link.Item.Name == "menuSelectFunc" ||
                    link.Item.Name == "menuCheckSyntax")
                {
                    if (bFormula)
                        link.Item.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                    else
                        link.Item.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                }
                else
                {
                    if (bFormula)
                        link.Item.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    else
                        link.Item.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                }
            }
        }

        /// <summary>
        /// Appends a new row at the end. The undo record passes null for the row it would precede.
        /// </summary>
        private void menuAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            var newRow = _DynamicCalc.Rows.AddNew();
            _UndoManager.Add(new UndoListAdd(_DynamicCalc.Rows, newRow, null));
            _DynamicCalc.Collection.IsDirty = true;
        }

        /// <summary>
        /// The undo record is built while the row is still in the list; then the row is removed.
        /// </summary>
        private void menuDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            var view = gridView1;

            if (!(view.GetRow(_ContextRowHandle) is DynamicCalcRow row))
                return;

            UndoListRemove undoRemove = new UndoListRemove(_DynamicCalc.Rows, row);
            _DynamicCalc.Rows.Remove(row);
            _UndoManager.Add(undoRemove);
            _DynamicCalc.Collection.IsDirty = true;
        }

        /// <summary>
        /// Inserts a blank row at the list index of the context row, so that row moves down by one.
        /// The undo record keeps the row that the new one now precedes.
        /// </summary>
        private void menuInsertBefore_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_ContextRowHandle < 0)
                return;

            var view = gridView1;
            if (!(view.GetRow(_ContextRowHandle) is DynamicCalcRow row))
                return;

            int iIndex = _DynamicCalc.Rows.IndexOf(row);
            DynamicCalcRow newRow = new DynamicCalcRow(_DynamicCalc, "", "");
            _DynamicCalc.Rows.Insert(iIndex, newRow);
            _UndoManager.Add(new UndoListAdd(_DynamicCalc.Rows, newRow, row));
            _DynamicCalc.Collection.IsDirty = true;
        }

        private void menuMoveDown_ItemClick(object sender, ItemClickEventArgs e)
        {
            MoveRow(1);
        }

        private void menuMoveUp_ItemClick(object sender, ItemClickEventArgs e)
        {
            MoveRow(-1);
        }

        /// <summary>
        /// Swaps the context row with its neighbour at handle + offset. For context 2 and offset
        /// -1, Rows[2] gets the old row 1 and Rows[1] gets the old row 2. Row handles are used
        /// directly as list indexes, which relies on user sorting, grouping and filtering being
        /// turned off. The move fails quietly when either handle has no DynamicCalcRow.
        /// </summary>
        void MoveRow(int offset)
        {
            if (_ContextRowHandle < 0)
                return;

            var view = gridView1;
            if (!(view.GetRow(_ContextRowHandle) is DynamicCalcRow row1))
                return;
            if (!(view.GetRow(_ContextRowHandle + offset) is DynamicCalcRow row2))
                return;

            _DynamicCalc.Rows[_ContextRowHandle] = row2;
            _DynamicCalc.Rows[_ContextRowHandle + offset] = row1;
            _UndoManager.Add(new DynamicCalcEditorUndoListRowMove(row1, row2, _ContextRowHandle, offset));

            _DynamicCalc.Collection.IsDirty = true;
            _DynamicCalc.IsDirty = true;

            view.RefreshRow(_ContextRowHandle);
            view.RefreshRow(_ContextRowHandle + offset);
        }

        /// <summary>
        /// Undo is ignored while a cell editor is open, so the pending cell edit and the undo stack
        /// are left as they are.
        /// </summary>
        private void menuUndo_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (gridView1.ActiveEditor != null)
                return;

            if (_UndoManager == null)
                return;
            _UndoManager.UndoRedo(true, this);
        }

        private void menuRedo_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_UndoManager == null)
                return;
            _UndoManager.UndoRedo(false, this);
        }

        /// <summary>
        /// Sets Alias and Units straight from the chosen customer name on the focused row, indexing
        /// Rows by the focused row handle. These assignments add no undo records.
        /// </summary>
        private void cboCustomerName_SelectedValueChanged(object sender, EventArgs e)
        {
            var selectedCustomerName = (sender as DevExpress.XtraEditors.ComboBoxEdit).EditValue.ToString();
            var row = _DynamicCalc.Rows[gridView1.FocusedRowHandle];
            row.Alias = row.GetChannelAlias(selectedCustomerName);
            row.Units = row.GetChannelUnits(selectedCustomerName);
        }

        /// <summary>
        /// EnableMenuItems is called first so the selection state is current. Empty text is never
        /// passed to Clipboard.SetText, which throws on an empty string.
        /// </summary>
        private void menuCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            EnableMenuItems();
            var text = CopyPasteHelper.GetCopyText(gridView1);
            if (text == null)
            {
                return;
            }
            if (text.Length > 0)
            {
                Clipboard.SetText(text);
            }
        }

        /// <summary>
        /// Pastes all of the clipboard text into the focused cell only. _OldValue is cleared so
        /// that CellValueChanged records no undo entry of its own; the whole paste becomes one
        /// UndoPropertyChangeMany.
        /// </summary>
        private void menuPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!Clipboard.ContainsText())
                return;
            EnableMenuItems();
            if (!menuPaste.Enabled)
            {
                return;
            }
            UndoPropertyChangeMany undo = new UndoPropertyChangeMany(null);
            var view = gridView1;
            var row = _DynamicCalc.Rows[view.FocusedRowHandle];
            var oldValue = view.GetRowCellValue(view.FocusedRowHandle, view.FocusedColumn);
            var newValue = Clipboard.GetText();
            _OldValue = null;
            view.SetRowCellValue(view.FocusedRowHandle, view.FocusedColumn, newValue);
            undo.Add(row, gridView1.FocusedColumn.FieldName, oldValue, newValue);
            _DynamicCalc.IsDirty = true;
            _UndoManager.Add(undo);
        }

        /// <summary>
        /// Inserts the chosen function prototype at the memo editor's caret. With text "a+b", caret
        /// 2 and prototype P, the result is "a+Pb". The cell is written through SetRowCellValue, so
        /// the usual change handling and undo apply.
        /// </summary>
        private void menuSelectFunc_ItemClick(object sender, ItemClickEventArgs e)
        {
            DlgDynaCalcFunctions dlg = new DlgDynaCalcFunctions();
            dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
            if (dlg.ShowDialog(this) == DialogResult.Cancel)
                return;
            var memoEdit = gridView1.ActiveEditor as DevExpress.XtraEditors.MemoEdit;
            int cursorIndex = memoEdit.SelectionStart;
            if (cursorIndex != -1)
            {
                string strFormula = memoEdit.Text;
                strFormula = strFormula.Substring(0, cursorIndex) + dlg.strSelectedFuncPrototype +
                             strFormula.Substring(cursorIndex);
                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, gridView1.FocusedColumn, strFormula);
            }
        }

        /// <summary>
        /// Checks the formula text in the open editor, which may hold edits not yet stored. Checks
        /// run in order, and the first failure shows a message and stops: the row must have a
        /// result channel, the text must not be too long, it may not contain "#elseif", and it may
        /// hold at most one "#if".
        /// </summary>
        private void menuCheckSyntax_ItemClick(object sender, ItemClickEventArgs e)
        {
            var row = _DynamicCalc.Rows[gridView1.FocusedRowHandle];
            if (row.CustomerName.Length == 0)
            {
                SolutionData.Solution.MsgBox(string.Format(Resource1.ERR_DYNACALC_NO_RESULT_CHAN,
                        gridView1.FocusedRowHandle + 1),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.None, 
                        null);
                return;
            }
            // Turns each two-character backslash-n sequence into a real CRLF before the checks, so
            // the length limit applies to the expanded text.
            string strFormula = (gridView1.ActiveEditor as DevExpress.XtraEditors.MemoEdit).Text.Replace("\\n", "\r\n");
            if (strFormula.Length > Console.Shared.calneNixLimits.MAX_DYNAMIC_CALC_LENGTH)
            {
                SolutionData.Solution.MsgBox(string.Format(Resource1.ERR_DYNCALC_TOO_LONG,
                        Console.Shared.calneNixLimits.MAX_DYNAMIC_CALC_LENGTH),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.None, 
                        null);
                return;
            }
            if (strFormula.IndexOf("#elseif") != -1)
            {
                SolutionData.Solution.MsgBox(Resource1.ERR_DYNACALC_ELSEIF, MessageBoxButtons.OK,
                    MessageBoxIcon.None, null);
                return;
            }
            int ifIndex = strFormula.IndexOf("#if");
            // The second search starts just after the first match. In "#if a #if b" the first hit
            // is at 0 and the second at 6, so this formula is rejected.
            if (ifIndex != -1 && strFormula.IndexOf("#if", ifIndex + 1) != -1)
            {
                SolutionData.Solution.MsgBox(Resource1.ERR_DYNACALC_MULTI_IFS, MessageBoxButtons.OK,
                    MessageBoxIcon.None, null);
                return;
            }

            // The row number passed is 1-based, matching the numbers in the row indicator.
            if (!_DynamicCalc.CheckNumOfFormula(strFormula, gridView1.FocusedRowHandle + 1))
                return;

            string strFile = Path.GetTempPath() + "_DynCalcFormulaCheck.tsc";
            StreamWriter writer = new StreamWriter(strFile);
            writer.WriteLine("$PROCEDURE Formula level=0");
            int iResult = 0;
            if (strFormula.IndexOf("\r\n") == -1)
            {
                writer.WriteLine("#line 1");
                iResult = _DynamicCalc.SaveFormulaLine(ref writer,
                    row.CustomerName, strFormula);
            }
            else
            {
                iResult = _DynamicCalc.SaveFormulaLineWithSlashN(ref writer,
                    row.CustomerName, strFormula, 1, true);
            }
            writer.WriteLine("$END-PROCEDURE");
            writer.Close();

            // A result of -1 or -2 from the save helpers means a formula part had no calculation;
            // any other result leads to parsing. The temp file is deleted in every one of these
            // cases.
            if (iResult == -1)
            {
                SolutionData.Solution.MsgBox(Resource1.ERR_DYNACALC_NO_CALCULATION, MessageBoxButtons.OK,
                    MessageBoxIcon.None, null);
            }
            else if (iResult == -2)
            {
                SolutionData.Solution.MsgBox(Resource1.ERR_DYNACALC_NO_ELSE_CALCULATION, MessageBoxButtons.OK,
                    MessageBoxIcon.None, null);
            }
            else
            {
                SolutionData.Solution.ParseProcedureFile(strFile, true);
            }
            File.Delete(strFile);
        }

        /// <summary>
        /// Only a return of 1 from the channel picker is acted on. The chosen name must pass
        /// IsValidDynamicCalcChannel, and it is then inserted at the memo caret the same way as a
        /// function prototype.
        /// </summary>
        private void menuInsertChannel_ItemClick(object sender, ItemClickEventArgs e)
        {
            StringBuilder sbChan = new StringBuilder(Console.Shared.calneNixLimits.MAX_CHANNAME_CHARS);
            switch (Displays.SelectChannelNameEx("", sbChan, sbChan.Capacity, 0, Console.Shared.INI.IsSolutionBcTS(), ""))
            {
                case 1:
                {
                    string strUUT = sbChan.ToString();
                    if (!_DynamicCalc.IsValidDynamicCalcChannel(strUUT, true))
                        return;
                    var memoEdit = gridView1.ActiveEditor as DevExpress.XtraEditors.MemoEdit;
                    int cursorIndex = memoEdit.SelectionStart;
                    if (cursorIndex != -1)
                    {
                        string strFormula = memoEdit.Text;
                        strFormula = strFormula.Substring(0, cursorIndex) + strUUT + strFormula.Substring(cursorIndex);
                        gridView1.SetRowCellValue(gridView1.FocusedRowHandle, gridView1.FocusedColumn, strFormula);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Picks a channel, reads its "Customer Name" record into a 256-character buffer and writes
        /// it to the focused Customer Name cell. Alias and Units are then set from the channel name
        /// itself, with no undo records.
        /// </summary>
        private void cboCustomerName_DoubleClick(object sender, EventArgs e)
        {
            StringBuilder sbChan = new StringBuilder(Console.Shared.calneNixLimits.MAX_CHANNAME_CHARS);
            switch (Displays.SelectChannelNameEx("", sbChan, sbChan.Capacity, 0, Console.Shared.INI.IsSolutionBcTS(), ""))
            {
                case 1:
                {
                    string strUUT = sbChan.ToString();
                    if (!_DynamicCalc.IsValidDynamicCalcChannel(strUUT, true))
                        return;
                    StringBuilder sbCustomerName = new StringBuilder(256);
                    RDB.RDBGetHandleRead(strUUT, "Customer Name", sbCustomerName);
                    gridView1.SetRowCellValue(gridView1.FocusedRowHandle, colCustomerName, sbCustomerName.ToString());

                    DynamicCalcRow row = _DynamicCalc.Rows[gridView1.FocusedRowHandle];
                    row.Alias = row.GetChannelAlias(strUUT);
                    row.Units = row.GetChannelUnits(strUUT);
                    break;
                }
            }
        }

        #endregion


        #region drag and drop

        /// <summary>
        /// Shows Copy over a cell that CanDrop accepts and None elsewhere.
        /// </summary>
        void gridDynamicCalc_DragOver(object sender, DragEventArgs e)
        {
            if (CanDrop(e.Data))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Hit-tests the current mouse position. A Formula cell accepts both "Channels" and
        /// "Functions" data, a Customer Name cell accepts only "Channels", and any other spot
        /// accepts nothing.
        /// </summary>
        bool CanDrop(IDataObject d)
        {
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hiWhere =
                gridView1.CalcHitInfo(gridDynamicCalc.PointToClient(Cursor.Position));
            if (!hiWhere.InRowCell)
            {
                return false;
            }

            if (hiWhere.Column == colFormula)
            {
                return d.GetDataPresent("Channels") || d.GetDataPresent("Functions");
            }

            if (hiWhere.Column == colCustomerName)
            {
                return d.GetDataPresent("Channels");
            }

            return false;
        }

        /// <summary>
        /// Uses channel data first, and function data only when the drop is on Formula. The target
        /// cell is focused and its editor opened before the text is inserted.
        /// </summary>
        void gridDynamicCalc_DragDrop(object sender, DragEventArgs e)
        {
            string strItem = e.Data.GetData("Channels") as string;

            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hiWhere =
                gridView1.CalcHitInfo(gridDynamicCalc.PointToClient(Cursor.Position));

            if (strItem == null && hiWhere.Column == colFormula)
            {
                strItem = e.Data.GetData("Functions") as string;
            }
            gridView1.FocusedColumn = hiWhere.Column;
            gridView1.FocusedRowHandle = hiWhere.RowHandle;
            gridView1.ShowEditor();
            if (hiWhere.Column == colCustomerName)
            {
                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, gridView1.FocusedColumn, strItem);
            }
            else
            {
                // Finds the memo's inner text box to get the character index under the mouse. If
                // no such box is found the index stays 0, and the text is inserted at the start.
                var memoEdit = gridView1.ActiveEditor as DevExpress.XtraEditors.MemoEdit;
                int iCharIndex = 0;
                foreach (Control ctrl in memoEdit.Controls)
                {
                    if (ctrl as DevExpress.XtraEditors.TextBoxMaskBox != null)
                    {
                        ctrl.Focus();
                        iCharIndex = (ctrl as System.Windows.Forms.TextBox).GetCharIndexFromPosition(ctrl.PointToClient(Cursor.Position));
                        break;
                    }
                }
                if (iCharIndex != -1)
                {
                    string mes = memoEdit.Text;
                    // Splices the dropped text in at that index: for "x*y" dropped at 2 with C,
                    // the result is "x*Cy".
                    mes = mes.Substring(0, iCharIndex) + strItem + mes.Substring(iCharIndex);
                    gridView1.SetRowCellValue(gridView1.FocusedRowHandle, gridView1.FocusedColumn, mes);
                }
            }
        }

        #endregion


        #region component designer

        /// <summary>
        /// Disposes the designer component container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid, its four columns and the popup menu with its twelve items, and wires
        /// their handlers. Alias and Units are set read-only because they are derived from Customer
        /// Name, and sorting is off on every column. The menu item Names set here are the strings
        /// that EnableMenuItems matches.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            gridDynamicCalc = new GridControlSolutionEditor();
            gridView1 = new GridViewSolutionEditor();
            colCustomerName = new DevExpress.XtraGrid.Columns.GridColumn();
            colAlias = new DevExpress.XtraGrid.Columns.GridColumn();
            colUnits = new DevExpress.XtraGrid.Columns.GridColumn();
            colFormula = new DevExpress.XtraGrid.Columns.GridColumn();
            cboCustomerName = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            editFormula = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            popupMenu1 = new DevExpress.XtraBars.PopupMenu(components);
            menuInsertBefore = new DevExpress.XtraBars.BarButtonItem();
            menuAdd = new DevExpress.XtraBars.BarButtonItem();
            menuDelete = new DevExpress.XtraBars.BarButtonItem();
            menuMoveUp = new DevExpress.XtraBars.BarButtonItem();
            menuMoveDown = new DevExpress.XtraBars.BarButtonItem();
            menuCopy = new DevExpress.XtraBars.BarButtonItem();
            menuPaste = new DevExpress.XtraBars.BarButtonItem();
            menuUndo = new DevExpress.XtraBars.BarButtonItem();
            menuRedo = new DevExpress.XtraBars.BarButtonItem();
            menuInsertChannel = new DevExpress.XtraBars.BarButtonItem();
            menuSelectFunc = new DevExpress.XtraBars.BarButtonItem();
            menuCheckSyntax = new DevExpress.XtraBars.BarButtonItem();
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)gridDynamicCalc).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cboCustomerName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)editFormula).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenu1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)barManager1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            SuspendLayout();
            // 
            // gridDynamicCalc
            // 
            gridDynamicCalc.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridDynamicCalc.Location = new System.Drawing.Point(64, 15);
            gridDynamicCalc.MainView = gridView1;
            gridDynamicCalc.Name = "gridDynamicCalc";
            gridDynamicCalc.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { cboCustomerName, editFormula });
            gridDynamicCalc.Size = new System.Drawing.Size(461, 327);
            gridDynamicCalc.TabIndex = 12;
            gridDynamicCalc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView1 });
            // 
            // gridView1
            // 
            gridView1.ColumnOrder = "CustomerName,Alias,Units,Formula";
            gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colCustomerName, colAlias, colUnits, colFormula });
            gridView1.GridControl = gridDynamicCalc;
            gridView1.IndicatorWidth = 20;
            gridView1.Name = "gridView1";
            gridView1.OptionsCustomization.AllowFilter = false;
            gridView1.OptionsCustomization.AllowGroup = false;
            gridView1.OptionsCustomization.AllowQuickHideColumns = false;
            gridView1.OptionsMenu.EnableColumnMenu = false;
            gridView1.OptionsView.RowAutoHeight = true;
            gridView1.OptionsView.ShowGroupPanel = false;
            gridView1.CustomDrawRowIndicator += gridView1_CustomDrawRowIndicator;
            gridView1.ShownEditor += gridView1_ShownEditor;
            gridView1.CellValueChanged += gridView1_CellValueChanged;
            // 
            // colCustomerName
            // 
            colCustomerName.Caption = "Customer Name";
            colCustomerName.FieldName = "CustomerName";
            colCustomerName.Name = "colCustomerName";
            colCustomerName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colCustomerName.Visible = true;
            colCustomerName.VisibleIndex = 0;
            colCustomerName.Width = 244;
            // 
            // colAlias
            // 
            colAlias.Caption = "Alias";
            colAlias.FieldName = "Alias";
            colAlias.Name = "colAlias";
            colAlias.OptionsColumn.AllowEdit = false;
            colAlias.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colAlias.Visible = true;
            colAlias.VisibleIndex = 1;
            colAlias.Width = 163;
            // 
            // colUnits
            // 
            colUnits.Caption = "Units";
            colUnits.FieldName = "Units";
            colUnits.Name = "colUnits";
            colUnits.OptionsColumn.AllowEdit = false;
            colUnits.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colUnits.Visible = true;
            colUnits.VisibleIndex = 2;
            colUnits.Width = 40;
            // 
            // colFormula
            // 
            colFormula.Caption = "Formula";
            colFormula.FieldName = "Formula";
            colFormula.Name = "colFormula";
            colFormula.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colFormula.Visible = true;
            colFormula.VisibleIndex = 3;
            colFormula.Width = 369;
            // 
            // cboCustomerName
            // 
            cboCustomerName.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
            cboCustomerName.AutoHeight = false;
            cboCustomerName.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cboCustomerName.Name = "cboCustomerName";
            cboCustomerName.Sorted = true;
            cboCustomerName.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cboCustomerName.UseReadOnlyAppearance = false;
            cboCustomerName.SelectedValueChanged += cboCustomerName_SelectedValueChanged;
            cboCustomerName.DoubleClick += cboCustomerName_DoubleClick;
            // 
            // editFormula
            // 
            editFormula.Name = "editFormula";
            // 
            // popupMenu1
            // 
            popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(menuInsertBefore),
                new DevExpress.XtraBars.LinkPersistInfo(menuAdd),
                new DevExpress.XtraBars.LinkPersistInfo(menuDelete),
                new DevExpress.XtraBars.LinkPersistInfo(menuMoveUp, true),
                new DevExpress.XtraBars.LinkPersistInfo(menuMoveDown),
                new DevExpress.XtraBars.LinkPersistInfo(menuCopy, true),
                new DevExpress.XtraBars.LinkPersistInfo(menuPaste),
                new DevExpress.XtraBars.LinkPersistInfo(menuUndo, true),
                new DevExpress.XtraBars.LinkPersistInfo(menuRedo),
                new DevExpress.XtraBars.LinkPersistInfo(menuInsertChannel, true),
                new DevExpress.XtraBars.LinkPersistInfo(menuSelectFunc),
                new DevExpress.XtraBars.LinkPersistInfo(menuCheckSyntax) });
            popupMenu1.Manager = barManager1;
            popupMenu1.Name = "popupMenu1";
            // 
            // menuInsertBefore
            // 
            menuInsertBefore.Caption = "Insert Before";
            menuInsertBefore.Id = 0;
            menuInsertBefore.Name = "menuInsertBefore";
            menuInsertBefore.ItemClick += menuInsertBefore_ItemClick;
            // 
            // menuAdd
            // 
            menuAdd.Caption = "Add to End";
            menuAdd.Id = 1;
            menuAdd.Name = "menuAdd";
            menuAdd.ItemClick += menuAdd_ItemClick;
            // 
            // menuDelete
            // 
            menuDelete.Caption = "Delete";
            menuDelete.Id = 2;
            menuDelete.Name = "menuDelete";
            menuDelete.ItemClick += menuDelete_ItemClick;
            // 
            // menuMoveUp
            // 
            menuMoveUp.Caption = "Move Up";
            menuMoveUp.Id = 3;
            menuMoveUp.Name = "menuMoveUp";
            menuMoveUp.ItemClick += menuMoveUp_ItemClick;
            // 
            // menuMoveDown
            // 
            menuMoveDown.Caption = "Move Down";
            menuMoveDown.Id = 4;
            menuMoveDown.Name = "menuMoveDown";
            menuMoveDown.ItemClick += menuMoveDown_ItemClick;
            // 
            // menuCopy
            // 
            menuCopy.Caption = "Copy";
            menuCopy.Id = 7;
            menuCopy.Name = "menuCopy";
            menuCopy.ItemClick += menuCopy_ItemClick;
            // 
            // menuPaste
            // 
            menuPaste.Caption = "Paste";
            menuPaste.Id = 8;
            menuPaste.Name = "menuPaste";
            menuPaste.ItemClick += menuPaste_ItemClick;
            // 
            // menuUndo
            // 
            menuUndo.Caption = "Undo";
            menuUndo.Id = 5;
            menuUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut(Keys.Control | Keys.Z);
            menuUndo.Name = "menuUndo";
            menuUndo.ItemClick += menuUndo_ItemClick;
            // 
            // menuRedo
            // 
            menuRedo.Caption = "Redo";
            menuRedo.Id = 6;
            menuRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut(Keys.Control | Keys.Y);
            menuRedo.Name = "menuRedo";
            menuRedo.ItemClick += menuRedo_ItemClick;
            // 
            // menuInsertChannel
            // 
            menuInsertChannel.Caption = "Insert Channel";
            menuInsertChannel.Id = 9;
            menuInsertChannel.Name = "menuInsertChannel";
            menuInsertChannel.ItemClick += menuInsertChannel_ItemClick;
            // 
            // menuSelectFunc
            // 
            menuSelectFunc.Caption = "Insert Function";
            menuSelectFunc.Id = 10;
            menuSelectFunc.Name = "menuSelectFunc";
            menuSelectFunc.ItemClick += menuSelectFunc_ItemClick;
            // 
            // menuCheckSyntax
            // 
            menuCheckSyntax.Caption = "Check Syntax";
            menuCheckSyntax.Id = 11;
            menuCheckSyntax.Name = "menuCheckSyntax";
            menuCheckSyntax.ItemClick += menuCheckSyntax_ItemClick;
            // 
            // barManager1
            // 
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
                menuInsertBefore, menuAdd, menuDelete, menuMoveUp, menuMoveDown, menuUndo,
                menuRedo, menuCopy, menuPaste, menuInsertChannel, menuSelectFunc, menuCheckSyntax });
            barManager1.MaxItemId = 12;
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager1;
            barDockControlTop.Size = new System.Drawing.Size(733, 0);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 373);
            barDockControlBottom.Manager = barManager1;
            barDockControlBottom.Size = new System.Drawing.Size(733, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            barDockControlLeft.Manager = barManager1;
            barDockControlLeft.Size = new System.Drawing.Size(0, 373);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(733, 0);
            barDockControlRight.Manager = barManager1;
            barDockControlRight.Size = new System.Drawing.Size(0, 373);
            // 
            // splitContainer1
            // 
            splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            splitContainer1.BorderStyle = BorderStyle.Fixed3D;
            splitContainer1.Location = new System.Drawing.Point(5, 3);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Panel2.Controls.Add(gridDynamicCalc);
            splitContainer1.Size = new System.Drawing.Size(723, 364);
            splitContainer1.SplitterDistance = 156;
            splitContainer1.TabIndex = 17;
            // 
            // DynamicCalcEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainer1);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "DynamicCalcEditor";
            Size = new System.Drawing.Size(733, 373);
            ((System.ComponentModel.ISupportInitialize)gridDynamicCalc).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).EndInit();
            ((System.ComponentModel.ISupportInitialize)cboCustomerName).EndInit();
            ((System.ComponentModel.ISupportInitialize)editFormula).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenu1).EndInit();
            ((System.ComponentModel.ISupportInitialize)barManager1).EndInit();
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
