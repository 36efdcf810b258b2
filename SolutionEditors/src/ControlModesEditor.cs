/*
 * Edits the rows of a ControlModes object in a grid with three combo-box columns: two PID group
 * columns and a mode-switch procedure column. The combo entries are file names found on disk when
 * the control is built, with folders and group extensions read from INI settings. Assigning Item
 * binds the grid to the model's rows and hooks the model's undo manager. A cell edit records the
 * old value when the editor opens and adds an undo entry when the value changes. _ContextRowHandle
 * holds the row that Insert Before and Delete act on, and EnableMenuItems recomputes every menu
 * item's state after focus changes, menu opening and closing, editor closing and undo/redo.
 */
using Console.Shared;
using SolutionData;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using SolutionEditors.Properties;
using Resources = SolutionEditors.Properties.Resources;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace SolutionEditors
{
    public partial class ControlModesEditor : XtraUserControl, ISolutionEditor
    {
        /// <summary>
        /// Model being edited; while it is null the context menu is cancelled before it opens.
        /// </summary>
        private ControlModes _ControlModes;

        /// <summary>
        /// Taken from the model when Item is set; the UndoCalled handler is moved whenever the
        /// model changes and removed when the handle is destroyed.
        /// </summary>
        private UndoManager _UndoManager;

        /// <summary>
        /// Cell value captured when an editor opens; gridView1_CellValueChanged adds an undo entry
        /// only when this is non-null.
        /// </summary>
        private object _OldValue;

        public ControlModesEditor()
        {
            InitializeComponent();
            HandleDestroyed += ControlModesEditor_HandleDestroyed;

            // Attaches popupMenu1 as the grid's right-click menu.
            barManager1.SetPopupContextMenu(gridRows, popupMenu1);
            popupMenu1.BeforePopup += PopupMenu1_BeforePopup;
            popupMenu1.CloseUp += PopupMenu1_CloseUp;
            gridView1.HiddenEditor += GridView1_HiddenEditor;

            // Each group name serves both as a column caption and as a file extension, so HS1
            // gives the wildcard "*.HS1"; an empty name keeps the designer caption but gives the
            // wildcard "*.".
            string group1Name = INI.Read("PidControlLoopGroup1Name", "HS1", "");
            string group2Name = INI.Read("PidControlLoopGroup2Name", "HS2", "");
            if (!string.IsNullOrEmpty(group1Name))
            {
                colPIDGroup1.Caption = group1Name;
            }
            if (!string.IsNullOrEmpty(group2Name))
            {
                colPIDGroup2.Caption = group2Name;
            }

            // PIDGroup1 & PIDGroup2 combobox entries = files in _SUPPORT\PID that have the group extensions
            string supportPidDir = INI.Read(SolutionPanel.PID_DIR, "$SUPPORTDIR\\PID", "");
            string supportTestDir = INI.Read(SolutionPanel.TEST_DIR, "$SUPPORTDIR\\TEST", "");
            string wildcard1 = "*." + group1Name;
            string wildcard2 = "*." + group2Name;
            // PID lists search only the top folder and drop the extension, so a file "Loop.HS1"
            // appears as "Loop".
            FillComboBoxValues(colPIDGroup1Edit, supportPidDir, wildcard1, false, true);
            FillComboBoxValues(colPIDGroup2Edit, supportPidDir, wildcard2, false, true);

            // ModeSwitchProcedure combobox entries = files in _SUPPORT\TEST that have the MODE or TSC extensions
            colModeSwitchProcedureEdit.BeginUpdate();
            colModeSwitchProcedureEdit.Sorted = true;
            FillComboBoxValues(colModeSwitchProcedureEdit, supportTestDir, "*.MODE", true, false);
            FillComboBoxValues(colModeSwitchProcedureEdit, supportTestDir, "*.TSC", true, false);
            colModeSwitchProcedureEdit.EndUpdate();
        }

        /// <summary>
        /// BeginInvoke queues the refresh so it runs after the current event handling returns.
        /// </summary>
        private void GridView1_HiddenEditor(object sender, EventArgs e)
        {
            // Called when a cell editor is closed.
            BeginInvoke(new Action(EnableMenuItems));
        }

        /// <summary>
        /// Entries are appended, never cleared; any exception, such as a missing folder, is
        /// swallowed and leaves the entries added so far.
        /// </summary>
        private void FillComboBoxValues(RepositoryItemComboBox cmb, string dirPath, string wildcard, bool recursive, bool showExtension)
        {
            // Search for specified file names and add the matches to the combo box.
            //  showExtension = true to include the file's extension in the name; false to omit it.
            try
            {
                string[] files = System.IO.Directory.GetFiles(dirPath, wildcard, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                for (int i = 0; i < files.Length; i++)
                {
                    string name = showExtension ? System.IO.Path.GetFileName(files[i]) : System.IO.Path.GetFileNameWithoutExtension(files[i]);
                    cmb.Items.Add(name);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// When the cursor is not over a row, the hit-test row handle is negative, which disables
        /// Insert Before and Delete.
        /// </summary>
        private void PopupMenu1_BeforePopup(object sender, CancelEventArgs e)
        {
            // Determine the row that the mouse cursor is over.

            if (_ControlModes == null || _ControlModes.ReadOnly)
            {
                e.Cancel = true;
                return;
            }

            GridViewSolutionEditor gridView = (gridView1 as GridViewSolutionEditor);
            gridView.Focus();
            GridHitInfo hitInfo = gridView.CalcHitInfo(gridRows.PointToClient(System.Windows.Forms.Cursor.Position));
            _ContextRowHandle = hitInfo.RowHandle;
            EnableMenuItems();
        }

        /// <summary>
        /// After the menu closes, Insert Before and Delete act on the focused row rather than the
        /// row under the last right-click.
        /// </summary>
        private void PopupMenu1_CloseUp(object sender, EventArgs e)
        {
            // Called when the popup menu is closed
            //  Need to know which row is focused since it changes as the cursor is moved over menu items
            _ContextRowHandle = gridView1.FocusedRowHandle;
            EnableMenuItems();
        }

        public object Item
        {
            get
            {
                return _ControlModes;
            }

            // Unhooks the previous undo manager before hooking the new one, so the editor listens
            // to only one manager; the grid's read-only flag mirrors the model's.
            set
            {
                _ControlModes = value as ControlModes;
                gridRows.DataSource = _ControlModes.Rows;
                gridView1.OptionsBehavior.ReadOnly = _ControlModes.ReadOnly;
                if (_UndoManager != null)
                {
                    _UndoManager.UndoCalled -= UndoManager_UndoCalled;
                }
                _UndoManager = _ControlModes.UndoManager;
                if (_UndoManager != null)
                {
                    _UndoManager.UndoCalled += UndoManager_UndoCalled;
                }
            }
        }

        /// <summary>
        /// Negative values (int.MinValue until focus or a right-click sets it) disable Insert
        /// Before and Delete.
        /// </summary>
        private int _ContextRowHandle = int.MinValue;

        public FindItem FindItem
        {
            // Only DelimitedFieldRowFindItem is handled; the cell is focused only when the row is
            // in the grid (int.MinValue is the not-found handle) and a column has the item's field
            // name.
            set
            {
                DelimitedFieldRowFindItem dr = value as DelimitedFieldRowFindItem;
                if (dr == null)
                    return;

                int rowHandle = gridView1.FindRow(dr.Row);
                GridColumn col = gridView1.Columns.ColumnByFieldName(dr.FieldName);
                if (rowHandle != int.MinValue && col != null)
                {
                    gridView1.Focus();
                    gridView1.FocusedRowHandle = rowHandle;
                    gridView1.FocusedColumn = col;
                }
            }
        }

        /// <summary>
        /// Stops the undo manager from calling into this editor once its handle is gone.
        /// </summary>
        private void ControlModesEditor_HandleDestroyed(object sender, EventArgs e)
        {
            if (_UndoManager != null)
            {
                _UndoManager.UndoCalled -= UndoManager_UndoCalled;
            }
        }

        /// <summary>
        /// Every undo or redo refreshes the menu; only a single property change on a
        /// ControlModesRow whose property has a column also moves focus to that cell, while list
        /// adds, removes and multi-cell changes stop after the refresh.
        /// </summary>
        private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            EnableMenuItems();

            UndoPropertyChange change = Item as UndoPropertyChange;
            if (change == null)
                return;

            // See if the changed property belongs to a Row
            if (!(change.Object is ControlModesRow row))
                return;

            GridColumn col = gridView1.Columns.ColumnByFieldName(change.PropertyName);
            if (col == null)
                return;

            int rowHandle = gridView1.FindRow(row);
            if (rowHandle < 0)
                return;

            gridView1.Focus();
            gridView1.FocusedColumn = col;
            gridView1.FocusedRowHandle = rowHandle;
        }

        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Value can be changed through call to _UndoManager.UndoRedo

            if (_OldValue != null)
            {
                GridView view = sender as GridView;

                ControlModesRow row = view.GetRow(e.RowHandle) as ControlModesRow;
                string fieldName = e.Column.FieldName;

                // The undo entry keeps the row, field, old value and new value; the collection is
                // marked dirty here as well as the model.
                _UndoManager.Add(new UndoPropertyChange(row, fieldName, _OldValue, e.Value));
                _ControlModes.Collection.IsDirty = true;
                EnableMenuItems();
            }

            _ControlModes.IsDirty = true;
        }

        /// <summary>
        /// Reads the focused cell through reflection on the property named by the column's
        /// FieldName, so FieldName "PIDGroup1" reads row.PIDGroup1; no focused row or column stores
        /// null, which suppresses undo recording.
        /// </summary>
        private void gridView1_ShowEditor(object sender, CancelEventArgs e)
        {
            // Save old value of the cell
            GridView view = sender as GridView;

            ControlModesRow row = view.GetRow(view.FocusedRowHandle) as ControlModesRow;
            GridColumn col = view.FocusedColumn;
            if (row != null && col != null)
            {
                _OldValue = row.GetType().GetProperty(col.FieldName).GetValue(row, null);
            }
            else
            {
                _OldValue = null;
            }
        }

        /// <summary>
        /// Validator passed to CopyPasteHelper: "" accepts, "ERR" rejects. The match is
        /// case-insensitive after trimming, so " loop " matches "Loop"; an empty value is accepted
        /// only in the mode-switch column, and a column without a combo editor rejects everything.
        /// </summary>
        private string ValidatePaste(int Row, GridColumn Col, string Value)
        {
            // Validate that the value is one of the column's combo box entries
            Value = Value.Trim();
            if (Col == colModeSwitchProcedure && string.IsNullOrEmpty(Value))
            {
                return "";
            }
            string result = "ERR";
            RepositoryItemComboBox rcmb = Col.ColumnEdit as RepositoryItemComboBox;
            if (rcmb != null)
            {
                foreach (object item in rcmb.Items)
                {
                    string str = item as string;
                    if (string.Compare(Value, str, true) == 0)
                    {
                        result = "";
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Copy needs a context row or a selection and stays enabled when read-only; Cut and Paste
        /// also need write access, and Paste additionally needs clipboard text that passes
        /// ValidatePaste for every selected cell.
        /// </summary>
        private void EnableMenuItems()
        {
            GridViewSolutionEditor gridView = gridView1;

            bool readOnly = _ControlModes == null || _ControlModes.ReadOnly;
            btnAddToEnd.Enabled = !readOnly;
            bool insertDeleteOK = _ContextRowHandle >= 0 && !readOnly;
            btnInsertBefore.Enabled = insertDeleteOK;
            btnDelete.Enabled = insertDeleteOK;

            int[] SelectedRows;
            GridColumn[] Columns;
            bool showCopyMenuItems = CopyPasteHelper.GetSelection(gridView, out SelectedRows, out Columns);
            bool cutCopyOk = insertDeleteOK || showCopyMenuItems;
            btnCopy.Enabled = cutCopyOk;
            cutCopyOk &= !readOnly;
            btnCut.Enabled = cutCopyOk;
            btnPaste.Enabled = cutCopyOk && Clipboard.ContainsText();
            if (btnPaste.Enabled)
            {
                string ErrMsg = CopyPasteHelper.ValidatePasteText(SelectedRows, Columns, Clipboard.GetText(), ValidatePaste);
                btnPaste.Enabled = string.IsNullOrEmpty(ErrMsg);
            }

            bool undoRedoOK = !readOnly && _UndoManager != null;
            // The manager is asked with this editor as context, for undo (true) and redo (false).
            btnUndo.Enabled = undoRedoOK && _UndoManager.CanUndoRedo(true, this);
            btnRedo.Enabled = undoRedoOK && _UndoManager.CanUndoRedo(false, this);
        }

        private void btnInsertBefore_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_ContextRowHandle < 0)
                return;

            ControlModesRow row = gridView1.GetRow(_ContextRowHandle) as ControlModesRow;
            if (row == null)
                return;

            // Inserting is refused with a message once the row count reaches MAX_MODE_PAIRS.
            if (_ControlModes.Rows.Count >= calneNixLimits.MAX_MODE_PAIRS)
            {
                XtraMessageBox.Show(String.Format(Resources.PID_MAX_MODES, calneNixLimits.MAX_MODE_PAIRS));
                return;
            }

            int index = _ControlModes.Rows.IndexOf(row);
            // The new row is built from a string of two tab characters and placed at the clicked
            // row's index; the undo entry records the row it was inserted before.
            ControlModesRow newRow = new ControlModesRow(_ControlModes, "\t\t");
            _ControlModes.Rows.Insert(index, newRow);
            _UndoManager.Add(new UndoListAdd(_ControlModes.Rows, newRow, row));
            _ControlModes.Collection.IsDirty = true;
        }

        /// <summary>
        /// Same MAX_MODE_PAIRS limit as Insert Before; null in the undo entry marks an append
        /// instead of an insert before a row.
        /// </summary>
        private void btnAddToEnd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Check limit
            if(_ControlModes.Rows.Count >= calneNixLimits.MAX_MODE_PAIRS)
            {
                XtraMessageBox.Show(String.Format(Resources.PID_MAX_MODES, calneNixLimits.MAX_MODE_PAIRS));
                return;
            }

            ControlModesRow newRow = _ControlModes.Rows.AddNew();
            _UndoManager.Add(new UndoListAdd(_ControlModes.Rows, newRow, null));
            _ControlModes.Collection.IsDirty = true;
        }

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ControlModesRow row = gridView1.GetRow(_ContextRowHandle) as ControlModesRow;
            if (row == null)
                return;

            // The undo entry is built while the row is still in the list, before Remove.
            UndoListRemove undoItem = new UndoListRemove(_ControlModes.Rows, row);
            _ControlModes.Rows.Remove(row);
            _UndoManager.Add(undoItem);
            _ControlModes.Collection.IsDirty = true;
        }

        /// <summary>
        /// Does nothing when the helper yields no text; a cut clears the cells through the helper
        /// and records all cleared cells as one undo entry.
        /// </summary>
        private void CutCopy(bool Cut)
        {
            string copyText = CopyPasteHelper.GetCopyText(gridView1);
            if (string.IsNullOrEmpty(copyText))
                return;
            Clipboard.SetText(copyText);

            if (Cut)
            {
                UndoPropertyChangeMany undoItem = new UndoPropertyChangeMany();
                CopyPasteHelper.Cut(gridView1, undoItem);
                _UndoManager.Add(undoItem);
                _ControlModes.IsDirty = true;
            }
        }

        private void btnCut_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CutCopy(true);
        }

        private void btnCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CutCopy(false);
        }

        private void btnPaste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!Clipboard.ContainsText())
                return;
            UndoPropertyChangeMany undoItem = new UndoPropertyChangeMany();
            bool bDirty = CopyPasteHelper.PasteText(gridView1, Clipboard.GetText(), undoItem);
            // The undo entry is added only when the helper reports that some cell changed.
            if (bDirty)
            {
                _ControlModes.IsDirty = true;
                _UndoManager.Add(undoItem);
            }
        }

        private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // The focused row becomes the context row for Insert Before and Delete.
            _ContextRowHandle = e.FocusedRowHandle;
            EnableMenuItems();
        }

        private void btnUndo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The manager's UndoCalled event then refreshes the menu and refocuses the changed
            // cell.
            _UndoManager?.UndoRedo(true, this);
        }

        private void btnRedo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _UndoManager?.UndoRedo(false, this);
        }
    }
}
