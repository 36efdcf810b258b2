/*
 * Handles the schedule editor's grid context-menu actions: deleting and reordering rows on list
 * pages, adding, inserting, editing and deleting matrix columns, dispatching undo and redo, note
 * clipboard commands, a step preview chart, and copying a page to batteries. Most handlers look up
 * the SchedulePage in schdata by the clicked grid view's name. They change both the page model
 * (aryCols, gridData, definition lines) and the visible GridView, so that column and row indices
 * stay aligned. They then record an undo item in _UndoManager and call SetModified(true). Changes
 * made of several steps are wrapped in BatchBegin/BatchEnd so that one undo reverts them all. The
 * handlers read gridViewClicked, idxRowClicked and idxColClicked, which must describe the clicked
 * view, row and column when a menu item fires.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraBars;
using SolutionData;
using Console.Shared;
using System.Data;
using SolutionEditors.Properties;
using Resources = SolutionEditors.Properties.Resources;

namespace SolutionEditors
{
    public partial class ScheduleEditor
    {
        /// <summary>
        /// Deletes the selected rows of a list page, except rows whose matching aryCols entry is
        /// required; those are named in a message instead. A row's index in page.gridData.Rows is
        /// used directly as its index in aryCols, so the two must stay in the same order.
        /// </summary>
        private void menuListDelete_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // With nothing selected there is nothing to test or delete, and no undo item is
            // recorded.
            if (gridViewClicked.SelectedRowsCount == 0)
            {
                return;
            }

            // A view with no matching page (GetPage returned null) is ignored.
            SchedulePage page = schdata.GetPage(gridViewClicked.Name);
            if (page == null)
            {
                return;
            }

            //get the count of non-required steps.  With this count array allocation
            //we can easily pick out channels that can't be deleted
            //first picking out the row will tell us the channel to test
            string strRequiredCols = "";
            int iDeleteCount = 0;
            int i;
            // The first pass only counts deletable rows and gathers the names of required rows; it
            // does not change anything. The count is needed to size the arrays below.
            for (i = 0; i <= gridViewClicked.SelectedRowsCount - 1; i++)
            {
                DataRow drWorking = gridViewClicked.GetDataRow(gridViewClicked.GetSelectedRows()[i]);
                int testIndex = page.gridData.Rows.IndexOf(drWorking);
                if (page.aryCols[testIndex].bRequired == true)
                {
                    strRequiredCols += page.aryCols[testIndex].Description + ", ";
                }
                else
                {
                    iDeleteCount += 1;
                }
            }

            // For example, "Volt, Temp, " has its trailing separator cut to give "Volt, Temp"
            // before it is shown.
            if (strRequiredCols.Length > 0)
            {
                //remove the comma from the list
                strRequiredCols = strRequiredCols.Substring(0, strRequiredCols.Length - 2);

                Solution.MsgBox(string.Format(Resources.SCHEDULE_EDITOR_DELETE_REQUIRED, strRequiredCols), MessageBoxButtons.OK, MessageBoxIcon.None);
            }

            // Any deletable rows in a mixed selection are still removed after the message about
            // the required ones.
            if (iDeleteCount == 0)
            {
                //special case the only selected row(s) are required rows
                return;
            }

            // The three arrays are filled in step: the live rows to delete, detached copies of
            // their values for undo, and the removed column objects.
            DataRow[] aryRowsToDelete = new DataRow[iDeleteCount];
            DataRow[] aryRowsToDeleteClone = new DataRow[iDeleteCount];
            ScheduleColumn[] aryDeletedCols = new ScheduleColumn[iDeleteCount];
            // This array is sized to the whole selection, but only its first iDeleteCount entries
            // are written. Those entries are the indices in the unchanged list, taken before any
            // removal.
            int[] aryDeleteIndices = new int[gridViewClicked.SelectedRowsCount];
            int index = 0;
            // The second pass repeats the required test so that only deletable rows and their
            // original indices are collected.
            for (i = 0; i < gridViewClicked.SelectedRowsCount; i++)
            {
                DataRow drWorking = gridViewClicked.GetDataRow(gridViewClicked.GetSelectedRows()[i]);
                int testIndex = page.gridData.Rows.IndexOf(drWorking);
                if (page.aryCols[testIndex].bRequired == false)
                {
                    aryRowsToDelete[index] = drWorking;
                    aryDeleteIndices[index] = testIndex;
                    index += 1;
                }
            }

            index = 0;
            // Once removals begin, positions shift, so the matching aryCols entry is found by
            // comparing its Channel with the row's first cell rather than by index. Only the first
            // match is removed.
            foreach (DataRow deleteRow in aryRowsToDelete)
            {
                for (int i1 = 0; i1 < page.aryCols.Count; i1++)
                {
                    if ((page.aryCols[i1].Channel == deleteRow.ItemArray[0].ToString()))
                    {
                        aryDeletedCols[index] = page.aryCols[i1];
                        page.aryCols.RemoveAt(i1);
                        // NewRow creates a row with the table's schema that is not added to the
                        // table; it holds a copy of the values so undo can restore the row later.
                        aryRowsToDeleteClone[index] = page.gridData.NewRow();
                        aryRowsToDeleteClone[index].ItemArray = (object[])deleteRow.ItemArray.Clone();
                        index += 1;
                        break;
                    }
                }

                // DataRow.Delete removes a newly added row outright and otherwise marks the row as
                // Deleted.
                deleteRow.Delete();
            }

            // A single undo item covers the whole multi-row deletion, including the removed
            // columns and their former indices.
            _UndoManager.Add(new ScheduleEditorUndoListRemove(page.gridData, aryRowsToDeleteClone, aryDeletedCols, aryDeleteIndices, page.TabIndex));
            SetModified(true);
        }

        /// <summary>
        /// Swaps the clicked row with its neighbour at offset (-1 up, +1 down) in the grid data and
        /// in aryCols, so that both keep the same order. The view row handle is also used as the
        /// aryCols index, and idxRowClicked + offset must name an existing row, since no range
        /// check is made here.
        /// </summary>
        private void MoveRow(int offset)
        {
            SchedulePage page = schdata.GetPage(gridViewClicked.Name);
            if (page == null)
            {
                return;
            }

            // GetDataRow resolves the view's row handles to the underlying DataRows.
            DataRow dr1 = gridViewClicked.GetDataRow(idxRowClicked);
            DataRow dr2 = gridViewClicked.GetDataRow(idxRowClicked + offset);
            // The values are exchanged, not the DataRow objects. For example, with idxRowClicked 3
            // and offset -1, the contents of rows 3 and 2 change places.
            object[] arr = dr1.ItemArray;
            dr1.ItemArray = dr2.ItemArray;
            dr2.ItemArray = arr;

            // The column definitions are swapped with the same indices so that each row keeps its
            // matching ScheduleColumn.
            ScheduleColumn col = page.aryCols[idxRowClicked];
            page.aryCols[idxRowClicked] = page.aryCols[idxRowClicked + offset];
            page.aryCols[idxRowClicked + offset] = col;

            // The undo item needs only the start index and the offset, because repeating the swap
            // restores the original order.
            _UndoManager.Add(new ScheduleEditorUndoListRowMove(page.gridData, idxRowClicked, offset, page.TabIndex));
            SetModified(true);
        }

        private void menuListMoveUp_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MoveRow(-1);
        }

        private void menuListMoveDown_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MoveRow(1);
        }

        /// <summary>
        /// Matrix-menu undo sets the _DoingUndoRedo flag and a wait cursor around
        /// ScheduleEditorUndo, then restores both in reverse order once it returns.
        /// </summary>
        private void menuMatrixUndo_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _DoingUndoRedo = true;
            Cursor.Current = Cursors.WaitCursor;

            //perform the undo operation here
            ScheduleEditorUndo();

            Cursor.Current = Cursors.Default;
            _DoingUndoRedo = false;
        }

        /// <summary>
        /// Redo on the Notes tab goes to the note editor's own redo stack, so it does not replay
        /// grid undo items. Other tabs use the shared undo manager. The tab is recognised by its
        /// displayed text "Notes".
        /// </summary>
        private void menuMatrixRedo_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _DoingUndoRedo = true;
            Cursor.Current = Cursors.WaitCursor;

            //perform the redo operation here
            //const or notes change undo has its own undo so use that, using all undo ops here
            //causes cell change to undo as well
            if (SchTabCtrl.SelectedTabPage.Text == "Notes")
            {
                //notes editing
                if (editNote != null && editNote.CanRedo)
                {
                    editNote.Redo();
                }
            }
            else
            {
                //check the undo manager for an item
                if (_UndoManager != null)
                {
                    // UndoRedo(false) is the redo direction here; nothing happens if the manager
                    // has not been created.
                    _UndoManager.UndoRedo(false);
                }
            }

            Cursor.Current = Cursors.Default;
            _DoingUndoRedo = false;
        }

        /// <summary>
        /// The list-menu variants set the same _DoingUndoRedo flag around the call but leave the
        /// cursor unchanged.
        /// </summary>
        private void menuListUndo_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _DoingUndoRedo = true;
            ScheduleEditorUndo();
            _DoingUndoRedo = false;
        }

        private void menuListRedo_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _DoingUndoRedo = true;
            ScheduleEditorRedo();
            _DoingUndoRedo = false;
        }

        /// <summary>
        /// _AddingColumn is true only while the add runs. Battery and battery-type test pages copy
        /// an existing column; other pages open the column dialog.
        /// </summary>
        private void menuAddColumn_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _AddingColumn = true;
            // The page kind is tested by the clicked view's name, the same key used to look up its
            // SchedulePage.
            if (schdata.IsBatteryTypeTestPage(gridViewClicked.Name) || schdata.IsBatteryTestPage(gridViewClicked.Name))
            {
                BatteryMatrixPageAddColumn();
            }
            else
            {
                AddEditMatrixPageColumn(true);
            }

            _AddingColumn = false;
        }

        /// <summary>
        /// Appends a copy of the page's last column definition. For example, with 5 columns, the
        /// definition items of column 4 are added as column 5. No dialog is shown.
        /// </summary>
        private void BatteryMatrixPageAddColumn()
        {
            SchedulePage page = schdata.GetPage(gridViewClicked.Name);
            if (page == null)
            {
                return;
            }

            // A page with no columns has nothing to copy, so the add is skipped.
            int count = page.aryCols.Count;
            if (count < 1)
            {
                return;
            }

            // The definition items are read before AddColumn changes the column count.
            string[] colDef = page.GetColumnDefItems(count - 1);
            if (!page.AddColumn(colDef, count))
            {
                return;
            }

            CreateColumn(ref gridViewClicked, ref page, (count));
            // The new view column takes the width of the column that was last before the append.
            gridViewClicked.Columns[count].Width = gridViewClicked.Columns[count - 1].Width;

            //undo the add column
            _UndoManager.Add(new ScheduleEditorUndoMatrixAddColumn(schdata, this.gridViewClicked, page, -1, page.TabIndex));
            SetModified(true);
        }

        /// <summary>
        /// Returns the descriptions of all columns except the one at iExcludeCol. Passing -1
        /// excludes none, since no index equals -1. When editing, the edited column's own title is
        /// left out of the list handed to the dialog.
        /// </summary>
        private string[] GetSchedulePageExistingColumnTitles(SchedulePage page, int iExcludeCol)
        {
            List<string> lstExistingColTitles = new List<string>();
            for (int i = 0; i < page.aryCols.Count; i++)
            {
                if (i != iExcludeCol)
                {
                    lstExistingColTitles.Add(page.aryCols[i].Description);
                }
            }

            return lstExistingColTitles.ToArray();
        }

        //refresh column edit methods - for pick list or epicklist column types
        //idxCol is index of the column
        //col is the column information
        private void RefreshColumnEditor(int idxCol, ScheduleColumn col)
        {
            // Only these list-style and setpoint types get a freshly built cell editor; other
            // column types keep their current ColumnEdit.
            if (col.Type == ScheduleColType.ECHANNEL_PKL || col.Type == ScheduleColType.EPICKLIST ||
                col.Type == ScheduleColType.FILELIST || col.Type == ScheduleColType.USERLIST ||
                col.Type == ScheduleColType.PROCEDURELIST || col.Type == ScheduleColType.SETPOINT ||
                col.Type == ScheduleColType.PICKLIST)
            {
                //refresh column edit setup for pick list edits
                gridViewClicked.Columns[idxCol]
                    .ColumnEdit = CreateCellEditor(col.Type, col.TypeValue, col.iDecimalPoints);
            }
        }

        /// <summary>
        /// Runs the column dialog in one of three modes: edit idxColClicked when bEdit is true,
        /// otherwise append when bAdd is true, otherwise insert at idxColClicked. bEdit is tested
        /// first, so the call (true, true) edits. Results are applied to the page model, the grid
        /// view and the undo manager.
        /// </summary>
        private void AddEditMatrixPageColumn(bool bAdd, bool bEdit = false)
        {
            SchedulePage page = schdata.GetPage(gridViewClicked.Name);
            if (page == null)
            {
                return;
            }

            // The column limit applies only when adding or inserting, because an edit does not
            // change the count.
            if (!bEdit)
            {
                if ((page.aryCols.Count >= calneNixLimits.MAX_SCHEDULE_COLS))
                {
                    Solution.MsgBox(string.Format(Resources.SCHEDULE_EDITOR_CANNOT_ADD_COL, calneNixLimits.MAX_SCHEDULE_COLS), MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }
            }

            //Call the Column dialog funciton
            DlgColumnSetup f = new DlgColumnSetup();
            f.FormBorderStyle = FormBorderStyle.FixedDialog;

            //set special features for matrix columns
            f.bHeaderCol = false;
            // The dialog is told whether the schedule is a battery or battery-type schedule, using
            // the schedule-level flags rather than the page kind.
            f.bBatteryOrBattType = (schdata.bBattery || schdata.bBatteryType);
            f.bEdit = bEdit;
            if (bEdit)
            {
                //Editing
                f.strTitle = Resources.SCHEDULE_EDITOR_MATRIX_COLUMN_EDIT;
                f.strChannel = page.aryCols[idxColClicked].Channel;
                f.strDescription = page.aryCols[idxColClicked].Description;
                f.strType = page.aryCols[idxColClicked].Type;
                f.strInitialValue = page.aryCols[idxColClicked].Default;
                f.bRequired = page.aryCols[idxColClicked].bRequired;
                f.bShowAtRuntime = page.aryCols[idxColClicked].bRuntimeShow;
                f.bLock = page.aryCols[idxColClicked].bLock;
                f.strTypeValue = page.aryCols[idxColClicked].TypeValue;
                f.strUnits = page.aryCols[idxColClicked].ColUnits;
                f.aryExistingColTitles = GetSchedulePageExistingColumnTitles(page, idxColClicked);
            }
            else if (bAdd)
            {
                //Adding
                f.strTitle = Resources.SCHEDULE_EDITOR_MATRIX_COLUMN_ADD;
                f.bShowAtRuntime = true;
                f.aryExistingColTitles = GetSchedulePageExistingColumnTitles(page, -1);
            }
            else
            {
                //Inserting
                f.strTitle = Resources.SCHEDULE_EDITOR_MATRIX_COLUMN_INSERT;
                f.bShowAtRuntime = true;
                f.aryExistingColTitles = GetSchedulePageExistingColumnTitles(page, -1);
            }

            // If the dialog is cancelled, the page and view are left unchanged.
            if (f.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            // An EOS column brings up to four hidden companion columns, so five free slots are
            // required. For example, with a limit of 50 and 46 existing columns, 46 + 5 = 51
            // exceeds the limit and the add is refused.
            if (!bEdit && f.strType == ScheduleColType.EOS && page.aryCols.Count + 5 > calneNixLimits.MAX_SCHEDULE_COLS)
            {
                Solution.MsgBox(string.Format(Resources.SCHEDULE_EDITOR_CANNOT_ADD_STEPTASK_COL, ScheduleColDef.GetColTypeDescr(f.strType), calneNixLimits.MAX_SCHEDULE_COLS), MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            //assemble the column definition lines and adjust as necessary
            //Description is a special case, could be blank, adjust if so
            //IsHeader False [Channel, Type, Required, InitialValue, Desc, ShowRuntime, Lock, AllowEdit, TMHide, ColWidth, DispName, Units, TypeValue]

            List<string> colDef = new List<string>();
            // The list is built in the order given in the layout comment above. The constants fill
            // AllowEdit ("true"), TMHide ("false") and ColWidth ("16"), and the channel is reused
            // as DispName.
            colDef.Add(f.strChannel);
            colDef.Add(f.strType);
            colDef.Add(System.Convert.ToString(f.bRequired));
            colDef.Add(f.strInitialValue);
            var strTempCol = f.strDescription.Trim();
            // A blank or whitespace-only description falls back to the channel name.
            if (strTempCol.Length == 0)
            {
                colDef.Add(f.strChannel);

            }
            else
            {
                colDef.Add(strTempCol);
            }
            colDef.Add(System.Convert.ToString(f.bShowAtRuntime));
            colDef.Add(System.Convert.ToString(f.bLock));
            colDef.Add("true");
            colDef.Add("false");
            colDef.Add("16");
            colDef.Add(f.strChannel);
            strTempCol = f.strUnits.Trim();
            if (strTempCol.Length == 0)
            {
                strTempCol = "<none>";
            }
            colDef.Add(strTempCol);
            colDef.Add(f.strTypeValue);

            // In edit mode the existing ScheduleColumn object is changed in place, and its
            // definition line is rewritten from colDef.
            if (bEdit)
            {
                //editing
                ScheduleColumn tempCol = page.aryCols[idxColClicked];
                // The snapshot taken before the edit, together with the clone taken after it, lets
                // the undo item switch the column between both states.
                ScheduleColumn beforeEditCol = Clonable.Clone<ScheduleColumn>(tempCol, null);
                string resetVal = "";
                string oldColTypeValue = tempCol.TypeValue;

                // The batch groups the optional cell resets and the column edit so that one undo
                // reverts all of them.
                _UndoManager.BatchBegin(false);

                tempCol.Channel = f.strChannel;
                tempCol.Type = f.strType;
                tempCol.ColTitle = f.strChannel;
                tempCol.bRequired = f.bRequired;
                tempCol.Default = f.strInitialValue;
                tempCol.Description = f.strDescription;
                if (tempCol.Description.Length == 0)
                {
                    tempCol.Description = f.strChannel;
                }
                tempCol.bRuntimeShow = f.bShowAtRuntime;
                tempCol.bLock = f.bLock;
                tempCol.bAllowEdit = true;
                tempCol.bTMHide = false;
                tempCol.ColUnits = f.strUnits;
                if (tempCol.ColUnits.Length == 0)
                {
                    tempCol.ColUnits = "<none>";
                }
                tempCol.TypeValue = f.strTypeValue;
                // The decimal places are worked out again from the new type and channel, because
                // either may have changed.
                tempCol.iDecimalPoints = Schedule.GetColumnDecimalPoints(tempCol.Type, tempCol.Channel);

                // The definition line is updated alongside the object fields so that the two stay
                // in agreement.
                page.UpdatePageDefLines(colDef.ToArray(), idxColClicked, 3);                //3 = fields start at 3

                //reset the decimal mask of the matrix schedule column if numeric
                if (tempCol.Type == ScheduleColType.NUM)
                {
                    //text editor, update mask
                    RepositoryItemTextEdit te = gridViewClicked.Columns[idxColClicked].ColumnEdit as RepositoryItemTextEdit;    //the Mask
                    // The mask is changed only when the column's editor is a text edit; other
                    // editors are left as they are.
                    if (te != null)
                    {
                        // -1 decimal places means no mask. Otherwise, 2 decimal places gives the
                        // numeric mask "F2".
                        if (tempCol.iDecimalPoints == -1)
                        {
                            te.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.None;
                            te.Mask.EditMask = "";
                        }
                        else
                        {
                            te.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                            te.Mask.EditMask = "F" + tempCol.iDecimalPoints;
                        }
                    }
                }

                // With reset chosen, every data row from row 1 onward gets the reset value. Row 0
                // holds the units. Numeric types are formatted to the column's decimal places, and
                // other types go through time formatting.
                if (f.bResetCells)
                {
                    // Reset To Initial value when checked
                    resetVal = f.strResetValue;
                    if (ScheduleColDef.IsNumericColumn(tempCol.Type))
                    {
                        resetVal = schdata.GetFormattedNumericValue(resetVal, tempCol.iDecimalPoints);
                    }
                    else
                    {
                        resetVal = schdata.GetFormattedTimeText(resetVal, tempCol.Type);
                    }
                    // The loop bound is the view's row count while gridData rows are indexed, so
                    // the view is expected to show every data row.
                    for (int i = 1; i < gridViewClicked.RowCount; i++)
                    {
                        // Each cell's prior value is captured before it is overwritten, and each
                        // cell gets its own undo item inside the batch.
                        _OldValue = page.gridData.Rows[i].ItemArray[idxColClicked];
                        page.gridData.Rows[i][idxColClicked] = resetVal;
                        _UndoManager.Add(new ScheduleEditorUndoPropertyChange(schdata, page.gridData.Rows[i], page.gridData.Columns[idxColClicked].ColumnName, _OldValue, resetVal, page.TabIndex));
                    }
                }

                //update row 0 - units and column description
                page.gridData.Rows[0][idxColClicked] = tempCol.ColUnits;
                // The caption is set on both the DataTable column and the grid column, so that the
                // data and the view show the same title.
                page.gridData.Columns[idxColClicked].Caption = tempCol.Description;
                gridViewClicked.Columns[idxColClicked].Caption = tempCol.Description;

                //undo the edit
                _UndoManager.Add(new ScheduleEditorUndoMatrixColumnEdit(schdata, page, idxColClicked, beforeEditCol, Clonable.Clone<ScheduleColumn>(tempCol, null), page.TabIndex));
                // The batch closes after the column-edit item, so it contains every cell reset
                // plus that item.
                _UndoManager.BatchEnd();


                // The cell editor is rebuilt only when TypeValue changed; RefreshColumnEditor then
                // decides by type whether a new editor is needed.
                if (oldColTypeValue != tempCol.TypeValue)
                {
                    RefreshColumnEditor(idxColClicked, tempCol);
                }
            }
            else
            {
                // Appended columns default to width 16 here, although append mode later copies its
                // left neighbour's width. Inserted columns take the width of the column they
                // displace.
                int idxCol = 0;
                int iColWidth = 16;
                if (bAdd)
                {
                    //adding
                    idxCol = page.aryCols.Count;        //append to end
                }
                else
                {
                    //inserting
                    idxCol = idxColClicked;        //insert at index location
                    iColWidth = gridViewClicked.Columns[idxCol].Width;
                }
                
                

                // If AddColumn fails, the method returns before any view column or undo item is
                // created.
                if (!page.AddColumn(colDef.ToArray(), idxCol, f.bResetCells, f.strResetValue))
                {
                    return;
                }

                //add a ds column so we're good to go
                CreateColumn(ref gridViewClicked, ref page, idxCol);

                //if EOS, need a batch undo
                if (f.strType == ScheduleColType.EOS)
                {
                    // The batch opens before the main column's undo item is added, so that item
                    // and all hidden EOS columns undo as one.
                    _UndoManager.BatchBegin(false);
                }

                // An append copies its left neighbour's width, which requires at least one
                // existing column (idxCol - 1 >= 0).
                if (bAdd)
                {
                    //for adding
                    gridViewClicked.Columns[idxCol].Width = (gridViewClicked.Columns[idxCol - 1].Width);
                    _UndoManager.Add(new ScheduleEditorUndoMatrixAddColumn(schdata, gridViewClicked, page, -1, page.TabIndex));
                }
                else
                {
                    //for inserting - shift to the right
                    //reassign the column names
                    for (int i = 0; i < gridViewClicked.Columns.Count; i++)
                    {
                        // After an insert, each view column is bound again to a 1-based field name
                        // by position. For example, inserting at 2 among 5 columns gives Column1
                        // to Column6, in order.
                        gridViewClicked.Columns[i].FieldName = ("Column" + (i + 1));
                    }
                    //fix the column widths
                    for (int i = gridViewClicked.Columns.Count - 1; i > idxCol; i--)
                    {
                        // Widths move one place right, from the last column down to idxCol + 1.
                        // Going downward, each width is read before it is overwritten.
                        gridViewClicked.Columns[i].Width = (gridViewClicked.Columns[i - 1].Width);
                    }
                    //fix the new column width for the insert
                    gridViewClicked.Columns[idxCol].Width = iColWidth;
                    //undo item
                    _UndoManager.Add(new ScheduleEditorUndoMatrixAddColumn(schdata, gridViewClicked, page, idxCol, page.TabIndex));
                }

                //add the invisible columns for EOS
                if (f.strType == ScheduleColType.EOS)
                {
                    // The hidden step-condition columns go directly after the EOS column, and then
                    // the batch is closed.
                    AddInsertEOSInvisibleColumns(ref gridViewClicked, ref page, idxCol, bAdd);
                    _UndoManager.BatchEnd();
                }
            }

            // RefreshData redraws the grid from the changed data, so the view shows the new or
            // edited column.
            gridViewClicked.RefreshData();

            SetModified(true);
        }

        /// <summary>
        /// Adds the hidden step-condition columns that follow an EOS column at idxCol + 1 onward.
        /// One 13-item template is reused, and only positions 1 and 4 (type and description in the
        /// layout used by AddEditMatrixPageColumn) change per column. Its width item is "0".
        /// </summary>
        private void AddInsertEOSInvisibleColumns(ref GridView view, ref SchedulePage page, int idxCol, bool bAdd)
        {
            //13 is the number of attributes needed to define a ScheduleColumn
            string[] arrColDefAttrs = {"None", "EOSCondition", "false", "?", "EOSCondition", "false", "false", "true", "true", "0", "", "", ""};

            //total number of cols to add
            string[] aryHiddenColumnsChannels = {"EOSCondition", "EOSAction", "EOSGoTo", "EOSIgnoreTime"};

            // Four companion columns are added when ignore-time support is present. Otherwise
            // EOSIgnoreTime, the last entry, is dropped, leaving three.
            int stepCondCount = aryHiddenColumnsChannels.Length;
            if (!schdata.bSupportStepCondIgnoreTime)
            {
                stepCondCount -= 1;
            }

            //iterate over the types of the hidden steptask step condition columns and add
            for (int i = 0; i < stepCondCount; i++)
            {
                // For example, an EOS column at 4 gets hidden columns at 5, 6, 7 and, when
                // supported, 8.
                int thisIdx = idxCol + i + 1;
                //set the channel, type, with values
                arrColDefAttrs[1] = aryHiddenColumnsChannels[i];
                arrColDefAttrs[4] = aryHiddenColumnsChannels[i];

                // A companion whose AddColumn fails is skipped, and the loop goes on with the next
                // one.
                if (page.AddColumn(arrColDefAttrs, (thisIdx)))
                {
                    CreateColumn(ref view, ref page, (thisIdx));
                    // In append mode each hidden column copies the width of the column before it
                    // and records an append-style undo item (-1).
                    if (bAdd)
                    {
                        gridViewClicked.Columns[thisIdx].Width = (gridViewClicked.Columns[thisIdx - 1].Width);
                        _UndoManager.Add(new ScheduleEditorUndoMatrixAddColumn(schdata, gridViewClicked, page, -1, page.TabIndex));
                    }
                    else
                    {
                        //for inserting - shift to the right
                        //reassign the column names
                        for (int j = 0; j < gridViewClicked.Columns.Count; j++)
                        {
                            // In insert mode the field names are renumbered after every hidden
                            // column, because each insert shifts all later columns by one.
                            gridViewClicked.Columns[j].FieldName = ("Column" + (j + 1));
                        }
                        //undo item
                        _UndoManager.Add(new ScheduleEditorUndoMatrixAddColumn(schdata, gridViewClicked, page, thisIdx, page.TabIndex));
                    }
                }
            }
        }

        /// <summary>
        /// _InsertingColumn is true only during the insert. Battery pages copy the clicked column;
        /// others use the dialog in insert mode.
        /// </summary>
        private void menuInsertColumn_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _InsertingColumn = true;
            if (schdata.IsBatteryTypeTestPage(gridViewClicked.Name) || schdata.IsBatteryTestPage(gridViewClicked.Name))
            {
                BatteryMatrixPageInsertColumn();
            }
            else
            {
                AddEditMatrixPageColumn(false);
            }
            _InsertingColumn = false;
        }

        /// <summary>
        /// Inserts a copy of the clicked column's definition at its own index, pushing the original
        /// and everything after it one place right.
        /// </summary>
        private void BatteryMatrixPageInsertColumn()
        {
            SchedulePage page = schdata.GetPage(gridViewClicked.Name);
            if (page == null)
            {
                return;
            }

            // A clicked index outside the column list cancels the insert.
            int insertCol = idxColClicked;
            if (insertCol < 0 || insertCol >= page.aryCols.Count)
            {
                return;
            }

            if (page.aryCols.Count < 1)
            {
                return;
            }

            //get existing width
            int colWidth = gridViewClicked.Columns[insertCol].Width;

            // The definition is read from the clicked column before the insert shifts it to
            // insertCol + 1.
            string[] colDef = page.GetColumnDefItems(insertCol);
            if (!page.AddColumn(colDef, insertCol))
            {
                return;
            }

            // CreateColumn adds the view column for the new data column at the same index.
            CreateColumn(ref gridViewClicked, ref page, (insertCol));

            // The field names are renumbered by position so that each view column binds to its
            // shifted data column.
            for (int i = 0; i < gridViewClicked.Columns.Count; i++)
            {
                gridViewClicked.Columns[i].FieldName = ("Column" + (i + 1));
            }

            // The copy receives the clicked column's former width.
            gridViewClicked.Columns[insertCol].Width = colWidth;
            //fix the column widths
            for (int j = gridViewClicked.Columns.Count - 1; j > insertCol + 1; j--)
            {
                // The widths of columns after insertCol + 1 move one place right, going downward
                // so that each width is read before it is overwritten.
                gridViewClicked.Columns[j].Width = (gridViewClicked.Columns[j - 1].Width);
            }

            //undo item
            _UndoManager.Add(new ScheduleEditorUndoMatrixAddColumn(schdata, gridViewClicked, page, insertCol, page.TabIndex));
            SetModified(true);
        }

        /// <summary>
        /// Widens a column selection so that deleting an EOS column also deletes its hidden
        /// companions. On success iCol1 is the first selected column's data index, and iCol2 is the
        /// last index, which assumes a contiguous selection. Returns false, leaving both values
        /// unchanged, when nothing is selected or no page matches.
        /// </summary>
        private bool GetDeleteColumnsRange(ref int iCol1, ref int iCol2)
        {
            //If there is an EOS in the selected range then its hidden columns are added to the range

            GridColumn[] selCols = GetSelectedColumns();
            // An empty selection gives no range, so the caller deletes nothing.
            if (selCols.Length == 0)
            {
                //nothing selected
                return false;
            }

            SchedulePage page = schdata.GetPage(gridViewClicked.Name);
            if (page == null)
            {
                return false;
            }

            //iCol1 is the first column selected
            iCol1 = selCols[0].AbsoluteIndex;        //the Dataset column index
            // For example, three columns selected from 3 give iCol1 = 3 and iCol2 = 5.
            iCol2 = (iCol1 + selCols.Length - 1);

            // Each selected EOS column adds 4 to the end, or 3 without ignore-time support. A
            // single selected EOS at 3 gives the range 3 to 7 when supported.
            for (int i = 0; i < selCols.Length; i++)
            {
                if (page.aryCols[selCols[i].AbsoluteIndex].Type == ScheduleColType.EOS)
                {
                    if (schdata.bSupportStepCondIgnoreTime)
                    {
                        //add 4 more from the EOS column to make up for the step condition stuff
                        iCol2 = iCol2 + 4;
                    }
                    else
                    {
                        iCol2 = iCol2 + 3;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes the selected column range after a Yes/No confirmation. Columns are removed from
        /// the highest index down, so that each lower index stays valid. All removals share one
        /// undo batch.
        /// </summary>
        private void menuDeleteColumn_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SchedulePage page = schdata.GetPage(gridViewClicked.Name);
            if (page == null)
            {
                return;
            }

            // The clicked column must be inside the page's column list, and the page must have at
            // least one column.
            if ((idxColClicked >= page.aryCols.Count) || page.aryCols.Count < 1)
            {
                return;
            }

            // Answering No leaves the page untouched, and no undo batch is opened.
            if ((Solution.MsgBox(Resources.SCHEDULE_EDITOR_MATRIX_DELETE_COLUMNS, MessageBoxButtons.YesNo, MessageBoxIcon.None) == DialogResult.No))
            {
                return;
            }

            // from and to start at the clicked column, but GetDeleteColumnsRange replaces them
            // with the selection's range.
            int from = idxColClicked;
            int to = idxColClicked;
            if (!GetDeleteColumnsRange(ref from, ref to))
            {
                return;
            }

            _UndoManager.BatchBegin(false);

            // Removing from the top down means the columns still to be removed keep their indices.
            for (int thisCol = to; thisCol >= from; thisCol += -1)
            {
                int i = thisCol;
                ScheduleColumn formerCol = page.aryCols[i];
                // The current view width is stored on the column object before removal, so that
                // undo can restore it.
                formerCol.iColWidth = gridViewClicked.Columns[i].Width;
                string[] formerColDefLine = page.GetColumnDefItems(i);
                List<string> formerRows = new List<string>();
                for (int j = 0; j < page.gridData.Rows.Count; j++)
                {
                    // Every row's value, including row 0, is kept as a string for restoring the
                    // column's cells.
                    formerRows.Add(page.gridData.Rows[j].ItemArray[i].ToString());
                }

                // The page column and the view column are removed at the same index so that the
                // two stay aligned.
                page.DeleteColumn(i);

                //remove datagridview column as well
                gridViewClicked.Columns.RemoveAt(i);

                //reassign the column names
                for (int j = 0; j < gridViewClicked.Columns.Count; j++)
                {
                    // The remaining view columns are renumbered so that their field names again
                    // match their data positions.
                    gridViewClicked.Columns[j].FieldName = ("Column" + (j + 1));
                }

                //undo
                _UndoManager.Add(new ScheduleEditorUndoMatrixRemoveColumn(schdata, page, formerCol, formerColDefLine, formerRows.ToArray(), i, page.TabIndex));
            }

            _UndoManager.BatchEnd();
            SetModified(true);
        }

        /// <summary>
        /// Only pages that are not battery pages can edit a column through the dialog; on battery
        /// pages this item does nothing.
        /// </summary>
        private void menuEditColumn_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!(schdata.IsBatteryTypeTestPage(gridViewClicked.Name) || schdata.IsBatteryTestPage(gridViewClicked.Name)))
            {
                AddEditMatrixPageColumn(true, true);
            }
        }


        private void menuNoteUndo_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ScheduleEditorUndo();
        }

        private void menuNoteRedo_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ScheduleEditorRedo();
        }

        /// <summary>
        /// Cut acts directly on the note editor, while copy, paste, undo and redo go through the
        /// shared editor methods.
        /// </summary>
        private void menuNoteCut_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            editNote.Cut();
        }

        private void menuNoteCopy_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ScheduleEditorCopy();
        }

        private void menuNotePaste_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ScheduleEditorPaste();
        }

        //schedule preview
        private void menuPreview_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Builds the preview from the selected tab's page, found by tab index rather than from
            // the clicked view.
            SchedulePreviewForm previewForm = new SchedulePreviewForm();

            // The tab index is used directly as the index into aryPages.
            SchedulePage page = ((SchedulePage)(schdata.aryPages[SchTabCtrl.SelectedTabPageIndex]));
            int modeCol = -1;
            int timeCol = -1;
            int jumpsCol = -1;
            int jumptoCol = -1;

            // If several columns share a type, the last one wins. The mode column is found by the
            // description "Mode", and only among columns that are not step time, jump-to or jumps.
            for (int i = 0; i < page.aryCols.Count; i++)
            {
                if (page.aryCols[i].Type == ScheduleColType.STEPTIME)
                {
                    timeCol = i;
                }
                else if (page.aryCols[i].Type == ScheduleColType.JUMPTO)
                {
                    jumptoCol = i;
                }
                else if (page.aryCols[i].Type == ScheduleColType.JUMPS)
                {
                    jumpsCol = i;
                }
                else if (page.aryCols[i].Description == "Mode")
                {
                    modeCol = i;
                }
            }

            // Without both a mode column and a time column the preview is not shown at all.
            if (modeCol == -1 || timeCol == -1)
            {
                return;
            }

            previewForm.ScheduleName = schdata.Name;

            string sMode, sTime, sJumpTo, sJumps;
            // Steps start at row 1, because row 0 holds the units.
            for (int i = 1; i < page.gridData.Rows.Count; i++)
            {
                // Step times are converted to a seconds value before being handed to the preview.
                sTime = schdata.GetTimeCellValueInSeconds(page.gridData.Rows[i][timeCol].ToString());
                sMode = page.gridData.Rows[i][modeCol].ToString();

                // A page without jump columns passes empty strings for those fields.
                if (jumptoCol == -1)
                {
                    sJumpTo = "";
                }
                else
                {
                    sJumpTo = page.gridData.Rows[i][jumptoCol].ToString();
                }

                if (jumpsCol == -1)
                {
                    sJumps = "";
                }
                else
                {
                    sJumps = page.gridData.Rows[i][jumpsCol].ToString();
                }

                previewForm.AddScheduleStepData(sMode, sTime, sJumpTo, sJumps);
            }
            // The chart data is generated only after every step has been added.
            previewForm.GenerateChartData();

            //show
            previewForm.ShowDialog(this);
        }

        //copy this schedule page from battery type tests to the selected batteries
        private void menuCopyToBatteries_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Asks which batteries should receive the current battery-type page.
            DlgCopyParamToBatteries dlg = new DlgCopyParamToBatteries();
            // Only Cancel aborts; any other dialog result goes on with the copy.
            if (dlg.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }

            // The source is the page on the selected tab.
            SchedulePage pageSrc = (SchedulePage)schdata.aryPages[SchTabCtrl.SelectedTabPageIndex];
            //iterate over battery names for paste
            for (int i = 0; i < dlg.lstSelectedBatts.Count; i++)
            {
                // Each selected battery name is updated in turn from the same source page.
                UpdateBatteryTestPageFromBatteryType(pageSrc, dlg.lstSelectedBatts[i]);
            }
        }
    }
}
