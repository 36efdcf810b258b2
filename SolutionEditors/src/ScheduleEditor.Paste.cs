/*
 * Pastes tab-separated clipboard text into schedule grids and adds, inserts or edits rows on list
 * pages. MatrixPagePaste writes clipboard lines into a matrix page starting at the focused cell.
 * It grows the table through AddStepsForPaste when needed, converts each value by the target
 * column's type, and records one paste undo item inside the same undo batch as any rows it added.
 * ListPagePaste writes one value per row into grid column 1 of consecutive list-page rows.
 * AddEditListPageRow runs a column-setup dialog and keeps each gridData row paired with the
 * aryCols entry at the same index. Both paste paths read and update the shared gridViewClicked,
 * idxRowClicked and idxColClicked fields, and raise bPastingRows only while cells are being
 * written.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Sql;
using Microsoft.Win32;
using SolutionData;
using Console.Shared;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Popup;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraBars;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace SolutionEditors
{
    public partial class ScheduleEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
    {
        /// <summary>
        /// Pastes clipboard lines into the clicked matrix page, one line per grid row and one
        /// tab-separated cell per column, starting at the focused cell.
        /// </summary>
        private void MatrixPagePaste()
        {
            // The cast to object makes this a plain reference test, so any == overload on the view
            // type is bypassed; with no clicked view there is nothing to paste into.
            if ((object)gridViewClicked == null) return;

            // A focused cell takes priority over the stored click position; with no focused column
            // the earlier idxColClicked and idxRowClicked stay in use.
            if (gridViewClicked.FocusedColumn != null)
            {
                idxColClicked = gridViewClicked.FocusedColumn.AbsoluteIndex;
                idxRowClicked = gridViewClicked.FocusedRowHandle;
            }
            
            // On pages other than battery and battery-type test pages, a paste aimed at row 0 is
            // moved down to row 1.
            if (idxRowClicked == 0
                && !schdata.IsBatteryTestPage(gridViewClicked.Name)
                && !schdata.IsBatteryTypeTestPage(gridViewClicked.Name))
            {
                idxRowClicked = 1;   
            }

            if (idxColClicked == -1)
                return;

            if (schdata.IsBatteryTestPage(gridViewClicked.Name) || schdata.IsBatteryTypeTestPage(gridViewClicked.Name))
            {
                // On battery and battery-type test pages, column 0 of the first
                // iBattTestPageRequiredRows rows refuses a paste outright.
                if (idxColClicked == 0 && idxRowClicked < schdata.iBattTestPageRequiredRows)
                    return;
            }

            SchedulePage page = schdata.GetPage(gridViewClicked.Name);

            if (page == null)
                return;

            // Each element is one clipboard line; its cells are split on tabs inside the row loop.
            string[] arrItems = GetClipboardData();
            int numRows = arrItems.Length;

            if (numRows < 1)
                return;

            // Tab-separated list of the copied columns' types; per the comment below it is empty
            // when the text did not come from a Schedule Editor.
            string strColTypes = GetClipboardDataColumnTypes();

            // Entries are later split on ';' and used only when they have exactly three parts
            // whose first part equals the copied builtin condition name.
            List<string> strBuiltinStepConditions = GetClipboardBuitinStepConditions();

            // On battery and battery-type pages the undo snapshots read data row view row + 1, so
            // the table must hold one more row than the view position alone implies.
            int iOffset = 0;

            if (schdata.IsBatteryTypeTestPage(page.PageName) || schdata.IsBatteryTestPage(page.PageName))
                iOffset++;

            // The batch opened here groups the rows added by AddStepsForPaste with the paste undo
            // item, so one undo removes both; no return occurs before BatchEnd.
            _UndoManager.BatchBegin();

            // Example: 10 rows, paste of 5 lines at row 8, offset 0: 8 + 5 > 10, so the paste
            // needs more rows than exist.
            if (idxRowClicked + numRows + iOffset > page.gridData.Rows.Count)
            {
                if (schdata.IsBatteryTestPage(page.PageName))
                {
                    // Battery test pages never grow; the paste is clipped instead. Example: 20
                    // rows, row 17, offset 1 gives 20 - 17 - 1 = 2 lines pasted.
                    numRows = page.gridData.Rows.Count - idxRowClicked - iOffset;
                }
                else
                {
                    // Rows still missing. Example: 10 rows, row 8, 5 lines, offset 0 gives 5 - 2 +
                    // 0 = 3, making 13 = 8 + 5; on a battery-type page with offset 1 it gives 4,
                    // making 14.
                    int numRowsToPaste = numRows - (page.gridData.Rows.Count - idxRowClicked) + iOffset;
                    // The table may not exceed MAX_SCHEDULE_ROWS + 1 rows; if it would, only the
                    // rows that fit are added and the message reports how many lines are dropped.
                    if (page.gridData.Rows.Count + numRowsToPaste > calneNixLimits.MAX_SCHEDULE_ROWS + 1)
                    {
                        numRowsToPaste = calneNixLimits.MAX_SCHEDULE_ROWS + 1 - page.gridData.Rows.Count;
                        Solution.MsgBox(string.Format(Properties.Resources.SCHEDULE_EDITOR_PASTE_EXCEED_MAXROWS, numRows - (page.gridData.Rows.Count - idxRowClicked + numRowsToPaste - iOffset), calneNixLimits.MAX_SCHEDULE_ROWS));
                        // The same expression as in the message: numRows shrinks so that the last
                        // pasted line lands on the last row the table will hold after the
                        // additions.
                        numRows = page.gridData.Rows.Count - idxRowClicked + numRowsToPaste - iOffset;
                    }

                    // numRowsToPaste can be zero or below when the table is already at the cap,
                    // and then no rows are added.
                    if (numRowsToPaste > 0)
                    {
                        AddStepsForPaste(numRowsToPaste);
                    }
                }
            }

            // One string per pasted line holding the covered column range, captured before and
            // after the writes, for ScheduleEditorUndoPaste.
            string[] arrItemsToUndo = new string[numRows];
            string[] arrItemsToRedo = new string[numRows];

            // True only while the loop below writes cells; it is reset before the undo item is
            // added.
            bPastingRows = true;

            // i advances together with iRow and offsets the target row handle.
            int i = 0;
            string[] arrColTypes = strColTypes.Split('\t');
            // Split on an empty string still yields one element, so arrColTypes is never empty;
            // this flag, not its length, tells whether types came with the clipboard.
            bool bColumnTypesExist = strColTypes != "";
            
            int iStartCol = idxColClicked;
            // The undo range spans as many columns as the type list names, starting at the paste
            // column.
            int iEndCol = idxColClicked + arrColTypes.Length - 1;

            bool bPasted = true;
            string strMessage = "";
            string strCellColType;

            bool bIsBatteryOrBatteryTypePage = schdata.IsBatteryTestPage(gridViewClicked.Name) || schdata.IsBatteryTypeTestPage(gridViewClicked.Name);

            // The progress dialog appears only for pastes longer than numRowsToShowProgressBar
            // lines; its maximum is numRows + 1.
            bool bShowProgressBar = (numRows > numRowsToShowProgressBar);

            if (bShowProgressBar == true)
            {
                dlgProgress = new DlgProgress();
                dlgProgress.max = numRows + 1;
                dlgProgress.StartPosition = FormStartPosition.CenterParent;
                dlgProgress.Show(SchTabCtrl);
                dlgProgress.SetTitle(Properties.Resources.SCHEDULE_EDITOR_PASTING);
            }

            for (int iRow = 0; iRow < numRows; iRow++)
            {
                if (bIsBatteryOrBatteryTypePage)
                {
                    // On battery pages the snapshot row is shifted by one, matching iOffset above.
                    arrItemsToUndo[iRow] = page.GetRowString(idxRowClicked + i + 1, iStartCol, iEndCol);
                }
                else
                {
                    arrItemsToUndo[iRow] = page.GetRowString(idxRowClicked + i, iStartCol, iEndCol);
                }

                // Cells past the page's last column are dropped by the break below.
                string[] col = arrItems[iRow].Split('\t');
                double dValue = 0;
                for (int j = 0; j < col.Length; j++)
                {
                    int iCurColIdx = idxColClicked + j;

                    if (iCurColIdx >= page.aryCols.Count)
                        break;

                    // The target column's type, not the source type, decides how each value is
                    // converted and written.
                    strCellColType = page.aryCols[iCurColIdx].Type;

                    bPasted = true;
                    if (bColumnTypesExist)// if this copy was done from a Schedule Editor, then the column types will exist
                    {
                        // in this case, we need to check that the column we are pasting to is a known type
                        // and the column type of the paste also matches the type of the column we are pasting to
                        if (CanPasteColumn(arrColTypes[j], strCellColType))
                        {
                            // When CanPasteColumn accepts the pair, a value from a time column is
                            // first turned into seconds so it can be reformatted in the target
                            // column's own time format.
                            if (ScheduleColDef.IsTimeColumn(arrColTypes[j]))
                            {
                                col[j] = schdata.GetTimeCellValueInSeconds(col[j]);
                            }
                            // Integer columns: the text is parsed as a double and rounded by
                            // Convert.ToInt32, half to even, so "2.5" becomes 2 and "3.7" becomes
                            // 4; unparseable text gives 0.
                            if (strCellColType == ScheduleColType.INT)
                            {
                                dValue = 0;
                                double.TryParse(col[j], out dValue);
                                gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[idxColClicked + j], Convert.ToInt32(dValue).ToString());
                            }
                            else if (ScheduleColDef.IsTimeColumn(strCellColType))
                            {
                                gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[idxColClicked + j], schdata.GetFormattedTimeText(col[j], strCellColType));
                            }
                            else if (ScheduleColDef.IsComboBoxColumn(strCellColType))
                            {
                                // Combo-box columns go through PasteToComboBoxCell, which checks
                                // drop-list items.
                                PasteToComboBoxCell(strCellColType, idxColClicked + j, idxRowClicked + i, col[j], page);
                            }
                            else
                            {
                                gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[idxColClicked + j], col[j]);
                            }

                            // When an EOS cell is followed by a cell containing "_EOS", that next
                            // cell gets a fresh name from GetUnitBuiltinCondName instead of the
                            // copied name, and j skips past it.
                            if (strCellColType == ScheduleColType.EOS && j < col.Length - 1)
                            {
                                string strBuiltin = col[j + 1];
                                if (strBuiltin.IndexOf("_EOS") != -1)
                                {
                                    string strBuiltinName = schdata.GetUnitBuiltinCondName();
                                    gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[idxColClicked + j + 1], strBuiltinName);
                                    j++;

                                    // now see if we need to paste builtin stepcond with unique name
                                    for (int k = 0; k < strBuiltinStepConditions.Count; k++)
                                    {
                                        string[] arr = strBuiltinStepConditions[k].Split(';');
                                        if (arr.Length == 3 && arr[0] == strBuiltin)
                                        {
                                            // OK - found a builtin step cond that we need to copy
                                            // the name of the copy will be strBuiltinName
                                            schdata.AddNewBuiltinStepCondition(strBuiltinName, arr[1], arr[2]);

                                            break;
                                        }
                                    }

                                }
                            }

                        }
                        else
                        {
                            // The source and target types do not fit, so the cell keeps its value
                            // and the column is reported.
                            bPasted = false;
                        }

                    }
                    else	// schedule columns were not copied - this else case is for if we are copying data directly from Excel or Notepad, and there was no type data
                    {
                        if (strCellColType == ScheduleColType.TEXT || strCellColType == ScheduleColType.SETPOINT || strCellColType == ScheduleColType.MESSAGE || strCellColType == ScheduleColType.RAMPVALUE)// for text, notes, or setpoint columns, paste whatever is there
                        {
                            gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[idxColClicked + j], col[j]);
                        }
                        else if (ScheduleColDef.IsComboBoxColumn(strCellColType))
                        {
                            PasteToComboBoxCell(strCellColType, idxColClicked + j, idxRowClicked + i, col[j], page);
                        }
                        else
                        {
                            // Other columns accept only text that parses as a double: numeric
                            // columns get the text as it is, integer columns the rounded value,
                            // time columns the reformatted value; any other type or unparseable
                            // text leaves the cell unchanged and reports it.
                            dValue = 0;
                            if (double.TryParse(col[j], out dValue))
                            {
                                if (ScheduleColDef.IsNumericColumn(strCellColType))
                                {
                                    gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[idxColClicked + j], col[j]);

                                }
                                else if (strCellColType == ScheduleColType.INT)
                                {
                                    gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[idxColClicked + j], Convert.ToInt32(dValue).ToString());
                                }
                                else if (ScheduleColDef.IsTimeColumn(strCellColType))
                                {
                                    gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[idxColClicked + j], schdata.GetFormattedTimeText(col[j], strCellColType));
                                }
                                else
                                {
                                    bPasted = false;
                                }
                            }
                            else
                            {
                                bPasted = false;
                            }
                        }
                    }

                    // Failures are collected from the first line only, so each refused column is
                    // named once however many lines fail.
                    if (bPasted == false && iRow == 0)
                    {
                        // Failures in the EOS condition, action, goto and ignore-time source
                        // columns are left out of the message.
                        if (
                            bColumnTypesExist
                            && (
                                arrColTypes[j] == ScheduleColType.EOSCONDITION				// don't include these columns in 
                                || arrColTypes[j] == ScheduleColType.EOSACTION				// the list of columns we can't paste
                                || arrColTypes[j] == ScheduleColType.EOSGOTO
                                || arrColTypes[j] == ScheduleColType.EOSIGNORETIME
                                )
                            )
                        {

                        }
                        else
                        {
                            // The message names the target column by its translated description.
                            strMessage += Schedule.GetTranslatedCaptionForMessage(page.aryCols[iCurColIdx].Description) + ", ";
                        }
                    }

                }

                if (bIsBatteryOrBatteryTypePage)
                {
                    // The redo snapshot is read after the writes, from the same shifted row as the
                    // undo snapshot.
                    arrItemsToRedo[iRow] = page.GetRowString(idxRowClicked + i + 1, iStartCol, iEndCol);
                }
                else
                {
                    arrItemsToRedo[iRow] = page.GetRowString(idxRowClicked + i, iStartCol, iEndCol);
                }
            
                i++;

                if (bShowProgressBar == true)
                {
                    dlgProgress.SetValue(iRow + 1);
                }
            }

            if (bShowProgressBar == true)
            {
                // The progress dialog is closed and released before the undo item and message.
                dlgProgress.CloseProgressBar();
                dlgProgress = null;
            }

            bPastingRows = false;

            // One undo item restores or reapplies every pasted line from the snapshot strings,
            // starting at iStartCol, with the battery row shift.
            _UndoManager.Add(new ScheduleEditorUndoPaste(schdata, page.gridData, idxRowClicked, arrItemsToUndo, arrItemsToRedo, page.TabIndex, iStartCol, bIsBatteryOrBatteryTypePage));

            _UndoManager.BatchEnd();

            this.SetModified(true);

            if (strMessage.Length > 0)
            {
                // Drops the trailing ", ": "Current, Voltage, " becomes "Current, Voltage".
                strMessage = strMessage.Substring(0, strMessage.Length - 2);

                // The message differs for editor-sourced pastes, where types were refused, and
                // outside text, where values did not parse.
                if (bColumnTypesExist)
                    Solution.MsgBox(Properties.Resources.SCHEDULE_EDITOR_CAN_NOT_PASTE.Replace("{0}", strMessage));
                else
                    Solution.MsgBox(Properties.Resources.SCHEDULE_EDITOR_CAN_NOT_PASTE2.Replace("{0}", strMessage));
            }
        }


        /// <summary>
        /// Appends numStepsToAdd rows filled with the column defaults to the clicked page and
        /// records them as one undo item.
        /// </summary>
        private void AddStepsForPaste(int numStepsToAdd)
        {
            SchedulePage page = schdata.GetPage(gridViewClicked.Name);

            if (page == null)
                return;

            // The wait cursor covers row creation and is restored after the undo item is added.
            Cursor.Current = Cursors.WaitCursor;

            DataRow[] arrNewRows = new DataRow[numStepsToAdd];

            for (int i = 0; i < numStepsToAdd; i++)
            {

                DataRow newrow = page.gridData.NewRow();

                // Columns of gridData and entries of aryCols are matched by index, so aryCols must
                // hold at least as many entries as the table has columns.
                for (int c = 0; c < page.gridData.Columns.Count; c++)
                {
                    // Time columns with an empty default get a zero value shaped for their format:
                    // TIME "00:00:00", TIMETEXT "0", TIMETEXTFULL and STEPTIME "000:00:00.00".
                    if (page.aryCols[c].Type == ScheduleColType.TIME && page.aryCols[c].Default.Length == 0)
                    {
                        newrow.SetField(page.gridData.Columns[c], "00:00:00");
                    }
                    else if (page.aryCols[c].Type == ScheduleColType.TIMETEXT && page.aryCols[c].Default.Length == 0)
                    {
                        newrow.SetField(page.gridData.Columns[c], "0");
                    }
                    else if ((page.aryCols[c].Type == ScheduleColType.TIMETEXTFULL || page.aryCols[c].Type == ScheduleColType.STEPTIME)
                            && page.aryCols[c].Default.Length == 0)
                    {
                        newrow.SetField(page.gridData.Columns[c], "000:00:00.00");
                    }
                    else if (ScheduleColDef.IsTimeColumn(page.aryCols[c].Type))
                    {
                        // Time columns with a default get it reformatted for their type.
                        newrow.SetField(page.gridData.Columns[c], schdata.GetFormattedTimeText(page.aryCols[c].Default, page.aryCols[c].Type));
                    }
                    else if (ScheduleColDef.IsNumericColumn(page.aryCols[c].Type))
                    {
                        // Numeric defaults are formatted to the column's iDecimalPoints.
                        newrow.SetField(page.gridData.Columns[c], schdata.GetFormattedNumericValue(page.aryCols[c].Default, page.aryCols[c].iDecimalPoints));
                    }
                    else
                    {
                        newrow.SetField(page.gridData.Columns[c], page.aryCols[c].Default);
                    }
                }
                // Each row is added as soon as it is filled, and also kept in arrNewRows for the
                // undo item.
                page.gridData.Rows.Add(newrow);

                arrNewRows[i] = newrow;
            }

            // Battery and battery-type pages pass the lock flag for the ID column to the undo
            // item.
            bool bLockIDColumn = schdata.IsBatteryTestPage(page.PageName) || schdata.IsBatteryTypeTestPage(page.PageName);

            // -1 is the same position value the list-row add below passes for appended rows.
            _UndoManager.Add(new ScheduleEditorUndoMatrixAdd(schdata, page.gridData, arrNewRows, -1, page.TabIndex, bLockIDColumn));

            Cursor.Current = Cursors.Default;

            this.SetModified(true);
        }

        /// <summary>
        /// Writes one value into a combo-box cell; drop-list columns accept only values found in
        /// their item list, and any other value clears the cell to "".
        /// </summary>
        private void PasteToComboBoxCell(string strColType, int iCol, int iRow, string strPaste, SchedulePage page)
        {
            if (ScheduleColDef.IsDropListComboBoxColumn(strColType))
            {
                // The editor comes from the grid column first.
                RepositoryItemComboBox editor = gridViewClicked.Columns[iCol].ColumnEdit as RepositoryItemComboBox;

                if (editor == null && iRow < page.aryCols.Count)
                    editor = page.aryCols[iRow].editor as RepositoryItemComboBox;

                // Without any editor the cell is left unchanged.
                if (editor == null)
                    return;

                if (editor.Items.Contains(strPaste))
                {
                    gridViewClicked.SetRowCellValue(iRow, gridViewClicked.Columns[iCol], strPaste);
                }
                else
                {
                    gridViewClicked.SetRowCellValue(iRow, gridViewClicked.Columns[iCol], "");
                }
            }
            else
            {
                // Editable combo boxes accept any text.
                gridViewClicked.SetRowCellValue(iRow, gridViewClicked.Columns[iCol], strPaste);
            }
        }


        /// <summary>
        /// Adds a list-page row at the end (bAdd), inserts one before the clicked row (neither
        /// flag), or edits the clicked row (bEdit, which is checked first); each row's value
        /// definition is the aryCols entry at the same index.
        /// </summary>
        private void AddEditListPageRow(bool bAdd, bool bEdit)
        {
            // Editing needs a selected row; adding and inserting do not.
            if (bEdit && gridViewClicked.SelectedRowsCount == 0)
                return;

            SchedulePage page = schdata.GetPage(gridViewClicked.Name);

            if (page == null)
                return;

            DlgColumnSetup dlg = new DlgColumnSetup();
            dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
            dlg.bHeaderCol = true;
            // Battery and battery-type schedules use their own dialog titles in each mode.
            dlg.bBatteryOrBattType = schdata.bBattery || schdata.bBatteryType;

            if (bEdit)
            {
                if (schdata.bBattery || schdata.bBatteryType)
                {
                    dlg.strTitle = Properties.Resources.SCHEDULE_EDITOR_LIST_EDIT_BATTERY;
                }
                else
                {
                    dlg.strTitle = Properties.Resources.SCHEDULE_EDITOR_LIST_EDIT;
                }
                // Row layout: item 0 is the channel, item 1 the value, item 2 the description; the
                // type and flags live in aryCols at the same index.
                dlg.strChannel = page.gridData.Rows[idxRowClicked].ItemArray[0].ToString();
                dlg.strDescription = page.gridData.Rows[idxRowClicked].ItemArray[2].ToString();
                dlg.strType = page.aryCols[idxRowClicked].Type;
                dlg.strInitialValue = page.gridData.Rows[idxRowClicked].ItemArray[1].ToString();
                dlg.bRequired = page.aryCols[idxRowClicked].bRequired;
                dlg.bShowAtRuntime = page.aryCols[idxRowClicked].bRuntimeShow;
                dlg.bLock = page.aryCols[idxRowClicked].bLock;
                dlg.strTypeValue = page.aryCols[idxRowClicked].TypeValue;
            }
            else if (bAdd)
            {
                if (schdata.bBattery || schdata.bBatteryType)
                {
                    dlg.strTitle = Properties.Resources.SCHEDULE_EDITOR_LIST_ADD_BATTERY;
                }
                else
                {
                    dlg.strTitle = Properties.Resources.SCHEDULE_EDITOR_LIST_ADD;
                }
                dlg.bShowAtRuntime = true;
            }
            else
            {
                if (schdata.bBattery || schdata.bBatteryType)
                {
                    dlg.strTitle = Properties.Resources.SCHEDULE_EDITOR_LIST_INSERT_BATTERY;
                }
                else
                {
                    dlg.strTitle = Properties.Resources.SCHEDULE_EDITOR_LIST_INSERT;
                }
                dlg.bShowAtRuntime = true;
            }
            
            // Cancelling leaves the page unchanged and records no undo.
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            
            
            DataRow newrow;
            ScheduleColumn newcol;

            if (bEdit)
            {
                newrow = page.gridData.Rows[idxRowClicked];
                newcol = page.aryCols[idxRowClicked];

                // The old cell editor is dropped; a new one is built for the edited type inside
                // the undo batch.
                if (newcol.editor != null)
                {
                    newcol.editor = null;
                }
            }
            else
            {
                newrow = page.gridData.NewRow();
                newcol = new ScheduleColumn();
                newcol.iColWidth = 16;
            }

            // Copy of the column before the dialog values are applied; in edit mode it is the
            // before-state of ScheduleEditorUndoListRowEdit.
            ScheduleColumn oldcol = Clonable.Clone(newcol);

            newcol.ColTitle = "";
            newcol.ColUnits = "";
            newcol.ColValue = "";
            newcol.Channel = dlg.strChannel;
            newcol.Type = dlg.strType;
            newcol.TypeValue = "";
            newcol.bRequired = dlg.bRequired;
            newcol.Default = dlg.strInitialValue;
            // Only the list-style types keep the dialog's TypeValue; others store "".
            if (
                newcol.Type == ScheduleColType.USERLIST
                || newcol.Type == ScheduleColType.FILELIST
                || newcol.Type == ScheduleColType.PICKLIST
                || newcol.Type == ScheduleColType.EPICKLIST
                || newcol.Type == ScheduleColType.PROCEDURELIST
                )
            {
                newcol.TypeValue = dlg.strTypeValue;
            }
            else
            {
                newcol.TypeValue = "";
            }
            // A blank description falls back to the channel name.
            newcol.Description = dlg.strDescription.Trim();
            if (newcol.Description == "")
                newcol.Description = newcol.Channel;

            if (bEdit)
            {
                page.gridData.Rows[idxRowClicked][2] = newcol.Description;
            }

            newcol.bRuntimeShow = dlg.bShowAtRuntime;
            newcol.bLock = dlg.bLock;
            newcol.bAllowEdit = true;
            newcol.bTMHide = false;
            newcol.iDecimalPoints = 0;
            if (ScheduleColDef.IsNumericColumn(newcol.Type))
            {
                newcol.iDecimalPoints = 2;
            }
			
			float f = 0;
            // A return of 0 from RDBGetHandleRead is taken as success, and the channel's decimal
            // point value is rounded to an int.
            if (RDB.RDBGetHandleRead(newcol.Channel, "Decimal Point", ref f) == 0)
            {
                newcol.iDecimalPoints = Convert.ToInt32(f);
            }
            else
            {
                newcol.iDecimalPoints = -1;// if the channel is not an RDB channel, set it to "don't edit"
            }

            // set up the undo items for properties which are changing
            if (bEdit)
            {
                // An edit records its value reformat, the column 0 change and the column
                // definition change in one batch, so one undo restores them all.
                _UndoManager.BatchBegin();

                newcol.editor = CreateCellEditor(newcol.Type, newcol.TypeValue, newcol.iDecimalPoints);

                if (ScheduleColDef.IsNumericColumn(newcol.Type) || ScheduleColDef.IsTimeColumn(newcol.Type))
                {
                    // A numeric or time value is reformatted for the new type or decimals, and the
                    // unformatted old value is kept for undo.
                    _OldValue = page.gridData.Rows[idxRowClicked].ItemArray[1];
                    string strNewValue;
                    if (ScheduleColDef.IsNumericColumn(newcol.Type))
                    {
                        strNewValue = schdata.GetFormattedNumericValue(page.gridData.Rows[idxRowClicked].ItemArray[1].ToString(), newcol.iDecimalPoints);
                    }
                    else
                    {
                        strNewValue = schdata.GetFormattedTimeText(page.gridData.Rows[idxRowClicked].ItemArray[1].ToString(), newcol.Type);
                    }
                    page.gridData.Rows[idxRowClicked][1] = strNewValue;
                    _UndoManager.Add(new ScheduleEditorUndoPropertyChange(schdata, page.gridData.Rows[idxRowClicked], page.gridData.Columns[1].ColumnName, _OldValue, strNewValue, page.TabIndex));
                }

                _OldValue = page.gridData.Rows[idxRowClicked].ItemArray[0];
                string strNewChannel = newcol.Channel;
                // On battery and battery-type schedules the undo item records the description as
                // the new column 0 value.
                if (schdata.bBattery || schdata.bBatteryType)
                {
                    strNewChannel = newcol.Description;
                }
                _UndoManager.Add(new ScheduleEditorUndoPropertyChange(schdata, page.gridData.Rows[idxRowClicked], page.gridData.Columns[0].ColumnName, _OldValue, strNewChannel, page.TabIndex));
                // A fresh clone fixes the new definition as it stands now, separate from the live
                // newcol.
                _UndoManager.Add(new ScheduleEditorUndoListRowEdit(page, idxRowClicked, oldcol, Clonable.Clone(newcol), page.TabIndex));

                _UndoManager.BatchEnd();
            }

            else
            {

                if (bAdd)
                {
                    // Row and column definition are added at the same position so their indices
                    // stay paired; the editor is created once the definition is in aryCols.
                    page.gridData.Rows.Add(newrow);
                    page.aryCols.Add(newcol);
                    newcol.editor = CreateCellEditor(newcol.Type, newcol.TypeValue, newcol.iDecimalPoints);
                }
                else
                {
                    page.gridData.Rows.InsertAt(newrow, idxRowClicked);
                    page.aryCols.Insert(idxRowClicked, newcol);
                    newcol.editor = CreateCellEditor(newcol.Type, newcol.TypeValue, newcol.iDecimalPoints);
                }

                // -1 marks an append; otherwise the insert index is recorded for undo.
                _UndoManager.Add(new ScheduleEditorUndoListAdd(page.gridData, newrow, newcol, bAdd ? -1 : idxRowClicked, page.TabIndex));

                if (ScheduleColDef.IsNumericColumn(newcol.Type))
                {
                    newrow.SetField(page.gridData.Columns[1], schdata.GetFormattedNumericValue(newcol.Default, newcol.iDecimalPoints));
                }
                else if (ScheduleColDef.IsTimeColumn(newcol.Type))
                {

                    newrow.SetField(page.gridData.Columns[1], schdata.GetFormattedTimeText(newcol.Default, newcol.Type));
                }
                else if (newcol.Default == "EMPTYSTRING")
                {
                    newrow.SetField(page.gridData.Columns[1], "");
                }
                else
                {
                    newrow.SetField(page.gridData.Columns[1], newcol.Default);
                }

                newrow.SetField(page.gridData.Columns[2], newcol.Description);

            }
            
            // Column 0 gets the channel in every mode, after the branches above.
            newrow.SetField(page.gridData.Columns[0], newcol.Channel);

            // A blank default is stored as "EMPTYSTRING"; this runs after the value cell was
            // filled, so the cell itself stays empty.
            if (newcol.Default.Trim().Length == 0)
            {
                newcol.Default = "EMPTYSTRING";
            }

            this.SetModified(true);
        }

        /// <summary>
        /// Menu command: appends a new list row.
        /// </summary>
        private void menuListAddToEnd_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddEditListPageRow(true, false);
        }

        /// <summary>
        /// Menu command: inserts a new list row before the clicked row.
        /// </summary>
        private void menuListInsertBefore_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddEditListPageRow(false, false);
        }

        /// <summary>
        /// Menu command: routes to ScheduleEditorCopy.
        /// </summary>
        private void menuListCopyRow_ItemClick(object sender, ItemClickEventArgs e)
        {
            ScheduleEditorCopy();
        }

        /// <summary>
        /// Menu command: routes to ScheduleEditorPaste.
        /// </summary>
        private void menuListPasteRow_ItemClick(object sender, ItemClickEventArgs e)
        {
            ScheduleEditorPaste();
        }

        /// <summary>
        /// Pastes one value per clipboard line into grid column 1 of consecutive list rows starting
        /// at the clicked row; the list never grows.
        /// </summary>
        private void ListPagePaste()
        {
            if ( gridViewClicked == null ) return;

            if (gridViewClicked.FocusedColumn != null)
            {
                idxColClicked = gridViewClicked.FocusedColumn.AbsoluteIndex;
                idxRowClicked = gridViewClicked.FocusedRowHandle;
            }

            if (idxColClicked == -1)
                return;


            SchedulePage page = schdata.GetPage(gridViewClicked.Name);
            
            if (page == null)
                return;
           
            string[] arrItems = GetClipboardData();
            int numRows = arrItems.Length;

            if (numRows < 1)
                return;

            // Lines past the last row are dropped. Example: 8 rows, row 6, 5 lines gives 8 - 6 = 2
            // lines pasted.
            if (idxRowClicked + numRows > page.gridData.Rows.Count)
            {
                numRows = page.gridData.Rows.Count - idxRowClicked;
            }

            string strColTypes = GetClipboardDataColumnTypes();
            string[] arrColTypes = strColTypes.Split('\t');

			bool bColumnTypesExist = strColTypes != "";

            // With no type data, one empty slot per row is made; only single-value lines fill
            // their slot below.
            if (bColumnTypesExist == false)
            {
                arrColTypes = new string[numRows];
            }

            bPastingRows = true;

            // Chooses the clipboard cell that holds the value: the second cell when a line has two
            // or more, the only cell otherwise.
            int iOffset = 1;

            string[] arrItemsToUndo = new string[numRows];
            string[] arrItemsToRedo = new string[numRows];

            int i = 0;
            string strMessage = "";
            bool bTextValue = false;
            double dValue = 0;
            for (int iRow = 0; iRow < numRows; iRow++)
            {
                string[] col = arrItems[iRow].Split('\t');

                if (col.Length > 1)
                {
                    iOffset = 1;
                }
                else
                {
                    iOffset = 0;// we are pasting a single column value - don't paste it into the Channel column
                    // On list pages types are indexed per row; a single value's type is inferred
                    // as NUM if it parses as a double, otherwise TEXT.
                    if (double.TryParse(col[0], out dValue))// if the copied value is a number
                    {
                        arrColTypes[iRow] = ScheduleColType.NUM;
                    }
                    else
                    {
                        arrColTypes[iRow] = ScheduleColType.TEXT;
                    }
                    // Any single-value line selects the list-cell wording of the error message.
                    bTextValue = true;
                }


                // The target row's type comes from the aryCols entry with the same index.
                string strCellColType = page.aryCols[idxRowClicked + i].Type;
                // The undo snapshot covers only column 1, the value column.
                arrItemsToUndo[iRow] = page.GetRowString(idxRowClicked + i, 1, 1);

                bool bPasted = true;
                if (bColumnTypesExist)// if this copy was done from a Schedule Editor, then the column types will exist
                {
                    // in this case, we need to check that the column we are pasting to is a known type
                    // and the column type of the paste also matches the type of the column we are pasting to
                    if (CanPasteColumn(arrColTypes[iRow], strCellColType))
                    {
                        // A line with too few cells is skipped without being reported.
                        if (col.Length > iOffset)
                        {
                            if (ScheduleColDef.IsTimeColumn(arrColTypes[iRow]))
                            {
                                col[iOffset] = schdata.GetTimeCellValueInSeconds(col[iOffset]);
                            }
                            if (ScheduleColDef.IsComboBoxColumn(strCellColType))
                            {
                                PasteToComboBoxCell(strCellColType, 1, idxRowClicked + i, col[iOffset], page);
                            }
                            else if (strCellColType == ScheduleColType.INT)
                            {
                                // Integer targets get the rounded value when the text parses and
                                // the raw text otherwise.
                                if (double.TryParse(col[iOffset], out dValue))
                                {
                                    gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[1], Convert.ToInt32(dValue).ToString());
                                }
                                else
                                {
                                    gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[1], col[iOffset]);
                                }
                            }
                            else if (ScheduleColDef.IsTimeColumn(strCellColType))
                            {
                                gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[1], schdata.GetFormattedTimeText(col[iOffset], strCellColType));
                            }
                            else
                            {
                                gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[1], col[iOffset]);
                            }
                        }
                    }
                    else
                    {
                        bPasted = false;
                    }

                }
                else	// schedule columns were not copied - this else case is for if we are copying data directly from Excel or Notepad, and there was no type data
                {
                    // Without type data only TEXT rows accept any text; combo rows go through the
                    // drop-list check.
                    if (strCellColType == ScheduleColType.TEXT)
                    {
                        gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[1], col[iOffset]);
                    }
                    else if (ScheduleColDef.IsComboBoxColumn(strCellColType))
                    {
                        PasteToComboBoxCell(strCellColType, 1, idxRowClicked + i, col[iOffset], page);
                    }
                    else
                    {
                        // Other rows need text that parses as a double; numeric rows get it as is,
                        // integer rows rounded, time rows reformatted, and all others report the
                        // row.
                        dValue = 0;
                        if (double.TryParse(col[iOffset], out dValue))
                        {
                            if (ScheduleColDef.IsNumericColumn(strCellColType))
                            {
                                gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[1], col[iOffset]);
                            }
                            else if (strCellColType == ScheduleColType.INT)
                            {
                                gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[1], Convert.ToInt32(dValue).ToString());
                            }
                            else if (ScheduleColDef.IsTimeColumn(strCellColType))
                            {
                                gridViewClicked.SetRowCellValue(idxRowClicked + i, gridViewClicked.Columns[1], schdata.GetFormattedTimeText(col[iOffset], strCellColType));
                            }
                            else
                            {
                                bPasted = false;
                            }
                        }
                        else
                        {
                            bPasted = false;
                        }
                    }
                }

                arrItemsToRedo[iRow] = page.GetRowString(idxRowClicked + i, 1, 1);


                // Unlike the matrix paste, every refused row is named, by its description.
                if (bPasted == false)
                {
                    strMessage += page.aryCols[idxRowClicked + i].Description + ", ";
                }

                i++;
            }

            bPastingRows = false;

            // Message choice: list-cell wording if any single value was pasted, otherwise
            // editor-sourced or outside-text wording.
            if (strMessage.Length > 0)
            {
                strMessage = strMessage.Substring(0, strMessage.Length - 2);

                if (bTextValue)
                {
                    Solution.MsgBox(Properties.Resources.SCHEDULE_CAN_NOT_PASTE_LISTCELL.Replace("{0}", strMessage));
                }
                else if (bColumnTypesExist)
                {
                    Solution.MsgBox(Properties.Resources.SCHEDULE_EDITOR_CAN_NOT_PASTE_ROW.Replace("{0}", strMessage));
                }
                else
                {
                    Solution.MsgBox(Properties.Resources.SCHEDULE_EDITOR_CAN_NOT_PASTE2_ROW.Replace("{0}", strMessage));
                }
            }

            // One undo item covers all rows from column 1, without the battery row shift and
            // without an undo batch.
            _UndoManager.Add(new ScheduleEditorUndoPaste(schdata, page.gridData, idxRowClicked, arrItemsToUndo, arrItemsToRedo, page.TabIndex, 1, false));

            this.SetModified(true);
        }

        /// <summary>
        /// Menu command: edits the clicked list row.
        /// </summary>
        private void menuListEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddEditListPageRow(false, true);
        }

    }
}
