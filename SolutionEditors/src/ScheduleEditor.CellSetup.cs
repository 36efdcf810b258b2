/*
 * Handles the schedule editor's grid events and the dialogs that edit compound cells. A
 * right-click MouseDown stores the clicked view, row and column in shared fields and sets which
 * popup menu items are enabled; the menu handlers and AddSteps later read those fields. Before any
 * cell value changes, _OldValue is captured, either by ShowingEditor or by a setup dialog method
 * just before SetRowCellValue. SetRowCellValue raises the grid's CellValueChanged, so the
 * CellValueChanged handlers can pair that old value with the new one in an undo entry and mark the
 * schedule dirty. AddSteps hands the row insertion to a background worker while the grid is locked
 * and a progress dialog is shown.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using Microsoft.Win32;

using Console.Shared;

using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraBars;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.Data;

using SolutionData;

namespace SolutionEditors
{
    public partial class ScheduleEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
    {

        //
        //  helper function
        //
        #region Helpers
        ////////////////////////////////////////////////////////////////////////
        //  IsMouseClickOnEmptySpace
        //
        //  helper functions to input grid
        //  return true if mouse click is on the space after table
        //
        private bool IsMouseClickOnEmptySpace(MouseEventArgs e)
        {
            // figure out if the user right clicks on a row or on the empty space after the last row
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo info =
                gridViewClicked.GetViewInfo() as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo;

            // no columns: the click is on empty space
            if (info.ColumnsInfo.LastColumnInfo == null)
            {
                // No last column means the view shows no columns, so there is nothing to hit and
                // the whole click counts as empty space.
                return true;
            }
            // if x is to the right of the last column, the click is on empty space
            if (e.Location.X > (info.ColumnsInfo.LastColumnInfo.Bounds.X + info.ColumnsInfo.LastColumnInfo.Bounds.Width))
            {
                // Example: a last column at X=300 with width 80 ends at 380, so a click at X=381
                // lands in the empty area to the right.
                return true;
            }

            // if y is below the last row, the click is on empty space
            int count = info.RowsInfo.Count;
            // With no visible rows the vertical test is skipped, so a click below the headers of
            // an empty grid returns false here.
            if (count > 0)
            {
                // The last entry in RowsInfo is the lowest drawn row, so anything below its bottom
                // edge is past the end of the table.
                if (e.Location.Y > (info.RowsInfo[count - 1].Bounds.Y + info.RowsInfo[count - 1].Bounds.Height))
                {
                    return true;
                }
            }

            // The point lies inside the columns and above or on the last row.
            return false;

        }

        #endregion Helpers

        //
        //  handler just for list pages
        //
        #region List Tab specific

        private void GridListView_MouseDown(object sender, MouseEventArgs e)
        {
            // Stored in a field because the freeze and unfreeze handlers and AddSteps act on this
            // view after the popup closes.
            gridViewClicked = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            // Find the item that was clicked
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfoItem = gridViewClicked.CalcHitInfo(e.Location);
            // The row index is updated only when the click is inside a row, so a click elsewhere
            // keeps the previous row, which AddSteps later uses as the insertion point.
            if (hitInfoItem.InRow) idxRowClicked = hitInfoItem.RowHandle;
            // check if we clicked on the last column on the right
            if (hitInfoItem.Column == null)
                idxColClicked = 0;
            else
                idxColClicked = hitInfoItem.Column.AbsoluteIndex;

            // Computed for every button, but only the right-click branch uses it.
            bool isMouseClickOnEmptySpace = IsMouseClickOnEmptySpace(e);
            if (e.Button == MouseButtons.Right)
            {
                // A negative row handle means the click did not hit a data row, so the empty-space
                // menu state below applies instead.
                if (hitInfoItem.RowHandle >= 0 && !isMouseClickOnEmptySpace)
                {
                    // For battery applications, the required 'Units' rows at the top of each state
                    // cannot be deleted, moved, nor edited through the schedule's grid control
                    if (INI.IsApplicationBattery())
                    {
                        // Do not let Units rows be modified, and lock the battery schedule
                        if (schdata.bBattery)
                        {
                            // A schedule flagged as battery is fully locked, so every editing
                            // action in the list menu is turned off.
                            menuListInsertBefore.Enabled = false;
                            menuListEdit.Enabled = false;
                            menuListDelete.Enabled = false;
                            menuListMoveUp.Enabled = false;
                            menuListMoveDown.Enabled = false;
                            menuListAddToEnd.Enabled = false;
                            menuListPasteRow.Enabled = false;
                        }
                        else
                        {
                            // The Units rows are the first iBattRequiredRows handles; with
                            // iBattRequiredRows = 2, handles 0 and 1 are Units rows and cannot be
                            // edited, moved or pasted over.
                            bool bIsUnitsRow = hitInfoItem.RowHandle < schdata.iBattRequiredRows;
                            menuListInsertBefore.Enabled = !bIsUnitsRow;
                            menuListEdit.Enabled = !bIsUnitsRow;
                            menuListDelete.Enabled = !bIsUnitsRow;
                            menuListMoveUp.Enabled = !bIsUnitsRow;
                            menuListMoveDown.Enabled = !bIsUnitsRow;
                            menuListPasteRow.Enabled = !bIsUnitsRow;
                            menuListCopyRow.Enabled = true;

                            // Disable move down operation if at the last row
                            SchedulePage curPage = schdata.GetPage(gridViewClicked.Name);
                            // The last row handle is Rows.Count - 1, so there is no row below to
                            // swap with.
                            if (hitInfoItem.RowHandle >= curPage.gridData.Rows.Count - 1)
                            {
                                menuListMoveDown.Enabled = false;
                            }
                            // Disable move up operation if at the first row of this state
                            if (hitInfoItem.RowHandle == schdata.iBattRequiredRows)
                            {
                                // Handle iBattRequiredRows is the first movable row; moving it up
                                // would put it among the Units rows.
                                menuListMoveUp.Enabled = false;
                            }
                            // Only allow insert for rows after the Units rows
                            if (hitInfoItem.RowHandle >= schdata.iBattRequiredRows)
                            {
                                menuListInsertBefore.Enabled = true;    // Only allow 'add' button, if index is greater than required units amount
                            }
                        }
                    }
                    else
                    {
                        // Outside battery applications, every row may be edited, and only the move
                        // limits below depend on position.
                        menuListInsertBefore.Enabled = true;
                        menuListEdit.Enabled = true;
                        menuListDelete.Enabled = true;
                        menuListPasteRow.Enabled = true;
                        menuListAddToEnd.Enabled = true;
                        menuListCopyRow.Enabled = true;

                        // Disable move down operation if at the last row
                        SchedulePage curPage = schdata.GetPage(gridViewClicked.Name);
                        if (hitInfoItem.RowHandle >= curPage.gridData.Rows.Count - 1)
                        {
                            menuListMoveDown.Enabled = false;
                        }
                        else
                        {
                            menuListMoveDown.Enabled = true;
                        }

                        // The same iBattRequiredRows boundary is used here, so Move Up is off for
                        // the row at that handle, for example row 0 when the count is 0.
                        if (hitInfoItem.RowHandle == schdata.iBattRequiredRows)
                        {
                            menuListMoveUp.Enabled = false;
                        }
                        else
                        {
                            menuListMoveUp.Enabled = true;
                        }   
                    }
                }
                else
                {
                    // Mouse click occurred outside a row (e.g. in the empty space after the last row):
                    // only adding to the end is allowed
                    menuListInsertBefore.Enabled = false;
                    menuListEdit.Enabled = false;
                    menuListDelete.Enabled = false;
                    menuListMoveUp.Enabled = false;
                    menuListMoveDown.Enabled = false;
                    menuListPasteRow.Enabled = false;
                    // Adding to the end from empty space stays available unless the battery
                    // schedule is locked.
                    menuListAddToEnd.Enabled = !schdata.bBattery;
                    menuListCopyRow.Enabled = false;
                }

                // disable editing if solution is Online
                if (true == AppInfo.Online)
                {
                    // Being online overrides whatever was enabled above for adding, deleting,
                    // inserting, editing and moving; copy and paste keep the state set earlier.
                    menuListAddToEnd.Enabled = false;
                    menuListDelete.Enabled = false;
                    menuListInsertBefore.Enabled = false;
                    menuListEdit.Enabled = false;
                    menuListMoveUp.Enabled = false;
                    menuListMoveDown.Enabled = false;
                }

                // The && short-circuit means CanUndoRedo is never called when there is no undo
                // manager; true asks about undo, false about redo.
                bool hasUndoManager = (_UndoManager != null) ? true : false;
                menuListUndo.Enabled = hasUndoManager && _UndoManager.CanUndoRedo(true);
                menuListRedo.Enabled = hasUndoManager && _UndoManager.CanUndoRedo(false);

                // Cursor.Position is in screen coordinates, which the popup needs, whereas
                // e.Location is relative to the grid.
                popupListPage.ShowPopup(Cursor.Position);
            }
        }

        /// <summary>
        /// Records an undo entry for an edit on a list page and marks the schedule modified; the
        /// old value must already be in _OldValue.
        /// </summary>
        private void GridListView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // do nothing if pasting rows
            if (bPastingRows == true)
                return;

            string strFieldName = e.Column.FieldName;
            DevExpress.XtraGrid.Views.Grid.GridView clickedView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            SchedulePage curPage = schdata.GetPage(clickedView.Name);
            // The new value is taken as text, because both the stored grid data and the undo entry
            // use strings.
            string strValue = e.Value.ToString();
            // On list pages, row handle N corresponds to entry N of aryCols. Only rows that have
            // such a definition can be checked for numeric formatting.
            if (e.RowHandle < curPage.aryCols.Count)
            {
                if (curPage.aryCols[e.RowHandle].Type == ScheduleColType.NUM)
                {
                    // Numeric entries are reformatted to that entry's decimal places and written
                    // back into column 1 of the DataRow, so the undo entry holds the formatted
                    // text.
                    strValue = schdata.GetFormattedNumericValue(strValue, curPage.aryCols[e.RowHandle].iDecimalPoints);
                    curPage.gridData.Rows[e.RowHandle][1] = strValue;
                }
            }
            // _OldValue was set earlier by ShowingEditor or by one of the setup dialog methods;
            // the TabIndex lets the undo item find the page again.
            _UndoManager.Add(new ScheduleEditorUndoPropertyChange(schdata, curPage.gridData.Rows[e.RowHandle],
                strFieldName, _OldValue, strValue, curPage.TabIndex, 0/*columnheader*/));

            SetModified(true);
        }

        #endregion List Tab specific


        //
        //  handler just for fail condition page
        //
        #region Fail Condition Tab specific

        private void GridFailCondView_ShowingEditor(object sender, CancelEventArgs e)
        {
            // ShowingEditor fires before the in-place editor opens, so the focused value here is
            // the cell's value before the user edits it.
            DevExpress.XtraGrid.Views.Grid.GridView clickedView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            _OldValue = clickedView.GetFocusedValue();

        }

        private void GridFailCondView_MouseDown(object sender, MouseEventArgs e)
        {
            gridViewClicked = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfoItem = gridViewClicked.CalcHitInfo(e.Location);

            if (e.Button == MouseButtons.Right)
            {
                // Clear Row is offered only for a real row handle below FailConditionTab.MaxRows
                // whose cells are not already empty.
                if (hitInfoItem.RowHandle < 0 ||
                    hitInfoItem.RowHandle >= FailConditionTab.MaxRows ||
                    IsFailCondGridRowEmpty(hitInfoItem.RowHandle, gridViewClicked))
                {
                    menuFailCondClearRow.Enabled = false;
                }
                else
                {
                    menuFailCondClearRow.Enabled = true;
                }

                // The undo manager is null-checked before asking whether undo or redo is
                // available.
                bool hasUndoManager = (_UndoManager != null) ? true : false;
                menuFailCondUndo.Enabled = hasUndoManager && _UndoManager.CanUndoRedo(true);
                menuFailCondRedo.Enabled = hasUndoManager && _UndoManager.CanUndoRedo(false);
                popupFailCond.ShowPopup(Cursor.Position);
            }
        }

        /// <summary>
        /// Same undo recording as the list handler, but with no pasting check and no numeric
        /// formatting.
        /// </summary>
        private void GridFailCondView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            string strFieldName = e.Column.FieldName;
            DevExpress.XtraGrid.Views.Grid.GridView clickedView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            SchedulePage curPage = schdata.GetPage(clickedView.Name);
            string strValue = e.Value.ToString();

            _UndoManager.Add(new ScheduleEditorUndoPropertyChange(schdata, curPage.gridData.Rows[e.RowHandle],
                strFieldName, _OldValue, strValue, curPage.TabIndex, 0/*columnheader*/));

            SetModified(true);
        }

        #endregion Fail Condition Tab specific

        /// <summary>
        /// Both the schedule and the collection that holds it get the same flag, so either can
        /// report unsaved changes.
        /// </summary>
        private void SetModified(bool bModified)
        {
            schdata.IsDirty = bModified;
            schdata.Collection.IsDirty = bModified;
        }

        //
        //  handler just for notes page
        //
        #region Notes Tab specific
        private void Edit_NotePage_TextChanged(object sender, EventArgs e)
        {

            // Returns early when the schedule has no notes page.
            SchedulePage schNotesPage = schdata.GetNotePage();
            if (schNotesPage == null) return;

            // The list is rebuilt from the whole text on every change. Splitting on '\n' alone
            // leaves a trailing '\r' on lines that ended with CRLF; for example, "a\r\nb" becomes
            // "a\r" and "b".
            schNotesPage.aryNotesLines = new List<string>(editNote.Text.Split('\n'));

            SetModified(true);
        }
        #endregion Notes Tab specific


        #region Cell Setup
        /// <summary>
        /// Opens the capacity dialog on the cell's settings string; Cancel leaves both the cell and
        /// _OldValue untouched.
        /// </summary>
        private void CapacityCellSetup(ref DevExpress.XtraGrid.Views.Grid.GridView view, int col, int row, string strValue)
        {
            DlgCapacity capacityDlg = new DlgCapacity();
            capacityDlg.FormBorderStyle = FormBorderStyle.FixedDialog;
            capacityDlg.strSettings = strValue;
            if (capacityDlg.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }
            // _OldValue is set before SetRowCellValue, because that call raises CellValueChanged,
            // which reads it for the undo entry.
            _OldValue = strValue;
            view.SetRowCellValue(row, view.Columns[col], capacityDlg.strSettings);
        }
        /// <summary>
        /// Same flow as CapacityCellSetup, using the setpoint options dialog.
        /// </summary>
        private void SetpointOptionsSetup(ref DevExpress.XtraGrid.Views.Grid.GridView view, int col, int row, string strValue)
        {
            DlgSetpointOptions setOptsDlg = new DlgSetpointOptions();
            setOptsDlg.FormBorderStyle = FormBorderStyle.FixedDialog;
            setOptsDlg.strSettings = strValue;
            if (setOptsDlg.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }
            _OldValue = strValue;
            view.SetRowCellValue(row, view.Columns[col], setOptsDlg.strSettings);
        }

        /// <summary>
        /// Builds the jump-target choices for a step: every step number from 1 to the page's step
        /// count except iCurStep, with non-empty labels sorted and placed in front. Example: 4
        /// steps, current step 2, with labels "Rest" on row 1 and "Charge" on row 4, gives Charge,
        /// Rest, 1, 3, 4.
        /// </summary>
        private List<string> GetJumpToSteps(ref DevExpress.XtraGrid.Views.Grid.GridView view, int iCurStep)
        {
            List<string> lstSteps = new List<string>();
            List<string> lstStepLabels = new List<string>();
            SchedulePage curPage = schdata.GetPage(view.Name);

            for (int i = 1; i <= schdata.GetPageNumOfSteps(view.Name); i++)
            {
                if (i != iCurStep)
                {
                    lstSteps.Add(i.ToString());
                    if (curPage.bHasStepLabelCol)
                    {
                        // Step i is read from data row i; this assumes the DataTable has at least
                        // as many rows as the page's step count.
                        string strValue = curPage.gridData.Rows[i][0].ToString().Trim();
                        if (strValue.Length > 0)
                            lstStepLabels.Add(strValue);
                    }
                }
            }

            if (curPage.bHasStepLabelCol && lstStepLabels.Count > 0)
            {
                // Unlike GetStepLabelNumMap, this list keeps labels that look like integers and
                // keeps duplicate labels.
                lstStepLabels.Sort();
                for (int i = 0; i < lstStepLabels.Count; ++i)
                {
                    // Inserting at index i puts the sorted labels at the front in their sorted
                    // order.
                    lstSteps.Insert(i, lstStepLabels[i]);
                }
            }

            return lstSteps;
        }

        public Dictionary<string, int> GetStepLabelNumMap(ref DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            Dictionary<string, int> mapStepLabelNum = new Dictionary<string, int>();
            SchedulePage curPage = schdata.GetPage(view.Name);
            if (!curPage.bHasStepLabelCol)
            {
                // An empty map lets callers skip label lookups when the page has no label column.
                return mapStepLabelNum;
            }

            // Labels that parse as integers are excluded so they cannot be confused with step
            // numbers; a duplicate label stays mapped to its first step.
            for (int i = 1, val; i < curPage.gridData.Rows.Count; i++)
            {
                string strValue = curPage.gridData.Rows[i][0].ToString().Trim();
                // Step labels cannot be int values
                if (strValue.Length > 0 && !int.TryParse(strValue, out val) && !mapStepLabelNum.ContainsKey(strValue))
                {
                    // The row index is the step number, because row 0 is skipped.
                    mapStepLabelNum.Add(strValue, i);
                }
            }
            return mapStepLabelNum;
        }

        /// <summary>
        /// Edits a jump made of three adjacent columns: the target at iJumpToCol, the jump count at
        /// +1, and the counter at +2. The counter choices come from the pick list for the column
        /// type at +2.
        /// </summary>
        private void JumpSetup(ref DevExpress.XtraGrid.Views.Grid.GridView view, int iJumpToCol, int row, string strJumpTo, string strJumps, string strJumpCounter)
        {
            string[] aryCounters = schdata.GetPickListItems(schdata.GetColumnTypeValue(view.Name, iJumpToCol + 2), 0);

            DlgJumpSetup jumpDlg = new DlgJumpSetup();
            jumpDlg.FormBorderStyle = FormBorderStyle.FixedDialog;
            jumpDlg.strJumpTo = strJumpTo;
            jumpDlg.strJumps = strJumps;
            jumpDlg.strJumpCounter = strJumpCounter;
            jumpDlg.bInternalScheduleRunner = schdata.IsScheduleRunnerInteral();
            jumpDlg.iMaxSteps = schdata.GetPageNumOfSteps(view.Name);
            jumpDlg.iCurStep = row;
            jumpDlg.gridView = view;
            jumpDlg.iJumpToCol = iJumpToCol;
            jumpDlg.aryCounters = aryCounters;
            // The step list and the label map both exclude nothing else but the current row from
            // the targets, and they give the dialog both labels and numbers to offer.
            jumpDlg.lstSteps = GetJumpToSteps(ref view, row);
            jumpDlg.mapStepLabelNum = GetStepLabelNumMap(ref view);
		
            // Cancel returns before _OldValue or any cell is changed.
            if (jumpDlg.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }

            // OK to set Undo data - OK pressed
            SchedulePage curPage = schdata.GetPage(view.Name);
            // The page builds one undo string covering the jump cells, so it is captured before
            // any of the three cells are written.
            _OldValue = curPage.GetJumpUndoString(row, iJumpToCol);
            view.SetRowCellValue(row, view.Columns[iJumpToCol + 1], jumpDlg.strJumps);
            view.SetRowCellValue(row, view.Columns[iJumpToCol + 2], jumpDlg.strJumpCounter);
            // The target column is written last, after the count and the counter columns.
            view.SetRowCellValue(row, view.Columns[iJumpToCol], jumpDlg.strJumpTo);
        }

        /// <summary>
        /// Edits a step condition starting at iCol: description, condition name, action and action
        /// arguments, plus an optional ignore-time column at iCol + 4. The page is chosen by the
        /// selected tab index rather than by the view's name.
        /// </summary>
        private void StepTaskSetup(ref DevExpress.XtraGrid.Views.Grid.GridView view, int iCol, int iRow)
        {
            int idx = SchTabCtrl.SelectedTabPageIndex;
            SchedulePage page = schdata.aryPages[idx];
			
            DataRow dr = page.gridData.Rows[iRow];

            DlgStepTask stepDlg = new DlgStepTask();
            stepDlg.FormBorderStyle = FormBorderStyle.FixedDialog;
            stepDlg.Description = dr.ItemArray[iCol].ToString().Trim();
            stepDlg.CondName = dr.ItemArray[iCol + 1].ToString().Trim();
            stepDlg.Action = dr.ItemArray[iCol + 2].ToString().Trim();
            stepDlg.ActionArgs = dr.ItemArray[iCol + 3].ToString().Trim();
            // Row 0 is not a step, so the step count is the row count minus one.
            stepDlg.NumSteps = page.gridData.Rows.Count - 1;
            stepDlg.iCurStep = iRow;
            stepDlg.lstSteps = GetJumpToSteps(ref view, iRow);
            stepDlg.mapStepLabelNum = GetStepLabelNumMap(ref view);
            // The ignore-time field is used only when the column at iCol + 4 exists and has the
            // EOSIGNORETIME type.
            if ((iCol + 4 < page.aryCols.Count) && (page.aryCols[iCol + 4].Type == ScheduleColType.EOSIGNORETIME))
            {
                string strMinTime =  dr.ItemArray[iCol + 4].ToString().Trim();
                // An empty ignore time is shown as "0.0" instead of blank.
                if (strMinTime == "") strMinTime = "0.0";
                stepDlg.IgnoreTime = strMinTime;
                stepDlg.HasIgnoreTime = true;
            }
            else
            {
                stepDlg.IgnoreTime = "0.0";
                stepDlg.HasIgnoreTime = false;
            }
            stepDlg.IsBuiltInCond = schdata.IsBuiltInEOS(stepDlg.CondName);
            stepDlg.BuiltInCondition = schdata.GetBuiltInEOSEquationString(stepDlg.CondName);
            stepDlg.Parent = this;

            // Keeps the name of the built-in condition in use before the dialog opens, so that
            // after OK the code can tell whether to reuse one or remove it.
            string curEOSName = "";
            if (stepDlg.IsBuiltInCond)
            {
                curEOSName = stepDlg.CondName;
            }
            if (stepDlg.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }

            // OK to set Undo data, as OK pressed
            _OldValue = page.GetStepConditionUndoString(iRow, iCol);
            if (stepDlg.IsBuiltInCond == true)
            {
                SchStepCondition curBuiltInCond = null;

                // No built-in condition existed before, so a new one is created with a generated
                // name and added to the schedule's list. Otherwise, the existing entry is updated
                // in place.
                if (curEOSName == "")
                {
                    curBuiltInCond = new SchStepCondition();
                    curBuiltInCond.Name = schdata.GetUnitBuiltinCondName();
                    schdata.aryBuiltinStepConds.Add(curBuiltInCond);
                }
                else
                {
                    curBuiltInCond = schdata.GetBuiltInStepCondition(curEOSName);
                }

                curBuiltInCond.Label = stepDlg.BuiltInExpr;
                curBuiltInCond.Expression = stepDlg.BuiltInVCLExpr;

                // For a built-in condition, the cell holds the condition's name, not the name
                // typed in the dialog.
                view.SetRowCellValue(iRow, view.Columns[iCol + 1], curBuiltInCond.Name);
            }
            else
            {
                view.SetRowCellValue(iRow, view.Columns[iCol + 1], stepDlg.CondName);
            }
            view.SetRowCellValue(iRow, view.Columns[iCol + 2], stepDlg.Action);
            view.SetRowCellValue(iRow, view.Columns[iCol + 3], stepDlg.ActionArgs);
            if (stepDlg.HasIgnoreTime == true)
            {
                // The ignore-time cell is written only when the page has that column.
                view.SetRowCellValue(iRow, view.Columns[iCol + 4], stepDlg.IgnoreTime);
            }
            // The description column is written last.
            view.SetRowCellValue(iRow, view.Columns[iCol], stepDlg.Description);

            // Switching from a built-in condition to a named one drops the old built-in entry,
            // after the cells already point to the new name.
            if (stepDlg.IsBuiltInCond == false && curEOSName != "")
            {
                schdata.RemoveBuiltInStepCondition(curEOSName);
            }
        }
        private void ChannelCellSetup(ref DevExpress.XtraGrid.Views.Grid.GridView view, int iCol, int iRow)
        {
            // get old value first, then set new value
            string strOldValue = view.GetRowCellValue(iRow, view.Columns[iCol]).ToString();
			

            // The selected name is returned through this buffer; Capacity - 1 is passed as the
            // maximum length.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
            int bSelected = Displays.SelectChannelNameEx(strOldValue,
                                                         sb,
                                                         sb.Capacity - 1,
                                                         8u,
                       INI.IsSolutionBcTS(),
                        "");
            // The cell and _OldValue change only when the channel picker returns 1.
            if (1 == bSelected)
            {
                _OldValue = strOldValue;      // OK to set the old data into undo data - OK pressed
                view.SetRowCellValue(iRow, view.Columns[iCol], sb.ToString());
            }

        }
        #endregion Cell Setup

        //
        //  handler for schedule tab control
        //
        #region Schedule Tab Control
        private void toolTipCtrl_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Left null unless the mouse is over a data cell, so no tooltip is shown otherwise.
            DevExpress.Utils.ToolTipControlInfo info = null;

            int idx = SchTabCtrl.SelectedTabPageIndex;

            // tooltips in Schedule grid control is for Channel tab only
            if (schdata.GetPageType(idx) != SchedulePageType.MATRIX)
                return;

            // only checking for the first control for the time being, assuming that my only control is the grid control
            if (SchTabCtrl.Controls[idx].Controls[0].GetType().ToString() != "SolutionEditors.GridControlSolutionEditor")
                return;

            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfoItem =
                ((DevExpress.XtraGrid.Views.Grid.GridView)((DevExpress.XtraGrid.GridControl)SchTabCtrl.Controls[idx].Controls[0]).Views[0]).CalcHitInfo(e.ControlMousePosition);

            // make sure you're hovering over a cell
            if (hitInfoItem.InRowCell)
            {
                // The column handle and the row handle are passed to GetCellTooltip to choose the
                // text.
                int col = hitInfoItem.Column.ColumnHandle;
                int row = hitInfoItem.RowHandle;

                // row 0 is the column header, we don't do anything there
                if (row == 0)
                    return;

                // The tooltip id combines the hit-test kind and the row handle; the text comes
                // from the schedule data for this page, row and column.
                info = new DevExpress.Utils.ToolTipControlInfo(hitInfoItem.HitTest.ToString() + hitInfoItem.RowHandle, schdata.GetCellTooltip(idx, row, col));
            }


            // pass the object information back to caller if needed
            if (info != null)
                e.Info = info;
        }
        #endregion


        //
        //  handler for schedule bar manager
        //
        #region List Page Menu Click Event

        private void menuFreezeColumn_ItemClick(object sender, ItemClickEventArgs e)
        {
            // set the freeze column number to the schdata object
            // use +1 because indexes begin at 0, so +1 to get the number of columns
            if (schdata != null)
                schdata.iFreezeCol = idxColClicked + 1;

            for (int i = 0; i <= idxColClicked; i++)
            {
                gridViewClicked.Columns[i].Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
            }

            // Columns right of the clicked one are unfixed, so freezing at a lower index also
            // releases columns that were frozen before.
            for (int i = idxColClicked + 1; i < gridViewClicked.Columns.Count; i++)
            {
                gridViewClicked.Columns[i].Fixed = DevExpress.XtraGrid.Columns.FixedStyle.None;
            }
        }

        private void menuUnfreezeColumn_ItemClick(object sender, ItemClickEventArgs e)
        {
            // set the freeze column number to the schdata object
            if (schdata != null)
                schdata.iFreezeCol = 0;

            for (int i = gridViewClicked.Columns.Count - 1; i >= 0; i--)
            {
                gridViewClicked.Columns[i].Fixed = DevExpress.XtraGrid.Columns.FixedStyle.None;
            }
        }


        /// <summary>
        /// Adds numStepsToAdd rows to the clicked page, at the end when bAdd is true or before
        /// idxRowClicked otherwise. A value of -1 asks the user for the count.
        /// </summary>
        private void AddSteps(bool bAdd, int numStepsToAdd)
        {

            SchedulePage curPage = schdata.GetPage(gridViewClicked.Name);
            if (curPage == null)
                return;

            // This limit check runs before the prompt, so with -1 it compares Rows.Count - 1
            // against MAX_SCHEDULE_ROWS.
            if (curPage.gridData.Rows.Count + numStepsToAdd > calneNixLimits.MAX_SCHEDULE_ROWS)
            {
                Solution.MsgBox(Properties.Resources.SCHEDULE_EDITOR_CAN_NOT_ADD.Replace("{0}", calneNixLimits.MAX_SCHEDULE_ROWS.ToString()),
                    MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            // if numStepsToAdd == -1, we need to prompt the user to enter number
            if (numStepsToAdd == -1)
            {

                DlgAddStep dlg = new DlgAddStep();
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.bAdd = bAdd;
                // Example: with MAX_SCHEDULE_ROWS = 1000 and 990 rows, the dialog allows at most
                // 11.
                dlg.iMaxAllowToAdd = calneNixLimits.MAX_SCHEDULE_ROWS - curPage.gridData.Rows.Count + 1;
                if (dlg.ShowDialog(this) == DialogResult.Cancel)
                    return;
                numStepsToAdd = dlg.numSteps;
            }

            // if numStepsToAdd <= 0, just return
            if (numStepsToAdd <= 0)
                return;

            // too many rows to keep in the undo history: warn the user and add a null undo item
            if (numStepsToAdd > calneNixLimits.MAX_ROWS_UNDO_REDO)
            {
                Solution.MsgBox(Properties.Resources.SCHEDULE_EDITOR_TOO_MANY_ROWS_UNDO.Replace("{0}", calneNixLimits.MAX_ROWS_UNDO_REDO.ToString()),
                    MessageBoxButtons.OK, MessageBoxIcon.None);
                // The null undo item is added before the rows, and the user is warned that the
                // addition is too large for undo history.
                _UndoManager.Add(new UndoItemNull(false, null));
            }

            // now we just need to add the rows
            SetAddingDeletingFlag(true);
            Cursor.Current = Cursors.WaitCursor;

            // the 'Units' row is hidden on battery test and battery type test pages
            bool bUnitsRowHidden = false;
            // The worker is told whether the Units row is hidden, which is the case on battery
            // test and battery type test pages.
            if (schdata.IsBatteryTestPage(curPage.PageName) || schdata.IsBatteryTypeTestPage(curPage.PageName))
            {
                bUnitsRowHidden = true;
            }

            dlgProgress = new DlgProgress();
            dlgProgress.max = 100;
            dlgProgress.StartPosition = FormStartPosition.CenterParent;
            // The progress dialog is shown without blocking and is owned by the tab control; the
            // worker reports progress on a 0 to 100 scale.
            dlgProgress.Show(SchTabCtrl);
            dlgProgress.SetTitle(Properties.Resources.SCHEDULE_EDITOR_ADD_INSERT_ROWS);
            // Suspends view updates while the worker changes the page's DataTable. This method
            // returns right after RunWorkerAsync, so the lock and the data update are still in
            // effect when it returns.
            gridViewClicked.BeginDataUpdate();

            SchGridBackgroundWorker bkWorker = new SchGridBackgroundWorker();
            bkWorker.bAdd = bAdd;
            // When bAdd is false, the worker inserts at idxRowClicked instead of appending.
            if (!bAdd)
                bkWorker.bInsert = true;
            bkWorker.numStepsToAdd = numStepsToAdd;
            bkWorker.clikedView = gridViewClicked;
            bkWorker.page = curPage;
            bkWorker.schdata = schdata;
            bkWorker.bUnitsRowHidden = bUnitsRowHidden;
            bkWorker.idxRowClicked = idxRowClicked;
            bkWorker.ProgressChanged += new ProgressChangedEventHandler(BkWorker_ProgressChanged);
            bkWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BkWorker_RunWorkerCompleted);
            // Progress and completion are handled by BkWorker_ProgressChanged and
            // BkWorker_RunWorkerCompleted, which are subscribed just above.
            bkWorker.RunWorkerAsync();

        }


        // To lock the grid, must be called before calling BeginDataUpdate, so that the backend and the user don't interfere with each other
        private void SetAddingDeletingFlag(bool bBusy)
        {
            // bAddingDeleting marks an add or delete in progress, and the clicked view is
            // read-only while it is true.
            bAddingDeleting = bBusy;
            gridViewClicked.OptionsBehavior.Editable = !bBusy;
        }


        #endregion List Page Menu Click Event

    }
}
