/*
 * Lets the user edit a solution's parameters collection as rows of a DevExpress grid, with
 * undo/redo, cut/copy/paste, add, delete and rename. The Item setter binds a collection's rows to
 * the grid and takes over its undo manager. Grid events feed a shared set of fields: the edited
 * cell's old value, the row the context menu targets, and a flag for a deletion in progress. Each
 * edit, paste, cut, add and delete pushes one undo item and marks the collection dirty.
 * EnableMenuItems recomputes every menu button from the development lock, the target row, the
 * selection and the undo state, and most handlers call it afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Console.Shared;
using SolutionData;
using PropertyManager = Console.Shared.PropertyManager;

namespace SolutionEditors
{
    /// <summary>
    /// Primarily used to edit the single parameters file for the solution but can
    /// edit any parameters file that is assigned through Item.
    /// </summary>
    public class ParametersEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
    {
        /// <summary>
        /// Shared with the bound collection; the editor subscribes to its UndoCalled event and
        /// releases that subscription on rebind and when the handle is destroyed.
        /// </summary>
        private Console.Shared.UndoManager _UndoManager;
        /// <summary>
        /// The collection being edited; the add, delete, edit and paste paths all assume it is set.
        /// </summary>
        private ParametersCollection _Parameters;

        /// <summary>
        /// Shows the parameters of the solution; any other ParametersCollection
        /// can be assigned through Item.
        /// </summary>
        public ParametersEditor()
        {
            // Must run first, because every column, combo and menu item used below is created
            // there.
            InitializeComponent();

            // Columns that cannot be edited on rows that are not user channels; IsCellReadOnly
            // checks membership here, so adding a column to this set locks it for those rows.
            _ReadOnlyColumns = new HashSet<GridColumn>();
            _ReadOnlyColumns.Add(colChannelName);
            _ReadOnlyColumns.Add(colDescription);
            _ReadOnlyColumns.Add(colUnits);
            _ReadOnlyColumns.Add(colAssignable);
            _ReadOnlyColumns.Add(colSetPoint);
            _ReadOnlyColumns.Add(colLimits);
            _ReadOnlyColumns.Add(colLowLimit);
            _ReadOnlyColumns.Add(colHighLimit);
            _ReadOnlyColumns.Add(colLLIgnoreTime);
            _ReadOnlyColumns.Add(colHLIgnoreTime);



            // Releases the undo subscription so the shared undo manager does not keep calling back
            // into a control whose window is gone.
            this.HandleDestroyed += new EventHandler(ParametersEditor_HandleDestroyed);

            // The popup menu opens on right-click over the grid; BeforePopup and CloseUp move the
            // context row to and from the row under the cursor.
            barManager1.SetPopupContextMenu(gridRows, popupMenu1);
            popupMenu1.BeforePopup += new System.ComponentModel.CancelEventHandler(this.PopupMenu1_BeforePopup);
            popupMenu1.CloseUp += new EventHandler(this.PopupMenu1_CloseUp);

            // The channel-name button editor opens the channel picker; HiddenEditor ends the
            // old-value tracking that ShowingEditor starts.
            channelNameButton.ButtonClick += new ButtonPressedEventHandler(ChannelNameButton_ButtonClick);
            gridView1.HiddenEditor += new EventHandler(GridView1_HiddenEditor);
            gridView1.OptionsCustomization.AllowColumnMoving = true;
            // The saved column layout replaces the designer's order, and every later column move
            // is written back under the same settings key.
            gridView1.ColumnOrder = SolutionData.Settings.Read("Parameters_Columns", "");
            gridView1.ColumnPositionChanged += new EventHandler(GridView1_ColumnPositionChanged);
            
            // Binds the solution's own parameters by default; a host can rebind later through
            // Item.
            this.Item = SolutionData.Solution.Parameters;

            // One menu entry per DB file returned, and its caption later serves as the file name
            // passed to AddNewParameter.
            bool bAdd = false;
            string[] strArray = BcTS.GetBRIRIBEXParameterDBFiles(true);
            for (int j = 0; j < strArray.Length; j++)
            {
                BarButtonItem ii = new BarButtonItem();

                ii.Caption = strArray[j];
                ii.ItemClick += new ItemClickEventHandler(menuAddToDBFile_ItemClick);

                menuAddOtherParams.AddItem(ii);
                bAdd = true;
            }


            // With no DB files, the Add Other Parameter submenu is hidden instead of being shown
            // empty.
            if (!bAdd)
            {
                menuAddOtherParams.Visibility = BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Persists the column order the moment the user drags a column, so the next editor
        /// instance restores it in the constructor.
        /// </summary>
        void GridView1_ColumnPositionChanged(object sender, EventArgs e)
        {
            SolutionData.Settings.Save("Parameters_Columns", gridView1.ColumnOrder);
        }

        void GridView1_HiddenEditor(object sender, EventArgs e)
        {
            // Clearing the old value here ends the edit; a value change raised after this, for
            // example by a paste, is not recorded by gridView1_CellValueChanged as an editor edit.
            _OldValue = null;
            // BeginInvoke queues the refresh so it runs after the grid finishes closing the editor
            // and the cell value has settled.
            BeginInvoke(new Action(EnableMenuItems));
        }

        #region Load

        /// <summary>
        /// Native call used by AddNewParameter; the returned count is added to the row count when
        /// checking the array channel limit.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("torsanor.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetNumOfArrayChansInActiveDBFiles(string strExClude, out int numVSA);

        /// <summary>
        /// Fills both limit combos with the sorted names of array channels, so a low or high limit
        /// can only be picked from those channels.
        /// </summary>
        private void ConfigureLimitSelection()
        {
            var arrayChannels = new List<string>();
            foreach (string name in RDB.ChannelNames)
            {
                short handle = 0;
                // A channel is listed only when the handle lookup returns 0 and its type reads
                // "Virtual Output Array"; channels that fail the lookup are skipped silently.
                if (RDB.RDBGetHandleRead(name, "Channel Type", ref handle) == 0)
                {

                    if (RDB.GetChanType(handle) == "Virtual Output Array")
                        arrayChannels.Add(name);
                }
            }
            // Sorting before AddRange gives both combos the same alphabetical list.
            arrayChannels.Sort();
            _ArrayChannels = arrayChannels.ToArray();
            cmbLowLimit.Items.AddRange(_ArrayChannels);
            cmbHighLimit.Items.AddRange(_ArrayChannels);
        }

        /// <summary>
        /// Fills the Decimal combo with one format string per decimal setting from 0 through 17,
        /// which makes 18 entries, all built by ParametersRow.GetDecimalPointFmtString.
        /// </summary>
        private void ConfigureDecimalSelection()
        {
            var pars = new List<string>();
            for (int i = 0; i <= 17; i++)
            {
                string test = ParametersRow.GetDecimalPointFmtString(i);
                pars.Add(test);
            }
            cmbDecimal.Items.AddRange(pars.ToArray());
        }

        #endregion

        #region Item and FindItem's and InitControls

        /// <summary>
        /// The getter returns the bound collection; the setter rebinds the grid and moves the undo
        /// subscription to the new collection's undo manager.
        /// </summary>
        public object Item
        {
            get { return _Parameters; }
            set
            {
                // A value that is not a ParametersCollection, including null, is ignored and the
                // current binding stays.
                var p = value as ParametersCollection;
                if (p == null)
                    return;
                _Parameters = p;

                gridRows.DataSource = _Parameters.Rows;

                // Unsubscribes from the old manager before subscribing to the new one, so that
                // repeated assignments never leave a second handler attached.
                if (_UndoManager != null)
                    _UndoManager.UndoCalled -= UndoManager_UndoCalled;
                _UndoManager = _Parameters.UndoManager;
                if (_UndoManager != null)
                    _UndoManager.UndoCalled += UndoManager_UndoCalled;
            }
        }
        /// <summary>
        /// Moves focus and selection to the cell named by a ParametersFindItem; other find item
        /// types, rows missing from the grid and unknown field names are ignored.
        /// </summary>
        public FindItem FindItem
        {
            set
            {
                var findItem = value as ParametersFindItem;
                if (findItem == null)
                    return;
                // FindRow reports a missing row as int.MinValue, which is the only case rejected
                // here.
                int r = gridView1.FindRow(findItem.Row);
                if (r != int.MinValue)
                {
                    GridColumn gc = gridView1.Columns.ColumnByFieldName(findItem.Name);
                    if (gc != null)
                    {
                        gridView1.FocusedRowHandle = r;
                        gridView1.FocusedColumn = gc;
                        gridView1.SelectCell(r, gc);
                    }
                }
            }
        }

        #endregion



        /// <summary>
        /// Mirrors the unsubscribe in the Item setter, for when the control goes away while still
        /// bound.
        /// </summary>
        void ParametersEditor_HandleDestroyed(object sender, EventArgs e)
        {
            if (_UndoManager != null)
                _UndoManager.UndoCalled -= UndoManager_UndoCalled;
        }

        #region Undo Stuff

        /// <summary>
        /// Runs after each undo or redo on the shared manager; it refreshes the menu, then focuses
        /// the cell whose property change was reversed.
        /// </summary>
        void UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            EnableMenuItems();

            // Only single property changes on parameter rows can be located; other undo items just
            // refresh the menu.
            var undo = Item as UndoPropertyChange;
            if (undo == null)
                return;
            var paramRow = undo.Object as ParametersRow;
            if (paramRow == null)
                return;

            // The property name doubles as the grid field name, so a property with no matching
            // column leaves focus where it is.
            GridColumn gc = gridView1.Columns.ColumnByFieldName(undo.PropertyName);
            if (gc == null)
                return;
            int r = gridView1.FindRow(paramRow);
            if (r < 0)
                return;

            // Sets the column before the row so that the grid ends up on the exact cell that
            // changed.
            gridView1.Focus();
            gridView1.FocusedColumn = gc;
            gridView1.FocusedRowHandle = r;
        }

        #endregion

        #region Grid control events

        /// <summary>
        /// Records each edited cell as one undo item holding the value captured in ShowingEditor
        /// and the new value.
        /// </summary>
        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (_OldValue != null)        // don't keep track of if the old value is null. This can happen when the control is
            {                            // instantiated.  The user is not actually changing anything when the value is null.
                var row = (sender as GridViewSolutionEditor).GetRow(e.RowHandle) as ParametersRow;

                string propName = e.Column.FieldName;
                UndoManager undoManager = row.UndoManager;
                // A change to Logged is stored against the channel LOL's undo manager, not the
                // row's own, when that object exists.
                if (propName == "Logged")
                {
                    var chanLOL = _Parameters.GetChannelLOL(false);
                    undoManager = chanLOL?.UndoManager;
                }

                // Pushed onto the editor's shared undo manager, which is the one that btnUndo and
                // btnRedo drive.
                _UndoManager.Add(new UndoPropertyChange(row, propName, _OldValue, e.Value, undoManager, new  UndoItemNull(true, null, null, null)));

                _Parameters.IsDirty = true;
                EnableMenuItems();

                // When the handle is not -1, a change to Alias or Description refreshes the
                // channel selection dialog so it shows the new text.
                if (Solution.HandleChannelSelectDlg != -1)
                {
                    if ((e.Column.FieldName == "Alias") || (e.Column.FieldName == "Description"))
                        Solution.HandleChannelSelectDlg = Console.Shared.Displays.RefreshSelectChannelDlg();
                }
            }
            _Parameters.IsDirty = true;
        }

        //returns true only if cell is read-only
        private bool IsCellReadOnly(ParametersRow row, GridColumn column)
        {
            // Decides editability for the editor, the cell colouring and the cut and paste checks,
            // in this order: the lock, the name column, non-user rows, then the Limits flag.
            bool isReadOnly = false;

            // Without the development lock every cell, on every row and column, is read-only.
            if (!SolutionBuilderLock.AllowDevelopmentFeatures)
    {
                return true;
            }

            if ((row != null))
            {
                // The channel name column is never editable in place; renaming goes through the
                // Rename menu command.
                if (colChannelName == column)
                    isReadOnly = true;
                else if (row.UserChannel == false)
            {
                    // For rows that are not user channels, only the columns in _ReadOnlyColumns
                    // are locked; the others stay editable.
                    isReadOnly = _ReadOnlyColumns.Contains(column);
                }
                else if (row.Limits == false)
                {
                    // On user channels with Limits turned off, the two limit columns and their two
                    // ignore-time columns are locked; with Limits on, every column but the name is
                    // editable.
                    if (colLowLimit == column || colHighLimit == column || colLLIgnoreTime == column || colHLIgnoreTime == column)
                        isReadOnly = true;
                }
            }

            return isReadOnly;
        }

        /// <summary>
        /// Cancels the editor on read-only cells; otherwise it captures the cell's current value,
        /// which gridView1_CellValueChanged needs in order to record an undo item.
        /// </summary>
        private void gridView1_ShowEditor(object sender, CancelEventArgs e)
        {
            var view = sender as GridViewSolutionEditor;
            var row = view.GetRow(view.FocusedRowHandle) as ParametersRow;
            var column = view.FocusedColumn;

            bool isReadOnly = IsCellReadOnly(row, column);

            // Setting Cancel to true stops the in-place editor from opening.
            e.Cancel = isReadOnly;

            if (!isReadOnly)
            {
                //If we are not read only
                if ((row != null) && (column != null))
                {
                    // Reads the bound property by reflection, using the column's field name as the
                    // property name.
                    _OldValue = row.GetType().GetProperty(column.FieldName).GetValue(row, null);
                }
                else
                {
                    _OldValue = null;
                }
            }

        }

        #endregion

        #region Menu events

        /// <summary>
        /// Recomputes the enabled state of every menu button; it is called after focus, popup, key,
        /// edit, paste and undo events.
        /// </summary>
        private void EnableMenuItems()
        {
            //If the user does not have the development lock, do not allow any editing
            if (!SolutionBuilderLock.AllowDevelopmentFeatures)
            {
                btnAddToEnd.Enabled = false;
                btnDelete.Enabled = false;
                
                btnRename.Enabled = false;
                btnCut.Enabled = false;
                btnPaste.Enabled = false;
                btnUndo.Enabled = false;
                btnRedo.Enabled = false;
                btnCopy.Enabled = false;
                menuAddOtherParams.Enabled = false;
                btnAddToEnd.Enabled = false;
                btnAddToEnd.Enabled = false;
                
                return;
            }
            
            GridViewSolutionEditor v = gridView1;

            // Handles below zero mean no row, and that includes the initial int.MinValue.
            bool rowEnabled = _ContextRowHandle >= 0;
            bool deleteEnabled = false;
            if (rowEnabled)
            {
                var row = v.GetRow(_ContextRowHandle) as ParametersRow;
                if (row != null)
                    deleteEnabled = row.UserChannel;
            }
            // Only user channels can be deleted, and the Rename button reuses this flag.
            btnDelete.Enabled = deleteEnabled;

            int[] rowHandles;
            GridColumn[] cols;
            // Copy needs only a target row or a selection; cut and paste also need every selected
            // cell to be writable.
            bool isSelection =CopyPasteHelper.GetSelection(v, out rowHandles, out cols);
            btnCopy.Enabled = rowEnabled || isSelection;

            // Scans all selected cells and stops at the first read-only one; a single locked cell
            // disables both cut and paste.
            bool readOnly = false;
            if (rowHandles != null && cols != null)
            {
                for (int i = 0; i < rowHandles.Length; i++)
                {
                    int r = rowHandles[i];
                    var row = v.GetRow(r) as ParametersRow;
                    for (int j = 0; j < cols.Length; j++)
                    {
                        if (IsCellReadOnly(row, cols[j]))
                        {
                            readOnly = true;
                            break;
                        }
                    }
                    if (readOnly)
                        break;
                }
            }

            btnCut.Enabled = isSelection & !readOnly;
            // Paste is also disabled when the clipboard holds no text.
            btnPaste.Enabled = isSelection && Clipboard.ContainsText() && ! readOnly;
            btnRename.Enabled =  rowEnabled && deleteEnabled;

            // Undo and redo ask the manager with this editor as the owner, so what they allow
            // depends on that manager.
            bool isUndo = _UndoManager != null;
            btnUndo.Enabled = isUndo && _UndoManager.CanUndoRedo(true, this);
            btnRedo.Enabled = isUndo && _UndoManager.CanUndoRedo(false, this);
        }

        /// <summary>
        /// Shows the name prompt prefilled with CurrentName; NewName is replaced with the trimmed
        /// text only when the user presses OK.
        /// </summary>
        DialogResult PromptChannelName(string CurrentName, ref string NewName)
        {
            using (var dlg = new Console.PromptStringDlg(SolutionEditors.Properties.Resources.CHANNEL_NAME_TITLE, SolutionEditors.Properties.Resources.CHANNEL_NAME_PROMPT, CurrentName))
            {
            var dlgResult = dlg.ShowDialog(this);
                if (dlgResult == DialogResult.OK)
                    NewName = dlg.TextResult.Trim();
            return dlgResult;
        }
        }
        /// <summary>
        /// Adds a parameter under the file name "userdefined"; the Add Other Parameter entries pass
        /// their own file name instead.
        /// </summary>
        private void btnAddToEnd_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddNewParameter("userdefined");
            }

        /// <summary>
        /// Adds a parameter under strDBFile after three checks in order: the array channel limit,
        /// the name prompt, then a duplicate check across all channels.
        /// </summary>
        private void AddNewParameter(string strDBFile)
        {
            string name = "";

            int numVSA = 0;
            int numArray = GetNumOfArrayChansInActiveDBFiles("BriribexParamDbFiles", out numVSA);

            // The check counts existing rows plus array channels from the DB files; if the limit
            // were 100, then 95 rows plus 5 array channels reach it and the add is refused before
            // any prompt appears.
            if (_Parameters.Rows.Count + numArray >= Console.Shared.calneNixLimits.MAX_ARRAY_CHANNELS_BATTERY)
            {
                Solution.MsgBox(string.Format(Properties.Resources.PARAMEDITOR_EXCEED_MAX_ARRAYCHANS, calneNixLimits.MAX_ARRAY_CHANNELS_BATTERY));
                return;
            }


            if (this.PromptChannelName(SolutionData.ParametersCollection.CreateDefaultChannelName(), ref name) != DialogResult.OK)
                return;

            // A name already used by any channel is rejected with a message, and nothing is added.
            if (PropertyManager.ChannelExists(name))
            {
                Solution.MsgBox(string.Format(Properties.Resources.ERR_CIRPARAMETER_EXIST, name));
                return;
            }

            // The new row takes the entered name as both its channel name and its alias.
            var row = _Parameters.AddNew("", null, strDBFile) as ParametersRow;
            row.ChannelName = name;
            row.Alias = name;


            if (row != null)
                _UndoManager.Add(new UndoListAddRemoveAssoc<ParametersRow>(_Parameters.Rows, true, row, row?.UndoManager, new UndoItemNull(true, null, null, null), -1));
            _Parameters.IsDirty = true;
                        // Refreshes the channel selection dialog so that the new channel appears
                        // in it.
                        Solution.HandleChannelSelectDlg = Console.Shared.Displays.RefreshSelectChannelDlg();
                    }

        /// <summary>
        /// Deletes the context row when it can be deleted and nothing else in the solution refers
        /// to its name.
        /// </summary>
        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
                {
            var row = gridView1.GetRow(_ContextRowHandle) as ParametersRow;
            if (row == null)
                return;
            // Rows with CanDelete false stop here with a message naming the row.
            if (!row.CanDelete)
            {
                Solution.MsgBox(string.Format(Properties.Resources.USER_DEFINED1_CANT_DELETE, row.Name));
                    return;
                }

            // ReferencesExist shows its own message, so the handler simply returns.
            if (ReferencesExist(row))
                return;

            // Raised for the length of the removal so that name validation fired during it does
            // not pop up a message box.
            _DeletingRow = true;
            var undo = new UndoListAddRemoveAssoc<ParametersRow>(_Parameters.Rows, false, row, row?.UndoManager, new UndoItemNull(true, null, null, null), -1);
            // The undo item is pushed before Remove so that undo can put the row back.
            _UndoManager.Add(undo);
            _Parameters.Remove(row as SolutionData.ParametersRow);

            _Parameters.IsDirty = true;
            _DeletingRow = false;

            Solution.HandleChannelSelectDlg = Console.Shared.Displays.RefreshSelectChannelDlg();

        }

        /// <summary>
        /// Searches the whole solution for the channel name as a whole word and returns true, after
        /// showing an error, when a hit other than the permitted ones exists.
        /// </summary>
        bool ReferencesExist(ParametersRow row)
        {
            //check for references
            FindParams fp = new FindParams() { FindType = PropertyManager.FindTypeEnum.Whole };
            fp.SearchText.Clear();
            fp.AddSearchText(row.ChannelName);
            fp.Owner = this;
            fp.ReplaceText = null;

            var findItems = new List<FindItem>();
            Cursor.Current = Cursors.WaitCursor;
            Solution.Find(fp, findItems);
            Cursor.Current = Cursors.Default;
            //if the channel is used only in the Circuit Parameter Picklist, allow the deletion;
            //otherwise, give a warning and abort deletion.  
            //Reason: deleting a channel whose name occurrs somewhere as a part of another channel name invalidates the other channel.
            bool bFoundReference = false;
            // No hits at all means no reference; a single hit counts only when it is not a
            // parameters row.
            if (findItems.Count == 1)
            {
                if (!(findItems[0].Item is SolutionData.ParametersRow))
                {
                    bFoundReference = true;
                }
            }
            else if (findItems.Count > 1)
            {
                // With several hits, parameters rows and the CircParameters_h.pkl picklist are
                // skipped; the first other hit counts as a reference. For example, hits on the row
                // itself and that picklist allow deletion, but one more hit in any other file
                // blocks it.
                foreach (var item in findItems)
                {
                    if (item.Item is SolutionData.ParametersRow)
                        continue;

                    if (item is DelimitedFieldRowFindItem)
                    {
                        var picklist = (item as DelimitedFieldRowFindItem).Item as SolutionData.Picklist;
                        if (picklist != null && picklist.RelativeFilePath.Equals(@"Picklist\CircParameters_h.pkl", StringComparison.OrdinalIgnoreCase))
                            continue;
                    }
                    bFoundReference = true;
                    break;
                }
            }
            if (bFoundReference)
            {
                Solution.MsgBox(SolutionEditors.Properties.Resources.REFERENCES_EXIST, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Renaming is delegated to the first open form through its "RenameChan" command; when that
        /// form does not implement ICmdHandler, nothing happens.
        /// </summary>
        private void btnRename_ItemClick(object sender, ItemClickEventArgs e)
        {
            var row = gridView1.GetRow(_ContextRowHandle) as ParametersRow;
            if (row == null)
                return;
            var item = Application.OpenForms[0] as ICmdHandler;
            item?.HandleCmd("RenameChan", row.Name);

            Solution.HandleChannelSelectDlg = Console.Shared.Displays.RefreshSelectChannelDlg();
        }

        /// <summary>
        /// Copies the selection as text, and for a cut also clears the cells through one undo item.
        /// </summary>
        private void CutCopy(bool Cut)
        {
            // Refreshes the buttons first, because the cut check below reads btnCut.Enabled and
            // that must reflect the current selection.
            EnableMenuItems();
            if (Cut && !btnCut.Enabled)
                return;

            var copyText = CopyPasteHelper.GetCopyText(gridView1);
            if (copyText == null)
                return;
            // Empty text leaves the clipboard as it was, yet a cut still clears the cells; a null
            // result stops both.
            if (copyText.Length > 0)
                Clipboard.SetText(copyText);

            // A cut records all cleared cells in one UndoPropertyChangeMany, so a single undo
            // restores them together.
            if (Cut)
            {
                var undoItem = new UndoPropertyChangeMany(null);
                CopyPasteHelper.Cut(gridView1, undoItem);
                _UndoManager.Add(undoItem);

                _Parameters.IsDirty = true;
            }
        }
        private void btnCut_ItemClick(object sender, ItemClickEventArgs e)
        {
            CutCopy(true);
        }

        private void btnCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            CutCopy(false);
        }

        /// <summary>
        /// Pastes clipboard text into the selection as one undo item; it stops when the clipboard
        /// has no text or when the refreshed Paste button is disabled.
        /// </summary>
        private void btnPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!Clipboard.ContainsText())
                return;

            EnableMenuItems();
            if (!btnPaste.Enabled)
                return;
            // Dropping the old value while an editor is open stops gridView1_CellValueChanged from
            // also recording the pasted values one by one.
            if (gridView1.ActiveEditor != null)
                _OldValue = null;
            var undoItem = new UndoPropertyChangeMany(null);
            // The undo item is pushed and the collection marked dirty only when PasteText reports
            // success.
            bool ok = CopyPasteHelper.PasteText(gridView1, Clipboard.GetText(), undoItem);
            if (ok)
            {
                _Parameters.IsDirty = true;
                _UndoManager.Add(undoItem);
                EnableMenuItems();
            }
        }

        /// <summary>
        /// Following focus keeps the context row equal to the focused row outside the popup menu.
        /// </summary>
        private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            _ContextRowHandle = e.FocusedRowHandle;
            EnableMenuItems();
        }

        /// <summary>
        /// Points the context row at the row under the mouse, so the menu acts on the row that was
        /// right-clicked and not on the focused one.
        /// </summary>
        private void PopupMenu1_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var view = gridView1;
            view.Focus();
            // The screen position of the cursor is converted into grid coordinates before the hit
            // test; outside any row the handle is negative, which disables the row commands.
            GridHitInfo hitInfo = view.CalcHitInfo(gridRows.PointToClient(Cursor.Position));
            _ContextRowHandle = hitInfo.RowHandle;
            EnableMenuItems();
        }

        /// <summary>
        /// Returns the context row to the focused row once the menu closes.
        /// </summary>
        private void PopupMenu1_CloseUp(object sender, EventArgs e)
        {
            _ContextRowHandle = gridView1.FocusedRowHandle;
            EnableMenuItems();
        }
        #endregion

        /// <summary>
        /// Opens the channel picker from the name editor's button with the current text, using a
        /// 256-character buffer; the picked name replaces the text only when the picker returns 1.
        /// </summary>
        private void ChannelNameButton_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var be = sender as DevExpress.XtraEditors.ButtonEdit;
            string val = be.EditValue as string;
            StringBuilder chanName = new StringBuilder(256);
            if (Console.Shared.Displays.SelectChannelNameEx(val, chanName, 256, 0u, Console.Shared.INI.IsSolutionBcTS(), "") == 1)
            {
                val = chanName.ToString();
                be.EditValue = val;
            }
        }

        /// <summary>
        /// Undoes the last change for this editor; UndoCalled then moves focus to the affected cell
        /// and refreshes the menu.
        /// </summary>
        private void btnUndo_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_UndoManager != null)
                _UndoManager.UndoRedo(true, this);
            if (Solution.HandleChannelSelectDlg != -1)
            {
                Solution.HandleChannelSelectDlg = Console.Shared.Displays.RefreshSelectChannelDlg();
            }

        }

        /// <summary>
        /// Redo follows the same path as undo, with the direction flag set to false.
        /// </summary>
        private void btnRedo_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_UndoManager != null)
                _UndoManager.UndoRedo(false, this);
            if (Solution.HandleChannelSelectDlg != -1)
            {
                Solution.HandleChannelSelectDlg = Console.Shared.Displays.RefreshSelectChannelDlg();
            }
        }

        /// <summary>
        /// The combos are filled on Load rather than in the constructor, so channel and unit lists
        /// are read when the control first appears.
        /// </summary>
        private void ParametersEditor_Load(object sender, EventArgs e)
        {
            ConfigureLimitSelection();
            ConfigureDecimalSelection();
            ConfigureUnitsSelection();
        }

        /// <summary>
        /// Offers the solution's unit names as the choices in the Units column.
        /// </summary>
        private void ConfigureUnitsSelection()
        {
            cmbUnits.Items.AddRange(Solution.Units);
        }



     
        // OnValidate checks the channel that has focus in the grid for a proper
        // name. The name MUST be at least 1 character long and contain only valid
        // channel name characters. If the name is invalid, we set the valid
        // property of the ValidateEditor eventhandler to false.
         
        // Add some handling to suppress the message box if the user is in the midst of a 
        // row deletion and this method is triggered.  
        
        // Since there cane be RepositoryItems in the grid (that call this method) and 
        // this gridView can not be in a row being deleting, it is possible to erroneously
        // suppress the message box that we are trying to see.
         

        private void gridView1_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            // Applies only to the channel name column, which it matches by column name; the checks
            // run in order (empty, too long, invalid, duplicate) and the first failure sets the
            // error text and returns.
            if ((sender as GridViewSolutionEditor).FocusedColumn.Name == "colChannelName")
            {
                var name = e.Value as string;

                // Null, empty or all-blank text fails before the name is passed to RDB.
                if (name == null || name.Trim().Length <= 0)
                {
                    e.Valid = false;
                    e.ErrorText = string.Format(SolutionEditors.Properties.Resources.CHANNEL_NAME_EMPTY);
                    return;
                }

                // One call decides both the length and the character checks; the length error
                // reports the MAX_CHANNAME_BYTES_TM limit.
                var nameType = RDB.IsValidChanName(name, false, null);
                if (nameType == RDB.ValidChanNameResult.NameExceedsMaxlengthTM)
                {
                    e.Valid = false;
                    e.ErrorText = string.Format(SolutionEditors.Properties.Resources.CHANNEL_NAME_MAX_LENGTH, Console.Shared.calneNixLimits.MAX_CHANNAME_BYTES_TM);
                    return;
                }

                if ((nameType == RDB.ValidChanNameResult.NameEmpty) || (nameType == RDB.ValidChanNameResult.NameInvalid))
                {
                    e.Valid = false;
                    e.ErrorText =string.Format(SolutionEditors.Properties.Resources.INVALID_CHANNEL_NAME, name);
                    return;
                }

                var row = gridView1.GetRow(_ContextRowHandle) as ParametersRow;
                {
                    // The duplicate check is skipped when the name equals the context row's
                    // current name, ignoring case, so changing only the case of a row's own name
                    // passes.
                    if (row == null || !name.Equals(row.ChannelName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (PropertyManager.ChannelExists(name))
                        {
                            e.Valid = false;
                            e.ErrorText = string.Format(SolutionEditors.Properties.Resources.DUPLICATE_CHANNEL_NAME, name);

                            // While a delete is running the error is still set on the editor, but
                            // the message box is suppressed.
                            if (!_DeletingRow)
                                Solution.MsgBox(e.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.None);
                            return;
                        }
                    }
                }
            }
        }

        #region RowCellStyle

        /// <summary>
        /// Shades read-only cells that are not selected with two alternating colours; editable and
        /// selected cells keep the grid's default look.
        /// </summary>
        private void gridView1_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            try
            {
                // Any exception while styling, for example from the cast, leaves the cell at its
                // default appearance.
                var r = (ParametersRow)(gridView1.GetRow(e.RowHandle));
                var c = e.Column;
                if (IsCellReadOnly(r, c) && !gridView1.IsCellSelected(e.RowHandle, c))
        {
            bool isDark = false;
                    // Even row handles get the first colour and odd ones the second.
                    if (e.RowHandle != DevExpress.XtraGrid.GridControl.NewItemRowHandle)
            {
                        if (e.RowHandle % 2 == 0)
                    isDark = true;
                    }
                    else
            {
                        // The new-item row takes the parity of the row count; with 4 data rows
                        // (handles 0 to 3) it continues the pattern as handle 4 would, so it gets
                        // the first colour.
                        if (gridView1.DataRowCount % 2 == 0) // use actual row count, not the next handle
                    isDark = true;
            }
                    if (isDark)
                        e.Appearance.BackColor = Color.FromArgb(199, 211, 219);
                    else
                        e.Appearance.BackColor = Color.FromArgb(225, 225, 225);
            }
        }
                catch (Exception) { }
        }
        #endregion

        /// <summary>
        /// Typing can change the selection or the editing state, so the menu is refreshed on every
        /// key press.
        /// </summary>
        private void gridView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            EnableMenuItems();
        }

        /// <summary>
        /// Passes the clicked entry's caption, which is the DB file name, on to AddNewParameter.
        /// </summary>
        void menuAddToDBFile_ItemClick(object sender, EventArgs e)
        {
            ItemClickEventArgs ee = (ItemClickEventArgs)e;
            AddNewParameter(ee.Item.Caption);

        }

        #region The slop
        /// <summary>
        /// Row the menu commands act on; it starts at int.MinValue, which counts as no row until
        /// focus or a popup sets it.
        /// </summary>
        private int _ContextRowHandle = int.MinValue;
        /// <summary>
        /// Value of the cell at the moment its editor opened; null means no edit is being tracked,
        /// and gridView1_CellValueChanged then records nothing.
        /// </summary>
        private object _OldValue;
        /// <summary>
        /// Sorted array channel names also loaded into both limit combos.
        /// </summary>
        private string[] _ArrayChannels;

        //hash of columns that are read-only for rows that are not user channels
        private HashSet<GridColumn> _ReadOnlyColumns;

        // We need to know if we are in the midst of deleting a row so we can suppress
        // invalid name validation messages.
        private bool _DeletingRow = false;

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Holds the bar manager and popup menu so that Dispose releases them with the control.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grid, its columns and editors and the menu, and wires the grid and menu
        /// events; in the popup links, the true flag starts a new group before Cut and before Undo.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gridRows = new GridControlSolutionEditor();
            this.gridView1 = new GridViewSolutionEditor();
            this.colChannelName = new GridColumn();
            this.colDescription = new GridColumn();
            this.colUnits = new GridColumn();
            this.cmbUnits = new RepositoryItemComboBox();
            this.colDecimal = new GridColumn();
            this.cmbDecimal = new RepositoryItemComboBox();
            this.colStepParam = new GridColumn();
            this.chkStepParam = new RepositoryItemCheckEdit();
            this.colStepOp = new GridColumn();
            this.chkStepOp = new RepositoryItemCheckEdit();
            this.colAssignable = new GridColumn();
            this.chkAssignable = new RepositoryItemCheckEdit();
            this.colSetPoint = new GridColumn();
            this.cmbSetpoint = new RepositoryItemComboBox();
            this.colDisplayable = new GridColumn();
            this.chkDisplayable = new RepositoryItemCheckEdit();
            this.colLogged = new GridColumn();
            this.chkLogged = new RepositoryItemCheckEdit();
            this.colLimits = new GridColumn();
            this.chkLimits = new RepositoryItemCheckEdit();
            this.colLowLimit = new GridColumn();
            this.cmbLowLimit = new RepositoryItemComboBox();
            this.colHighLimit = new GridColumn();
            this.cmbHighLimit = new RepositoryItemComboBox();
            this.colLLIgnoreTime = new GridColumn();
            this.colAlias = new GridColumn();
            this.channelNameButton = new RepositoryItemButtonEdit();
            this.barManager1 = new BarManager(this.components);
            this.btnAddToEnd = new BarButtonItem();
            this.btnDelete = new BarButtonItem();
            this.btnCut = new BarButtonItem();
            this.btnCopy = new BarButtonItem();
            this.btnPaste = new BarButtonItem();
            this.btnUndo = new BarButtonItem();
            this.btnRedo = new BarButtonItem();
            this.btnRename = new BarButtonItem();
            this.menuAddOtherParams = new BarSubItem();
            this.popupMenu1 = new PopupMenu(this.components);
            this.colHLIgnoreTime = new GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDecimal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkStepParam)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkStepOp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAssignable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSetpoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDisplayable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLogged)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLowLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbHighLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelNameButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridRows
            // 
            this.gridRows.Dock = DockStyle.Fill;
            this.gridRows.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(5);
            this.gridRows.Location = new Point(0, 0);
            this.gridRows.MainView = this.gridView1;
            this.gridRows.Margin = new System.Windows.Forms.Padding(5);
            this.gridRows.Name = "gridRows";
            this.gridRows.RepositoryItems.AddRange(new RepositoryItem[] {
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
            this.cmbUnits});
            this.gridRows.Size = new Size(572, 446);
            this.gridRows.TabIndex = 0;
            this.gridRows.ViewCollection.AddRange(new BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.ColumnOrder = "ChannelName,Description,Units,Decimal,StepParam,StepOp,Assignable,Setpoint,Displayable,Logged,Limits,LowLimit,HighLimit,LowLimitIgnoreTime,HighLimitIgnoreTime,Alias";
            this.gridView1.Columns.AddRange(new GridColumn[] {
            this.colChannelName,
            this.colDescription,
            this.colUnits,
            this.colDecimal,
            this.colStepParam,
            this.colStepOp,
            this.colAssignable,
            this.colSetPoint,
            this.colDisplayable,
            this.colLogged,
            this.colLimits,
            this.colLowLimit,
            this.colHighLimit,
            this.colLLIgnoreTime,
            this.colHLIgnoreTime,
            this.colAlias});
            this.gridView1.DetailHeight = 619;
            this.gridView1.FixedLineWidth = 4;
            this.gridView1.GridControl = this.gridRows;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridView1_RowCellStyle);
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowEditor);
            this.gridView1.FocusedRowChanged += new FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.gridView1.CellValueChanged += new CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            this.gridView1.KeyPress += new KeyPressEventHandler(this.gridView1_KeyPress);
            this.gridView1.ValidatingEditor += new BaseContainerValidateEditorEventHandler(this.gridView1_ValidatingEditor);
            // 
            // colChannelName
            // 
            this.colChannelName.Caption = "Circuit Parameter";
            this.colChannelName.FieldName = "ChannelName";
            this.colChannelName.MinWidth = 33;
            this.colChannelName.Name = "colChannelName";
            this.colChannelName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colChannelName.OptionsFilter.AllowFilter = false;
            this.colChannelName.Visible = true;
            this.colChannelName.VisibleIndex = 0;
            this.colChannelName.Width = 33;
            // 
            // colDescription
            // 
            this.colDescription.Caption = "Description";
            this.colDescription.FieldName = "Description";
            this.colDescription.MinWidth = 33;
            this.colDescription.Name = "colDescription";
            this.colDescription.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colDescription.OptionsFilter.AllowFilter = false;
            this.colDescription.Visible = true;
            this.colDescription.VisibleIndex = 1;
            this.colDescription.Width = 33;
            // 
            // colUnits
            // 
            this.colUnits.Caption = "Units";
            this.colUnits.ColumnEdit = this.cmbUnits;
            this.colUnits.FieldName = "Units";
            this.colUnits.MinWidth = 33;
            this.colUnits.Name = "colUnits";
            this.colUnits.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colUnits.OptionsFilter.AllowFilter = false;
            this.colUnits.Visible = true;
            this.colUnits.VisibleIndex = 2;
            this.colUnits.Width = 33;
            // 
            // cmbUnits
            // 
            this.cmbUnits.AutoHeight = false;
            this.cmbUnits.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.cmbUnits.Name = "cmbUnits";
            // 
            // colDecimal
            // 
            this.colDecimal.Caption = "Decimal";
            this.colDecimal.ColumnEdit = this.cmbDecimal;
            this.colDecimal.FieldName = "Decimal";
            this.colDecimal.MinWidth = 33;
            this.colDecimal.Name = "colDecimal";
            this.colDecimal.Visible = true;
            this.colDecimal.VisibleIndex = 3;
            this.colDecimal.Width = 33;
            // 
            // cmbDecimal
            // 
            this.cmbDecimal.AutoHeight = false;
            this.cmbDecimal.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.cmbDecimal.Name = "cmbDecimal";
            this.cmbDecimal.TextEditStyle = TextEditStyles.HideTextEditor;
            // 
            // colStepParam
            // 
            this.colStepParam.Caption = "StepParam";
            this.colStepParam.ColumnEdit = this.chkStepParam;
            this.colStepParam.FieldName = "StepParam";
            this.colStepParam.MinWidth = 33;
            this.colStepParam.Name = "colStepParam";
            this.colStepParam.Visible = true;
            this.colStepParam.VisibleIndex = 4;
            this.colStepParam.Width = 33;
            // 
            // chkStepParam
            // 
            this.chkStepParam.AutoHeight = false;
            this.chkStepParam.Name = "chkStepParam";
            // 
            // colStepOp
            // 
            this.colStepOp.Caption = "StepOp";
            this.colStepOp.ColumnEdit = this.chkStepOp;
            this.colStepOp.FieldName = "StepOp";
            this.colStepOp.MinWidth = 33;
            this.colStepOp.Name = "colStepOp";
            this.colStepOp.Visible = true;
            this.colStepOp.VisibleIndex = 5;
            this.colStepOp.Width = 33;
            // 
            // chkStepOp
            // 
            this.chkStepOp.AutoHeight = false;
            this.chkStepOp.Name = "chkStepOp";
            // 
            // colAssignable
            // 
            this.colAssignable.Caption = "Assignable";
            this.colAssignable.ColumnEdit = this.chkAssignable;
            this.colAssignable.FieldName = "Assignable";
            this.colAssignable.MinWidth = 33;
            this.colAssignable.Name = "colAssignable";
            this.colAssignable.Visible = true;
            this.colAssignable.VisibleIndex = 6;
            this.colAssignable.Width = 33;
            // 
            // chkAssignable
            // 
            this.chkAssignable.AutoHeight = false;
            this.chkAssignable.Name = "chkAssignable";
            // 
            // colSetPoint
            // 
            this.colSetPoint.Caption = "Setpoint";
            this.colSetPoint.ColumnEdit = this.cmbSetpoint;
            this.colSetPoint.FieldName = "Setpoint";
            this.colSetPoint.MinWidth = 33;
            this.colSetPoint.Name = "colSetPoint";
            this.colSetPoint.Visible = true;
            this.colSetPoint.VisibleIndex = 7;
            this.colSetPoint.Width = 33;
            // 
            // cmbSetpoint
            // 
            this.cmbSetpoint.AutoHeight = false;
            this.cmbSetpoint.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.cmbSetpoint.Items.AddRange(new object[] {
            "",
            "Current",
            "Voltage",
            "Power",
            "Chamber",
            "Profile Peak"});
            this.cmbSetpoint.Name = "cmbSetpoint";
            this.cmbSetpoint.TextEditStyle = TextEditStyles.HideTextEditor;
            // 
            // colDisplayable
            // 
            this.colDisplayable.Caption = "Displayable";
            this.colDisplayable.ColumnEdit = this.chkDisplayable;
            this.colDisplayable.FieldName = "Displayable";
            this.colDisplayable.MinWidth = 33;
            this.colDisplayable.Name = "colDisplayable";
            this.colDisplayable.Visible = true;
            this.colDisplayable.VisibleIndex = 8;
            this.colDisplayable.Width = 33;
            // 
            // chkDisplayable
            // 
            this.chkDisplayable.AutoHeight = false;
            this.chkDisplayable.Name = "chkDisplayable";
            // 
            // colLogged
            // 
            this.colLogged.Caption = "Logged";
            this.colLogged.ColumnEdit = this.chkLogged;
            this.colLogged.FieldName = "Logged";
            this.colLogged.MinWidth = 33;
            this.colLogged.Name = "colLogged";
            this.colLogged.Visible = true;
            this.colLogged.VisibleIndex = 9;
            this.colLogged.Width = 33;
            // 
            // chkLogged
            // 
            this.chkLogged.AutoHeight = false;
            this.chkLogged.Name = "chkLogged";
            // 
            // colLimits
            // 
            this.colLimits.Caption = "Limits";
            this.colLimits.ColumnEdit = this.chkLimits;
            this.colLimits.FieldName = "Limits";
            this.colLimits.MinWidth = 33;
            this.colLimits.Name = "colLimits";
            this.colLimits.Visible = true;
            this.colLimits.VisibleIndex = 10;
            this.colLimits.Width = 33;
            // 
            // chkLimits
            // 
            this.chkLimits.AutoHeight = false;
            this.chkLimits.Name = "chkLimits";
            // 
            // colLowLimit
            // 
            this.colLowLimit.Caption = "Low Limit";
            this.colLowLimit.ColumnEdit = this.cmbLowLimit;
            this.colLowLimit.FieldName = "LowLimit";
            this.colLowLimit.MinWidth = 33;
            this.colLowLimit.Name = "colLowLimit";
            this.colLowLimit.Visible = true;
            this.colLowLimit.VisibleIndex = 11;
            this.colLowLimit.Width = 33;
            // 
            // cmbLowLimit
            // 
            this.cmbLowLimit.AutoHeight = false;
            this.cmbLowLimit.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.cmbLowLimit.Name = "cmbLowLimit";
            // 
            // colHighLimit
            // 
            this.colHighLimit.Caption = "High Limit";
            this.colHighLimit.ColumnEdit = this.cmbHighLimit;
            this.colHighLimit.FieldName = "HighLimit";
            this.colHighLimit.MinWidth = 33;
            this.colHighLimit.Name = "colHighLimit";
            this.colHighLimit.Visible = true;
            this.colHighLimit.VisibleIndex = 12;
            this.colHighLimit.Width = 33;
            // 
            // cmbHighLimit
            // 
            this.cmbHighLimit.AutoHeight = false;
            this.cmbHighLimit.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.cmbHighLimit.Name = "cmbHighLimit";
            // 
            // colLLIgnoreTime
            // 
            this.colLLIgnoreTime.Caption = "LL Ignore Time";
            this.colLLIgnoreTime.FieldName = "LowLimitIgnoreTime";
            this.colLLIgnoreTime.MinWidth = 35;
            this.colLLIgnoreTime.Name = "colLLIgnoreTime";
            this.colLLIgnoreTime.Visible = true;
            this.colLLIgnoreTime.VisibleIndex = 13;
            this.colLLIgnoreTime.Width = 35;
            // 
            // colAlias
            // 
            this.colAlias.Caption = "Alias";
            this.colAlias.FieldName = "Alias";
            this.colAlias.MinWidth = 33;
            this.colAlias.Name = "colAlias";
            this.colAlias.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colAlias.OptionsFilter.AllowFilter = false;
            this.colAlias.Visible = true;
            this.colAlias.VisibleIndex = 15;
            this.colAlias.Width = 33;
            // 
            // channelNameButton
            // 
            this.channelNameButton.AutoHeight = false;
            this.channelNameButton.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.channelNameButton.Name = "channelNameButton";
            // 
            // barManager1
            // 
            this.barManager1.DockingEnabled = false;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new BarItem[] {
            this.btnAddToEnd,
            this.btnDelete,
            this.btnCut,
            this.btnCopy,
            this.btnPaste,
            this.btnUndo,
            this.btnRedo,
            this.btnRename,
            this.menuAddOtherParams});
            this.barManager1.MaxItemId = 12;
            // 
            // btnAddToEnd
            // 
            this.btnAddToEnd.Caption = "Add User Parameter";
            this.btnAddToEnd.Id = 3;
            this.btnAddToEnd.Name = "btnAddToEnd";
            this.btnAddToEnd.ItemClick += new ItemClickEventHandler(this.btnAddToEnd_ItemClick);
            // 
            // btnDelete
            // 
            this.btnDelete.Caption = "Delete";
            this.btnDelete.Id = 4;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // btnCut
            // 
            this.btnCut.Caption = "Cut";
            this.btnCut.Id = 5;
            this.btnCut.ItemShortcut = new BarShortcut((Keys.Control | Keys.X));
            this.btnCut.Name = "btnCut";
            this.btnCut.ItemClick += new ItemClickEventHandler(this.btnCut_ItemClick);
            // 
            // btnCopy
            // 
            this.btnCopy.Caption = "Copy";
            this.btnCopy.Id = 6;
            this.btnCopy.ItemShortcut = new BarShortcut((Keys.Control | Keys.C));
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.ItemClick += new ItemClickEventHandler(this.btnCopy_ItemClick);
            // 
            // btnPaste
            // 
            this.btnPaste.Caption = "Paste";
            this.btnPaste.Id = 7;
            this.btnPaste.ItemShortcut = new BarShortcut((Keys.Control | Keys.V));
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.ItemClick += new ItemClickEventHandler(this.btnPaste_ItemClick);
            // 
            // btnUndo
            // 
            this.btnUndo.Caption = "Undo";
            this.btnUndo.Id = 8;
            this.btnUndo.ItemShortcut = new BarShortcut((Keys.Control | Keys.Z));
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.ItemClick += new ItemClickEventHandler(this.btnUndo_ItemClick);
            // 
            // btnRedo
            // 
            this.btnRedo.Caption = "Redo";
            this.btnRedo.Id = 9;
            this.btnRedo.ItemShortcut = new BarShortcut((Keys.Control | Keys.Y));
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.ItemClick += new ItemClickEventHandler(this.btnRedo_ItemClick);
            // 
            // btnRename
            // 
            this.btnRename.Caption = "Rename...";
            this.btnRename.Id = 10;
            this.btnRename.Name = "btnRename";
            this.btnRename.ItemClick += new ItemClickEventHandler(this.btnRename_ItemClick);
            // 
            // menuAddOtherParams
            // 
            this.menuAddOtherParams.Caption = "Add Other Parameter";
            this.menuAddOtherParams.Id = 11;
            this.menuAddOtherParams.Name = "menuAddOtherParams";
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.btnAddToEnd),
            new LinkPersistInfo(this.menuAddOtherParams),
            new LinkPersistInfo(this.btnDelete),
            new LinkPersistInfo(this.btnRename),
            new LinkPersistInfo(this.btnCut, true),
            new LinkPersistInfo(this.btnCopy),
            new LinkPersistInfo(this.btnPaste),
            new LinkPersistInfo(this.btnUndo, true),
            new LinkPersistInfo(this.btnRedo)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // colHLIgnoreTime
            // 
            this.colHLIgnoreTime.Caption = "HL Ignore Time";
            this.colHLIgnoreTime.FieldName = "HighLimitIgnoreTime";
            this.colHLIgnoreTime.MinWidth = 35;
            this.colHLIgnoreTime.Name = "colHLIgnoreTime";
            this.colHLIgnoreTime.Visible = true;
            this.colHLIgnoreTime.VisibleIndex = 14;
            this.colHLIgnoreTime.Width = 50;
            // 
            // ParametersEditor
            // 
            this.AutoScaleDimensions = new SizeF(10F, 23F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gridRows);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "ParametersEditor";
            this.Size = new Size(572, 446);
            this.Load += new EventHandler(this.ParametersEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDecimal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkStepParam)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkStepOp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAssignable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSetpoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDisplayable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLogged)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLowLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbHighLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelNameButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer-created controls; _ReadOnlyColumns, IsCellReadOnly and EnableMenuItems compare
        /// and use these by reference.
        /// </summary>
        private GridViewSolutionEditor gridView1;
        private GridColumn colChannelName;
        private GridColumn colDescription;
        private GridColumn colUnits;
        private BarManager barManager1;
        private PopupMenu popupMenu1;
        private BarButtonItem btnAddToEnd;
        private BarButtonItem btnDelete;
        private BarButtonItem btnCut;
        private BarButtonItem btnCopy;
        private BarButtonItem btnPaste;
        private BarButtonItem btnUndo;
        private BarButtonItem btnRedo;
        private RepositoryItemButtonEdit channelNameButton;
        private GridColumn colDecimal;
        private GridColumn colStepParam;
        private RepositoryItemCheckEdit chkStepParam;
        private GridColumn colStepOp;
        private RepositoryItemCheckEdit chkStepOp;
        private GridColumn colAssignable;
        private RepositoryItemCheckEdit chkAssignable;
        private GridColumn colSetPoint;
        private GridColumn colDisplayable;
        private RepositoryItemCheckEdit chkDisplayable;
        private GridColumn colLogged;
        private RepositoryItemCheckEdit chkLogged;
        private GridColumn colLimits;
        private RepositoryItemCheckEdit chkLimits;
        private GridColumn colLowLimit;
        private GridColumn colHighLimit;
        private RepositoryItemComboBox cmbSetpoint;
        private RepositoryItemComboBox cmbLowLimit;
        private RepositoryItemComboBox cmbHighLimit;
        private RepositoryItemComboBox cmbDecimal;
        private RepositoryItemComboBox cmbUnits;
        private BarButtonItem btnRename;
        private GridControlSolutionEditor gridRows;
        private GridColumn colAlias;
        private BarSubItem menuAddOtherParams;
        private GridColumn colLLIgnoreTime;
        private GridColumn colHLIgnoreTime;

        #endregion
    }
}
