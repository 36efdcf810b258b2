/*
 * Edits a SetValueTables object in a DevExpress grid. The grid's rows come from the table, cell
 * edits are checked as delays, channel names or set values, and every change is stored as an undo
 * entry in the table's UndoManager. The Item setter binds the rows, refreshes their names, writes
 * the total delay into the Delay caption and subscribes to UndoCalled; most handlers use
 * _SetValueTables and _UndoManager, so Item must be set before the user edits. ShowingEditor saves
 * the cell's old value in _OldValue, and CellValueChanged turns it into an undo entry. Menu
 * commands record their own undo items, and _ContextRowHandle decides which rows they act on and
 * which items are enabled. Whether the extra column shows Alias or CustomerName is kept in
 * settings.ini.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Console.Shared;
using SolutionData;
using SolutionEditors.Properties;
using Resources = SolutionEditors.Properties.Resources;
using PropertyManager = Console.Shared.PropertyManager;

namespace SolutionEditors
{
    public partial class SetValueTablesEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
    {
        /// <summary>
        /// The table being edited, assigned through Item; its Rows collection is the grid's data
        /// source.
        /// </summary>
        private SetValueTables
            _SetValueTables;
        /// <summary>
        /// Taken from the edited table. This editor subscribes to its UndoCalled event and
        /// unsubscribes when another table is assigned or the handle is destroyed.
        /// </summary>
        private UndoManager
            _UndoManager;
        /// <summary>
        /// Cell value saved when an editor opens; a non-null value tells CellValueChanged to record
        /// an undo entry.
        /// </summary>
        private object
            _OldValue;
        /// <summary>
        /// Row that menu commands act on. It starts at int.MinValue so Insert Before and Delete
        /// stay disabled until a row is hit or focused, because EnableMenuItems treats any negative
        /// handle as no row.
        /// </summary>
        private int
            _ContextRowHandle = int.MinValue;
        /// <summary>
        /// Cached column preference; null until ShowAlias first reads it from settings.ini.
        /// </summary>
        private Boolean? _ShowAlias = null;

        #region Init
        
        public SetValueTablesEditor()
        {
            // Must run first, since every line below uses controls the designer creates.
            InitializeComponent();

            // Stops the table's undo manager from calling back into this control once its window
            // is gone.
            HandleDestroyed += SetValueTablesEditor_HandleDestroyed;

            barManager1.SetPopupContextMenu(gridRows, popupMenu1);
            popupMenu1.BeforePopup += PopupMenu1_BeforePopup;
            popupMenu1.CloseUp += PopupMenu1_CloseUp;
            gridView1.HiddenEditor += GridView1_HiddenEditor;

            channelNameButton.ButtonClick += ChannelNameButton_ButtonClick;
            // Replaces the Delay editor with a numeric mask of two decimals ("F2"). Columns[0] is
            // colDelay because the designer adds that column first.
            RepositoryItemTextEdit repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            repositoryItemTextEdit1.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            repositoryItemTextEdit1.Mask.EditMask = "F2";
            repositoryItemTextEdit1.Validating += DelayTime_Validating;
            gridView1.Columns[0].ColumnEdit = repositoryItemTextEdit1;

            gridView1.OptionsFind.HighlightFindResults = true;

            // Checked means customer names are shown, so the box is the inverse of ShowAlias; this
            // read loads the setting from settings.ini.
            menuShowCustomerName.Checked = !ShowAlias;
        }

        /// <summary>
        /// Replaces bad input instead of cancelling: "abc" fails to parse and "-1.5" parses below
        /// zero, and both become "0.00". A failed parse leaves delayTime at 0, so the second test
        /// cannot fire for it.
        /// </summary>
        void DelayTime_Validating(object sender, CancelEventArgs e)
        {
            var txtEdit = sender as TextEdit;
            double delayTime = 0;
            if (!Double.TryParse(txtEdit.Text, out delayTime))
            {
                txtEdit.Text = "0.00";
            }
            if (delayTime < 0)
            {
                txtEdit.Text = "0.00";
            }
        }

        private void GridView1_HiddenEditor(object sender, EventArgs e) {

            // Posted with BeginInvoke so the menu state is computed after the grid has finished
            // closing the editor, not while it is still closing.
            BeginInvoke(new Action (EnableMenuItems));
        }

        /// <summary>
        /// Shared by the Channel Name and Set Value columns, so picking in either column writes a
        /// channel name. The picker gets the current text and a 256-character buffer, and a return
        /// value of 1 means a channel was chosen. That channel still has to pass
        /// IsValidSetValueTableChannel, otherwise a message box is shown and the cell keeps its
        /// value.
        /// </summary>
        void ChannelNameButton_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var btnEdit = sender as ButtonEdit;
            var strChan = btnEdit.EditValue as string;
            var sb = new StringBuilder(256);
            if (Displays.SelectChannelNameEx(strChan, sb, 256, 0, INI.IsSolutionBcTS(), "") == 1)
            {
                strChan = sb.ToString();
                if (IsValidSetValueTableChannel(strChan))
                {
                    btnEdit.EditValue = strChan;
                }
                else {
                    Solution.MsgBox(Resources.SET_VALUE_INVALID_CHANNEL);
                }
            }
        }

        private void PopupMenu1_BeforePopup(object sender, CancelEventArgs e)
        {
            GridViewSolutionEditor gridView = gridView1;
            gridView.Focus();
            // The menu acts on the row under the mouse, not the focused row. Opening it over an
            // empty area gives a negative handle, so Insert Before and Delete are disabled.
            GridHitInfo gridHitInfo = gridView.CalcHitInfo(this.gridRows.PointToClient(Cursor.Position));
            this._ContextRowHandle = gridHitInfo.RowHandle;
            this.EnableMenuItems();
        }

        private void PopupMenu1_CloseUp(object sender, EventArgs e)
        {
            // After the menu closes, commands and their enabled state go back to following the
            // focused row.
            this._ContextRowHandle = gridView1.FocusedRowHandle;
            this.EnableMenuItems();
        }


        #endregion

        #region ISolutionEditor Members

        public Object Item
        {
            get
            {
                return _SetValueTables;
            }
            set
            {
                this._SetValueTables = value as SetValueTables;
                // Binding comes first; the caption total and the per-row name refresh below both
                // read the bound rows.
                this.gridRows.DataSource = this._SetValueTables.Rows;

                UpdateTotalDelayTime();

                // Begin/EndDataUpdate make the grid redraw once after all rows have refreshed
                // their names, not once per row.
                gridView1.BeginDataUpdate();
                foreach (var row in _SetValueTables.Rows)
                {
                    row.UpdateNames();
                }
                gridView1.EndDataUpdate();

                // Unsubscribe from the previous table's manager first, so its undo calls no longer
                // move focus in this grid.
                if (this._UndoManager != null)
                {
                    this._UndoManager.UndoCalled -= 
                        new UndoCalledEventHandler(UndoManager_UndoCalled);
                }
                this._UndoManager = _SetValueTables.UndoManager;
                if (this._UndoManager != null)
                {
                    this._UndoManager.UndoCalled += 
                        new UndoCalledEventHandler(UndoManager_UndoCalled);
                }
            }
        }

        public FindItem FindItem
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                // Expects text such as "Row: 3, Column: Delay". The part between "Row:" and the
                // next comma (" 3") parses as row 3, and the trimmed text after "Column:" gives
                // "Delay". The cell in colDelay at row handle 2 is then selected. A missing
                // "Row:", a row of 0 or an unparsable row leaves row at or below 0, and nothing is
                // selected.
                String desc = value.Description;
                int row = -1;
                String col = "";
                int ind = desc.IndexOf("Row:");
                int ind2 = desc.IndexOf(",", ind + 1);
                if (ind != -1 && ind2 > ind + 4)
                {
                    int.TryParse(desc.Substring(ind + 4, ind2 - ind - 4), out row);
                }
                ind = desc.IndexOf("Column:");
                if (ind != -1)
                {
                    col = desc.Substring(ind + 7).Trim();
                }

                if (row > 0 && col != "")
                {
                    gridView1.ClearSelection();
                    this.gridView1.SelectCell(row - 1, this.gridView1.Columns[col]);
                }
            }
        }

        #endregion

        private void SetValueTablesEditor_HandleDestroyed(object sender, EventArgs e)
        {
            if (this._UndoManager != null)
            {
                this._UndoManager.UndoCalled -=
                    new UndoCalledEventHandler(UndoManager_UndoCalled);
            }
        }

        private void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            // Menus are refreshed for every undo or redo. Only a single property change on a row
            // of this grid also moves focus to the changed cell. List adds, removes and grouped
            // changes stop after the refresh.
            this.EnableMenuItems();
            UndoPropertyChange undoPropertyChange = Item as UndoPropertyChange;
            if (undoPropertyChange == null) {
                return;
            }
            SetValueTablesRow setValueTablesRow = undoPropertyChange.Object as SetValueTablesRow;
            if (setValueTablesRow == null) {
                return;
            }
            GridColumn gridColumn = this.gridView1.Columns.ColumnByFieldName(undoPropertyChange.PropertyName);
            if (gridColumn == null) {
                return;
            }
            int num = this.gridView1.FindRow(setValueTablesRow);
            if (num < 0) {
                return;
            }
            this.gridView1.Focus();
            this.gridView1.FocusedColumn = gridColumn;
            this.gridView1.FocusedRowHandle = num;
        }

        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // _OldValue is null when no editor was opened through ShowingEditor, and a paste or a cut
            // clears it first. Those paths record their own undo entry, so none is added here.
            if (_OldValue != null) {
                var gridView = sender as GridViewSolutionEditor;
                var setValueTablesRow = gridView.GetRow(e.RowHandle) as SetValueTablesRow;
                String strPropName = e.Column.FieldName;

                // The entry holds the row, the property and the old and new values, so undo can
                // write the old value back.
                this._UndoManager.Add(new UndoPropertyChange(setValueTablesRow, strPropName,
                    _OldValue, e.Value, null, null));
                _SetValueTables.Collection.IsDirty = true;
                EnableMenuItems();

                // Only Delay and ChannelName changes refresh the total in the caption; a Set Value
                // edit leaves it as it is.
                if (strPropName == "Delay" || strPropName == "ChannelName")
                {
                    UpdateTotalDelayTime();
                }
            }
            // Runs for every change, including pastes and cuts that skip the undo branch above.
            this._SetValueTables.IsDirty = true;
        }

        private void UpdateTotalDelayTime()
        {
            // Strips any earlier "(…)" suffix before adding the new one, so the total never piles
            // up: "Delay (1.50)" becomes "Delay", then "Delay (2.25)" when the total is 2.25.
            String strCaption = gridView1.Columns[0].Caption;
            int nParen = strCaption.IndexOf("(");
            if (nParen != -1) {
                strCaption = strCaption.Substring(0, nParen).Trim();
            }
            strCaption = strCaption + " (" + String.Format("{0:0.00}", _SetValueTables.GetTotalDelayTime()) + ")";
            gridView1.Columns[0].Caption = strCaption;
        }

        private void gridView1_ShowEditor(object sender, CancelEventArgs e)
        {
            var gridView = sender as GridViewSolutionEditor;
            var setValueTablesRow = gridView.GetRow(gridView.FocusedRowHandle) as SetValueTablesRow;
            GridColumn focusedColumn = gridView.FocusedColumn;

            if (setValueTablesRow != null && focusedColumn != null) {
                // Reads the current value by reflection, so every editable column's FieldName must
                // name a public property of SetValueTablesRow. If that property is null, _OldValue
                // stays null and the later edit is not recorded.
                _OldValue = setValueTablesRow.GetType().GetProperty(focusedColumn.FieldName).GetValue(setValueTablesRow, null);
            }
            else {
                _OldValue = null;
            }
        }

        #region PopupMenu

        private void EnableMenuItems()
        {
            var gridView = this.gridView1;
            // Insert Before and Delete need a real row; Copy and Cut also accept a cell selection;
            // Paste additionally needs text on the clipboard.
            Boolean bValidRow = _ContextRowHandle >= 0;

            this.btnInsertBefore.Enabled = bValidRow;
            this.btnDelete.Enabled = bValidRow;
            int[] anCols;
            GridColumn[] acolsCol;
            Boolean bCanCopy = bValidRow || CopyPasteHelper.GetSelection(gridView, out anCols, out acolsCol);
            this.btnCopy.Enabled = bCanCopy;
            this.btnCut.Enabled = bCanCopy;
            this.btnPaste.Enabled = bCanCopy && Clipboard.ContainsText();
            Boolean bUndoOK = this._UndoManager != null;
            // Undo and redo availability is asked for with this editor as the context passed to
            // the manager.
            this.btnUndo.Enabled = bUndoOK && this._UndoManager.CanUndoRedo(true, this);
            this.btnRedo.Enabled = bUndoOK && this._UndoManager.CanUndoRedo(false, this);
        }

        private void btnInsertBefore_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_ContextRowHandle < 0) {
                return;
            }
            var setValueTablesRow = this.gridView1.GetRow(_ContextRowHandle) as SetValueTablesRow;
            if (setValueTablesRow == null) {
                return;
            }
            // The new row takes the index of the row it goes before; that row and the ones after
            // it shift down by one. For example, a context row at index 2 gives a new row at 2 and
            // moves the old row to 3.
            int index = this._SetValueTables.Rows.IndexOf(setValueTablesRow);
            var setValueTablesRow2 = new SetValueTablesRow(this._SetValueTables, "");
            setValueTablesRow2.Delay = "0.00";
            setValueTablesRow2.SetValue = "0.0";

            this._SetValueTables.Rows.Insert(index, setValueTablesRow2);
            // The undo item is given the row the new one was placed before, so undo and redo know
            // its position.
            this._UndoManager.Add(new UndoListAdd(this._SetValueTables.Rows, setValueTablesRow2, setValueTablesRow));
            this._SetValueTables.Collection.IsDirty = true;
        }

        private void btnAddToEnd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // AddNew appends the row. The undo item gets null instead of a following row, unlike
            // Insert Before.
            var setValueTablesRow = this._SetValueTables.Rows.AddNew();
            setValueTablesRow.Delay = "0.00";
            setValueTablesRow.SetValue = "0.0";

            this._UndoManager.Add(new UndoListAdd(this._SetValueTables.Rows, setValueTablesRow, null));
            this._SetValueTables.Collection.IsDirty = true;
        }

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var setValueTablesRow = gridView1.GetRow(_ContextRowHandle) as SetValueTablesRow;
            if (setValueTablesRow == null) {
                return;
            }
            // Built while the row is still in the list, before Remove runs.
            UndoListRemove item = new UndoListRemove(this._SetValueTables.Rows, setValueTablesRow);
            this._SetValueTables.Rows.Remove(setValueTablesRow);
            this._UndoManager.Add(item);
            this._SetValueTables.Collection.IsDirty = true;
            // The removed row's delay no longer counts, so the caption total is recomputed.
            UpdateTotalDelayTime();
        }

        private void CutCopy(Boolean Cut)
        {
            String str = CopyPasteHelper.GetCopyText(this.gridView1);
            // Null means nothing is selected to copy, so the clipboard is left as it is.
            if (str == null) {
                return;
            }
            Clipboard.SetText(str);
            if (Cut) {
                // Cleared cells are gathered into one grouped undo item, so a single undo restores
                // the whole cut.
                UndoPropertyChangeMany undoPropertyChangeMany = new UndoPropertyChangeMany(null);
                _OldValue = null;
                CopyPasteHelper.Cut(this.gridView1, undoPropertyChangeMany);
                this._UndoManager.Add(undoPropertyChangeMany);
                this._SetValueTables.IsDirty = true;
                UpdateTotalDelayTime();
                EnableMenuItems();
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
            if (!Clipboard.ContainsText()) {
                return;
            }
            UndoPropertyChangeMany undoPropertyChangeMany = new UndoPropertyChangeMany(null);
            _OldValue = null;
            // The undo item and dirty flag are only recorded when PasteText reports that it pasted
            // something.
            if (CopyPasteHelper.PasteText(this.gridView1, Clipboard.GetText(), undoPropertyChangeMany))
            {
                this._SetValueTables.IsDirty = true;
                this._UndoManager.Add(undoPropertyChangeMany);
                UpdateTotalDelayTime();
                EnableMenuItems();
            }
        }

        private Boolean IsValidSetValueTableChannel(String strChan)
        {
            // Accepts a channel only if it exists and is an Analog Output or Digital Output, or a
            // Virtual Output whose "User Defined1" attribute has the EOSPARAM or EOSOPERAND bit
            // set. If the type cannot be read, strType stays empty and the channel is rejected.
            if (!PropertyManager.ChannelExists(strChan))
            {
                return false;
            }
            short nType = 0;
            String strType = "";
            if (RDB.RDBGetHandleRead(strChan, "Channel Type", ref nType) == RDBReturnCodes.RDB_SUCCESS)
            {
                strType = RDB.GetChanType(nType);
            }

            //Allow only analog and digital outputs
            if (strType == "Analog Output" || strType == "Digital Output")
            {
                return true;
            }
            else if (strType == "Virtual Output")
            {
                //unless it's a parameter or operand
                float nAttr = 0;
                if (RDB.RDBGetHandleRead(strChan, "User Defined1", ref nAttr) == RDBReturnCodes.RDB_SUCCESS)
                {
                    // The attribute is read as a float and converted to an integer before its bits
                    // are tested.
                    int nAttribute = Convert.ToInt32(nAttr);
                    Boolean isParam = ((nAttribute & CHAN_ATTRIBUTE.EOSPARAM) == CHAN_ATTRIBUTE.EOSPARAM);
                    Boolean isOp = ((nAttribute & CHAN_ATTRIBUTE.EOSOPERAND) == CHAN_ATTRIBUTE.EOSOPERAND);
                    if (isParam || isOp)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void gridView1_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            var gridView = sender as GridViewSolutionEditor;

            // Columns are matched by control Name, not by FieldName. A value that is not a string
            // becomes null through the as-casts and fails every test.
            if (gridView.FocusedColumn.Name == "colDelay")
            {
                // This check rejects only text that is not a number; negative delays are handled
                // by DelayTime_Validating.
                double dDelayTime = 0;
                if (!Double.TryParse(e.Value as string, out dDelayTime))
                {
                    e.Valid = false;
                    e.ErrorText = Resources.SET_VALUE_DELAY_NOT_NUMERIC;
                    return;
                }
            }
            else if (gridView.FocusedColumn.Name == "colChannelName")
            {
                String strChan = e.Value as string;

                if (!IsValidSetValueTableChannel(strChan))
                {
                    e.Valid = false;
                    e.ErrorText = Resources.SET_VALUE_INVALID_CHANNEL;
                    return;
                }
            }
            else if (gridView.FocusedColumn.Name == "colSetValue")
            {
                // Set Value accepts a number such as "12.5", or a name that passes the channel
                // rules.
                String strChanOrVal = e.Value as string;
                double dVal = 0;
                if (!Double.TryParse(strChanOrVal, out dVal))
                {
                    //Not a numeric value so check if it is a valid channel
                    if (!IsValidSetValueTableChannel(strChanOrVal))
                    {
                        e.Valid = false;
                        e.ErrorText = Resources.SET_VALUE_INVALID_VALUE;
                        return;
                    }
                }
            }
        }

        private void gridView1_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Once focus moves, the newly focused row becomes the row the menu commands act on.
            _ContextRowHandle = e.FocusedRowHandle;
            EnableMenuItems();
        }

        #endregion

        private void btnUndo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // This editor is passed as the context for the undo. The caption total is recomputed
            // because the undone change may have altered delays or rows.
            _UndoManager?.UndoRedo(true, this);
            UpdateTotalDelayTime();
        }

        private void btnRedo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _UndoManager?.UndoRedo(false, this);
            UpdateTotalDelayTime();
        }

        private void menuShowCustomerName_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            // Checking the box shows customer names, so ShowAlias is set to the inverse. The
            // setter saves the choice and refreshes the column.
            ShowAlias = !menuShowCustomerName.Checked;
            UpdateNames();
        }

        private void UpdateNames() {
            gridView1.BeginDataUpdate();
            // Rebinds the one extra column between the Alias and CustomerName properties instead
            // of switching between two columns.
            colAlternateName.FieldName =  ShowAlias ? "Alias" : "CustomerName";
            colAlternateName.Caption = ShowAlias ? "Alias" : "Customer Name";
            gridView1.EndDataUpdate();
        }

        private bool ShowAlias {
            // Read from settings.ini once on first use, then served from _ShowAlias. Setting it
            // updates the cache, writes the file and rebinds the column.
            get {
                Boolean bShowAlias = true;
                if (_ShowAlias == null) {
                    ReadWriteShowAlias(true, ref bShowAlias);
                    _ShowAlias = bShowAlias;
                }
                else {
                    bShowAlias = _ShowAlias.Value;
                }
                return (Boolean)_ShowAlias;
            }
            set {
                _ShowAlias = value;
                ReadWriteShowAlias(false, ref value);
                UpdateNames();
            }
        }

        private void ReadWriteShowAlias(Boolean bRead, ref Boolean value) {
            var strFile = System.IO.Path.Combine(Solution.Dir, "settings.ini");
            var strSec = "TMSpreadSheet";
            var strKey = "SetValTableShowAlias";
            if (bRead) {
                // A missing key reads as the default 1, which shows aliases; any stored value
                // other than 1 shows customer names.
                int showAlias = INI.ReadLong(strKey, 1, strFile);
                value = (showAlias == 1) ? true : false;
            }
            else {
                // Stored as "1" or "0" under the SetValTableShowAlias key in the solution's
                // settings.ini.
                INI.Write(strSec, strKey, value ? "1" : "0", strFile);
            }

        }
    }
}
