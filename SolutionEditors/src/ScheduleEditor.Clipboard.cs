using SolutionData;
using Console.Shared;
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using System.Data;

namespace SolutionEditors
{
   /// <summary>
   /// Handles the schedule components of a monitor phase configuration
   /// The GUI elements for the schedule section are dynamically created based
   /// on the schedule section defintion, which defines the page layout, the
   /// column layout for each schedule page, and the controls that will 
   /// be created for each schedule page 
   /// </summary>
   public partial class ScheduleEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
   {
        /// <summary>
        /// Background worker thread completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BkWorker_RunWorkerCompleted(object sender,RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after any worker finishes; the worker's mode flags
            // (bCheckForDelete, bAdd, bInsert, bDelete) decide which branch applies.
            SchGridBackgroundWorker bkWorker = (sender as SchGridBackgroundWorker);

            // Pre-screen pass before deleting. A non-empty strRetMsg means the check refused the
            // delete: the message is shown, the adding/deleting flag is reset and no rows are
            // removed.
            if (bkWorker.bCheckForDelete == true)
            {
                bool bDelete = true;
                if (bkWorker.strRetMsg.Length > 0)
                {
                    bDelete = false;
                    Cursor.Current = Cursors.Default;
                    Solution.MsgBox(bkWorker.strRetMsg, MessageBoxButtons.OK, MessageBoxIcon.None, null);

                    // reset adding/deleting flag
                    SetAddingDeletingFlag(false);
                }

                // The check pass's dialog must be closed and cleared before DeleteSelectedRows
                // opens its own, because dlgProgress holds only one dialog at a time.
                dlgProgress.CloseProgressBar();
                dlgProgress = null;
                Cursor.Current  = Cursors.Default;
                bkWorker.Dispose();

                // delete rows
                if (bDelete)
                    DeleteSelectedRows();

                // Returns here so the shared close and dispose at the end of this method are not
                // run a second time on a dialog that is already null.
                return;
            }

            if (bkWorker.bAdd == true || bkWorker.bInsert == true)
            {
                dlgProgress.SetTitle(Properties.Resources.SCHEDULE_EDITOR_UPDATE_GRID);
                dlgProgress.SetValue(bkWorker.percentage);
                // Pairs with the BeginDataUpdate made before the worker started, so the grid
                // repaints once after all rows are changed.
                gridViewClicked.EndDataUpdate();
                
                // save the added rows as an undo item
                if (bkWorker.numStepsToAdd <= Console.Shared.calneNixLimits.MAX_ROWS_UNDO_REDO)
                {
                    dlgProgress.SetTitle(Properties.Resources.SCHEDULE_EDITOR_PREPARE_UNDO);

                    // Battery test and battery type test pages are flagged for the undo item.
                    bool bBatteryPage = schdata.IsBatteryTestPage(bkWorker.page.PageName) || schdata.IsBatteryTypeTestPage(bkWorker.page.PageName);
                    // Add appends at the end, so -1 is passed as the position. Insert passes the
                    // clicked row index.
                    _UndoManager.Add(new ScheduleEditorUndoMatrixAdd(schdata, bkWorker.page.gridData, bkWorker.rows, bkWorker.bAdd ? -1 : idxRowClicked, bkWorker.page.TabIndex, bBatteryPage));
                }

                // Only insert renumbers jump targets. Add appends after every existing step, so no
                // target shifts.
                if (bkWorker.bInsert == true)
                {
                    dlgProgress.SetTitle(Properties.Resources.SCHEDULE_EDITOR_UPDATE_ROWS);
                    UpdateJumpToGoToSteps(bkWorker.idxRows, bkWorker.page, false);
                }

                // reset adding/deleting flag
                SetAddingDeletingFlag(false);

                SetModified(true);          // schedule modified
            }
            else if (bkWorker.bDelete == true)
            {
                dlgProgress.SetTitle(Properties.Resources.SCHEDULE_EDITOR_UPDATE_GRID);
                dlgProgress.SetValue(bkWorker.percentage);
                gridViewClicked.EndDataUpdate();

                // reset adding/deleting flag
                SetAddingDeletingFlag(false);

                // Above the limit no undo item is recorded. menuDeleteStep_ItemClick has already
                // pushed an UndoItemNull for that case.
                if (bkWorker.numSelectedRowCount <= Console.Shared.calneNixLimits.MAX_ROWS_UNDO_REDO)
                {
                    bool bBatteryPage = schdata.IsBatteryTestPage(bkWorker.page.PageName) || schdata.IsBatteryTypeTestPage(bkWorker.page.PageName);
                    _UndoManager.Add(new ScheduleEditorUndoMatrixRemove(schdata, bkWorker.page.gridData, bkWorker.rows, bkWorker.idxRows, bkWorker.page.TabIndex, bBatteryPage));
                }

                // Deleting always renumbers, because removed rows shift every later step down.
                UpdateJumpToGoToSteps(bkWorker.idxRows, bkWorker.page, true);

                SetModified(true);          // schedule modified
            }

            // The add, insert and delete paths all end here and release the dialog, the cursor and
            // the worker.
            dlgProgress.CloseProgressBar();
            dlgProgress = null;
            Cursor.Current = Cursors.Default;
            bkWorker.Dispose();

            return;
        }

       /// <summary>
        /// background worker thread, send back a notification to update the progress bar
        /// </summary>
        private void BkWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A progress report can arrive after the dialog has been closed and set to null, so
            // the null check is needed.
            if (dlgProgress != null)
               dlgProgress.SetValue(e.ProgressPercentage);
        }

        private void menuInsertStep_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            AddSteps(false, 1);
        }

        private void menuInsetManySteps_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // -1 is passed as the step count for the "many steps" variants.
            AddSteps(false, -1);
        }

        private void menuAddStep_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            AddSteps(true, 1);
        }

        private void menuAddManySteps_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            AddSteps(true, -1);
        }

        private void menuDeleteStep_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (gridViewClicked.SelectedRowsCount == 0)
            {
                Solution.MsgBox(Properties.Resources.SCHEDULE_EDITOR_NOROWS_SELECTED_DELETE, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return;
            }

            DialogResult result = Solution.MsgBox(Properties.Resources.SCHEDULE_EDITOR_DELETE_SELECTED_ROWS, MessageBoxButtons.YesNo, MessageBoxIcon.None, null);
            if (result == DialogResult.No)
                return;

            // Pages are looked up by the grid view's Name. No page means nothing is deleted.
            SchedulePage page = schdata.GetPage(gridViewClicked.Name);
            if (page == null)
                return;

            // When too many rows are selected to undo, an UndoItemNull is pushed to clear the
            // undo/redo stack. The completion handler then records no undo item for this delete,
            // because it checks the same limit.
            if (gridViewClicked.SelectedRowsCount > Console.Shared.calneNixLimits.MAX_ROWS_UNDO_REDO)
            {
                Solution.MsgBox(Properties.Resources.SCHEDULE_EDITOR_TOO_MANY_ROWS_UNDO.Replace("{0}", Console.Shared.calneNixLimits.MAX_ROWS_UNDO_REDO.ToString()), MessageBoxButtons.OK, MessageBoxIcon.None, null);

                // clear the undo/redo stack
                _UndoManager.Add(new UndoItemNull(false, null, null, null));
            }

            // set adding, deleting flag to be true
            Cursor.Current = Cursors.WaitCursor;
            // Set here and reset in the completion handler on every path, including a refused
            // delete.
            SetAddingDeletingFlag(true);

            // Deletion takes two worker passes: this check runs first, and its completion handler
            // calls DeleteSelectedRows only if it returned no message.
            CheckRowsForDeletion(page);
        }

        /// <summary>
        /// Delete the selected rows
        /// </summary>
        private void DeleteSelectedRows()
        {
            SchedulePage page = schdata.GetPage(gridViewClicked.Name);
            if (page == null)
                return;

            // disable grid updates
            gridViewClicked.BeginDataUpdate();

            // show progress bar
            dlgProgress = new DlgProgress();
            // Progress is reported as a percentage, so max is 100.
            dlgProgress.max = 100;
            dlgProgress.StartPosition = FormStartPosition.CenterParent;
            dlgProgress.Show(SchTabCtrl);
            dlgProgress.SetTitle(Properties.Resources.SCHEDULE_EDITOR_DELETE_ROWS);

            SchGridBackgroundWorker bkWorker = new SchGridBackgroundWorker();
            bkWorker.bDelete = true;
            bkWorker.clikedView = this.gridViewClicked;
            bkWorker.page = page;
            bkWorker.schdata = schdata;
            bkWorker.idxRowClicked = idxRowClicked;
            // Stored so the completion handler can compare it against the undo limit after the
            // selection has changed.
            bkWorker.numSelectedRowCount = gridViewClicked.SelectedRowsCount;
            bkWorker.ProgressChanged += new ProgressChangedEventHandler(this.BkWorker_ProgressChanged);
            bkWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BkWorker_RunWorkerCompleted);

            // save off the rows that will be deleted
            bkWorker.rows = new DataRow[gridViewClicked.SelectedRowsCount];
            // The DataRow objects and their indexes are captured before the worker runs, because
            // removing rows shifts view indexes. The undo item needs both to restore the rows.
            bkWorker.idxRows = gridViewClicked.GetSelectedRows();
            for (int i = 0; i < bkWorker.idxRows.Length; i++)
                bkWorker.rows[i] = gridViewClicked.GetDataRow(bkWorker.idxRows[i]);

            bkWorker.RunWorkerAsync();
        }

        /// <summary>
        /// When rows get inserted or removed this method should be
        /// called, going thru the user changeable columns and updating the goto step col or
        /// eos go to step columns
        /// </summary>
        /// <param name="idxRows">index of rows that were inserted/deleted</param>
        /// <param name="page">page that was inserted/deleted</param>
        /// <param name="bDelete">true if rows were deleted</param>
        private void UpdateJumpToGoToSteps(int[] idxRows, SchedulePage page, bool bDelete)
        {
            // Indexes are sorted ascending, so idxRows[0] is the smallest. For a delete, each
            // removed index at or below the target lowers it by one. Example: rows 3 and 5
            // deleted, a goto of 7 becomes 5 and a goto of 4 becomes 3. For an insert, each entry
            // adds one when idxRows[0] is at or below the target. Example: rows {3,4} inserted, a
            // goto of 7 becomes 9.
            Array.Sort(idxRows);
            int idxGoto = 0;
            int curGoto = 0;

            // examine columns to find goto columns, and update the their row values accordingly
            for (int i = 0; i < page.aryCols.Count; i++)
            {
                if (page.aryCols[i].Type == ScheduleColType.JUMPTO)
                {
                    // The loop starts at 1, so row 0 is never renumbered. Cells that do not parse
                    // as integers are left unchanged.
                    for (int R = 1; R < page.gridData.Rows.Count; R++)
                    {
                        Boolean IsValid = int.TryParse(page.gridData.Rows[R].ItemArray[i].ToString(), out idxGoto);
                        if (IsValid)
                        {
                            curGoto = idxGoto;

                            for (int j = 0; j < idxRows.Length; j++)
                            {
                                if (bDelete)
                                {
                                    if (idxRows[j] <= idxGoto)
                                    {
                                        curGoto--;
                                    }
                                }
                                else
                                {
                                    if (idxRows[0] <= idxGoto) curGoto++;
                                }
                            }

                            // The new value is written through the clicked grid view's row at the
                            // same index R, not directly into page.gridData.
                            DataRow dr = gridViewClicked.GetDataRow(R);
                            if (dr != null)
                                dr.SetField<int>(page.gridData.Columns[i], curGoto);
                        }
                    }
                }
                else if (i > 0 && page.aryCols[i].Type == ScheduleColType.EOSGOTO)
                {
                    // An EOSGOTO cell is renumbered only when the column just before it holds a
                    // goto-step action. The i > 0 test keeps i - 1 in range.
                    for (int j = 1; j < page.gridData.Rows.Count; j++)
                    {
                        if (Sc2Fuctions.IsStepCondGotoStepAction(page.gridData.Rows[j].ItemArray[i - 1].ToString()) && int.TryParse(page.gridData.Rows[j].ItemArray[i].ToString(), out idxGoto))
                        {
                            curGoto = idxGoto;
                           
                            for (int k = 0; k < idxRows.Length; k++)
                            {
                               if (bDelete)
                               {
                                   if (idxRows[k] <= idxGoto)
                                   {
                                       curGoto--;
                                   }
                               }
                               else
                                   if (idxRows[0] <= idxGoto) curGoto++;
                            
                            }
                            
                            DataRow dr = gridViewClicked.GetDataRow(j);
                            if (dr != null) dr.SetField<int>(page.gridData.Columns[i], curGoto);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Start the background thread to pre-screen rows that will be deleted, the thread
        /// will set the flag in the SchedulePageCol when 'DeleteSelectedSteps' is called
        /// </summary>
        /// <param name="page"></param>
        private void CheckRowsForDeletion(SchedulePage page)
        {
            // show progress bar
            dlgProgress = new DlgProgress();
            dlgProgress.max = 100;
            dlgProgress.StartPosition = FormStartPosition.CenterParent;
            dlgProgress.Show(SchTabCtrl);
            dlgProgress.SetTitle(Properties.Resources.SCHEDULE_EDITOR_CHECK_DELETE);

            SchGridBackgroundWorker bkWorker = new SchGridBackgroundWorker();
            bkWorker.bCheckForDelete = true;
            bkWorker.clikedView = this.gridViewClicked;
            bkWorker.page = page;
            bkWorker.schdata = this.schdata;
            bkWorker.idxRowClicked = this.idxRowClicked;
            bkWorker.ProgressChanged += new ProgressChangedEventHandler(this.BkWorker_ProgressChanged);
            bkWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BkWorker_RunWorkerCompleted);
            bkWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Perform a copy operation based on which schedule page is seleted. If schedule notes page
        /// the RTF data/plain text data are put in the clipboard. Then load 
        /// text needed to paste the data
        /// </summary>
        private void ScheduleEditorCopy()
        {
            // The page type is taken from the selected tab index, so tab order must match page
            // order in schdata.
            string strPageType = schdata.GetPageType(SchTabCtrl.SelectedTabPageIndex);

            // list page
            if (strPageType == Console.Shared.SchedulePageType.LIST)
            {
                CopySelectedCells(true);
            }

            // matrix page
            else if (strPageType == Console.Shared.SchedulePageType.MATRIX)
            {
                CopySelectedCells(false);
            }

            // notes page
            else if (strPageType == Console.Shared.SchedulePageType.NOTE)
            {
                // Notes pages copy through the note control's own clipboard handling, not the grid
                // format.
                editNote.Copy();
            }
        }

        /// <summary>
        /// Will call clipboard data to be put in control if the tab clicked on are list/matrix pages..
        /// if notes page the note data a plain text needs to be retrieved from the clipboard data an
        /// inserted into the note control.
        /// </summary>
        private void ScheduleEditorPaste()
        {
            string strPageType = schdata.GetPageType(SchTabCtrl.SelectedTabPageIndex);

            if (strPageType == Console.Shared.SchedulePageType.NOTE)
            {
                editNote.Paste();
                return;
            }

            int iColStart = -1;
            int iColEnd = -1;
            TextEdit edit = null;

            // take care of cell editor pasting..
            if (IsCellEditorActive(ref iColStart, ref iColEnd, ref edit))
            {
                // An active cell editor takes only the first clipboard line and its first tab
                // field, replacing the current selection. Example: text "abcd", selection start 1,
                // length 2, field "X" gives "aXd".
                string[] astrClipData = GetClipboardData();
                if (astrClipData.Length > 0)
                {
                    string[] aryLine = astrClipData[0].Split(new char[] { '\t' });
                    int selStart = edit.SelectionStart;
                    int selLen = edit.SelectionLength;
                    edit.Text = edit.Text.Substring(0, selStart) + aryLine[0] + edit.Text.Substring(selStart + selLen);
                    return;
                }
            }

            // take care of list/matrix pages
            // check that information in the clipboard is compatible with destination grid
            if (strPageType == Console.Shared.SchedulePageType.LIST)
            {
                ListPagePaste();
            }

            // Only list and matrix pages take a grid paste. Other page types do nothing here.
            if (strPageType == Console.Shared.SchedulePageType.MATRIX)
            {
                MatrixPagePaste();
            }
        }

        /// <summary>
        /// Determine what Undo Should do based on which tab is selected/displayed.
        /// If user is on a list/matrix page perform the undo on whichever grid view
        /// is displayed. If on notes page perform control undo do not perform an undo
        /// on the grid view...unless there are no more control undo items to process
        /// </summary>
        private void ScheduleEditorUndo()
        {
            string strPageType = schdata.GetPageType(SchTabCtrl.SelectedTabPageIndex);
            if (strPageType == Console.Shared.SchedulePageType.LIST ||
                strPageType == Console.Shared.SchedulePageType.MATRIX ||
                strPageType == Console.Shared.SchedulePageType.FAILCONDITION)
            {
                // Fail-condition pages share the grid undo stack with list and matrix pages.
                if (_UndoManager != null) _UndoManager.UndoRedo(true, this);
            }
            else if (strPageType == Console.Shared.SchedulePageType.NOTE)
            {
                // perform note undo operation if it can undo otherwise go and try
                // and perform an undo on the grid views, which is the end of the
                // undo stack if get in here...
                //
                if (editNote.CanUndo)
                {
                    // On a notes page the note control's own undo is used first. The grid undo
                    // stack runs only once the note has nothing left to undo.
                    editNote.Undo();
                }
                else
                {
                    if (_UndoManager != null) _UndoManager.UndoRedo(true, this);
                }
            }
        }

        /// <summary>
        /// Determine what Redo Should do based on which tab is selected/displayed.
        /// If user is on a list/matrix page perform the redo on whichever grid view
        /// is displayed. If on notes page perform control redo do not perform an redo
        /// on the grid view...unless there are no more control redo items to process
        /// </summary>
        private void ScheduleEditorRedo()
        {
            string strPageType = schdata.GetPageType(SchTabCtrl.SelectedTabPageIndex);
            if (strPageType == Console.Shared.SchedulePageType.LIST ||
                strPageType == Console.Shared.SchedulePageType.MATRIX ||
                strPageType == Console.Shared.SchedulePageType.FAILCONDITION)
            {
                if (_UndoManager != null) _UndoManager.UndoRedo(false, this);
            }
            else if (strPageType == Console.Shared.SchedulePageType.NOTE)
            {
                if (editNote.CanRedo)
                {
                    editNote.Redo();
                }
                else
                {
                    if (_UndoManager != null) _UndoManager.UndoRedo(false, this);
                }
            }
        }

        private void menuMatrixCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ScheduleEditorCopy();
        }

        /// <summary>
        /// Get the selected column range 
        /// </summary>
        /// <param name="iColStart"></param>
        /// <param name="iColEnd"></param>
        /// <returns></returns>
        private bool GetSelectedColRange(ref int iColStart, ref int iColEnd)
        {
            if (gridViewClicked == null)
                return false;

            DevExpress.XtraGrid.Views.Base.GridCell[] SelectedCells = gridViewClicked.GetSelectedCells();
            if (SelectedCells.Length == 0)
                return false;

            // Returns the lowest and highest AbsoluteIndex among the selected cells. A
            // non-contiguous selection still gives the whole span between them.
            iColStart = SelectedCells[0].Column.AbsoluteIndex;
            iColEnd = SelectedCells[0].Column.AbsoluteIndex;
            for (int i = 1; i < SelectedCells.Length; i++)
            {
                if (iColStart > SelectedCells[i].Column.AbsoluteIndex)
                    iColStart = SelectedCells[i].Column.AbsoluteIndex;
                if (iColEnd < SelectedCells[i].Column.AbsoluteIndex)
                    iColEnd = SelectedCells[i].Column.AbsoluteIndex;
            }

            return true;
        }

        /// <summary>
        /// Returns true if cell editor is active..as a side effect method will also return
        /// the TextEdit object as well as the selected column range (should be 1)
        /// </summary>
        /// <param name="iColStart"></param>
        /// <param name="iColEnd"></param>
        /// <param name="edit"></param>
        /// <returns></returns>
        private bool IsCellEditorActive(ref int iColStart, ref int iColEnd, ref TextEdit edit)
        {
            if (GetSelectedColRange(ref iColStart, ref iColEnd))
            {
                // An editor counts as active only for a single selected cell: one column and one
                // row.
                if (iColStart == iColEnd && gridViewClicked.SelectedRowsCount == 1)
                {
                    edit = gridViewClicked.ActiveEditor as DevExpress.XtraEditors.TextEdit;
                    if (edit != null)
                    {
                        if (edit.IsEditorActive == true)
                        {
                            // copy from cell editor text
                            return true;
                        }
                    }
                }
            }

            return false;
        }


		/// <summary>
		/// Copy selected cells from grid to clipboard
		/// </summary>
		/// <param name="bListPage"></param>
		private void CopySelectedCells(bool bListPage)
        {
            if (gridViewClicked == null)
                return;

            if (gridViewClicked.SelectedRowsCount == 0)
                return;

            // An active cell editor copies its own text selection instead of whole cells.
            int iColStart, iColEnd;
            iColStart = iColEnd = -1;
            TextEdit edit = null;

            // copy from cell editor
            if (IsCellEditorActive(ref iColStart, ref iColEnd, ref edit))
            {
                edit.Copy();
                return;
            }

            if (GetSelectedColRange(ref iColStart, ref iColEnd) == false)
                return;

            SchedulePage page = schdata.GetPage(gridViewClicked.Name);
            if (page == null)
                return;

            StringBuilder strBldr = new StringBuilder();
            string strLineSchPageCol = "";

            int i = 0;

            // collect column types of the selected matrix columns
            if (bListPage == false)
            {
                for (i = iColStart; i <= iColEnd; i++)
                {
                    if (i == iColEnd)
                    {
                        // The matrix header lists the type of each selected column, separated by
                        // tabs. When the last selected column is EOS, the EOSCONDITION, EOSACTION,
                        // EOSGOTO and EOSIGNORETIME columns at offsets +1 to +4 are added if
                        // present. iColEnd grows with them, so their values are copied too.
                        strLineSchPageCol += page.aryCols[i].Type;

                        // optionally select EOS Condition, Action, Goto, Ignore Time
                        if (page.aryCols[i].Type == ScheduleColType.EOS)
                        {
                            if (i + 1 < page.aryCols.Count)
                                if (page.aryCols[i + 1].Type == ScheduleColType.EOSCONDITION)
                                {
                                    strLineSchPageCol += "\t" + page.aryCols[i + 1].Type;
                                    iColEnd++;
                                }

                            if (i + 2 < page.aryCols.Count)
                                if (page.aryCols[i + 2].Type == ScheduleColType.EOSACTION)
                                {
                                    strLineSchPageCol += "\t" + page.aryCols[i + 2].Type;
                                    iColEnd++;
                                }

                            if (i + 3 < page.aryCols.Count)
                                if (page.aryCols[i + 3].Type == ScheduleColType.EOSGOTO)
                                {
                                    strLineSchPageCol += "\t" + page.aryCols[i + 3].Type;
                                    iColEnd++;
                                }

                            if (i + 4 < page.aryCols.Count)
                                if (page.aryCols[i + 4].Type == ScheduleColType.EOSIGNORETIME)
                                {
                                    strLineSchPageCol += "\t" + page.aryCols[i + 4].Type;
                                    iColEnd++;
                                }

                            // Breaks because iColEnd has just been raised and the loop must not go
                            // on to the added columns.
                            break;
                        }
                    }
                    else
                        strLineSchPageCol += page.aryCols[i].Type + "\t";
                }
            }

            // The progress dialog is shown only above numRowsToShowProgressBar rows. max is the
            // row count + 1, and each row reports i + 1.
            bool bShowProgressBar = gridViewClicked.SelectedRowsCount > numRowsToShowProgressBar;
            string strBuiltInEOSSC;
            List<string> aryBuiltInEOSSC = new List<string>();

            if (bShowProgressBar == true)
            {
                dlgProgress = new DlgProgress();
                dlgProgress.max = gridViewClicked.SelectedRowsCount + 1;
                dlgProgress.StartPosition = FormStartPosition.CenterParent;
                dlgProgress.Show(SchTabCtrl);
                dlgProgress.SetTitle(Properties.Resources.SCHEDULE_EDITOR_COPYING);
            }

            DataRow[] dataRows = new DataRow[gridViewClicked.SelectedRowsCount];
            string strLine;

            int[] idxRows = gridViewClicked.GetSelectedRows();
            for (i = 0; i < gridViewClicked.SelectedRowsCount; i++)
            {
                int curRow = idxRows[i];
                dataRows[i] = gridViewClicked.GetDataRow(curRow);
                strLine = "";

                // Every column is visited, but only values inside [iColStart, iColEnd] are
                // written, tab-separated with no trailing tab.
                int colCount = dataRows[i].ItemArray.Length;
                for (int j = 0; j < colCount; j++)
                {
                    // copy schedule element values
                    if (j >= iColStart && j <= iColEnd)
                    {
                        if (j == iColEnd)
                            strLine += dataRows[i].ItemArray[j];
                        else
                            strLine += dataRows[i].ItemArray[j] + "\t";

                        // collect built-in step conditions
                        if (page.aryCols[j].Type == ScheduleColType.EOS && j < colCount - 1)
                        {
                            strBuiltInEOSSC = dataRows[i].ItemArray[j + 1].ToString();
                            if (schdata.IsBuiltInEOS(strBuiltInEOSSC))
                                aryBuiltInEOSSC.Add(schdata.GetBuiltInEOSString(strBuiltInEOSSC));
                        }
                    }
                }

                // update schedule column types
                if (bListPage)
                {
                    // On a list page the column type is taken from aryCols at the row's index, so
                    // there is one type per copied row instead of per column.
                    if (i == gridViewClicked.SelectedRowsCount - 1)
                        strLineSchPageCol += page.aryCols[curRow].Type;
                    else
                        strLineSchPageCol += page.aryCols[curRow].Type + "\t";
                }

                strBldr.AppendLine(strLine);

                if (bShowProgressBar == true)
                {
                    dlgProgress.SetValue(i + 1);
                }
            }

            if (bShowProgressBar == true)
            {
                dlgProgress.CloseProgressBar();
                dlgProgress = null;
            }

            // add schedule column types
            strBldr.AppendLine("[ColumnTypes]");
            strBldr.AppendLine(strLineSchPageCol);

            // add built-in step conditions
            if (aryBuiltInEOSSC.Count > 0)
            {
                strBldr.AppendLine("[BuiltInStepConditions]");
                for (i = 0; i < aryBuiltInEOSSC.Count; i++)
                {
                    strBldr.AppendLine(aryBuiltInEOSSC[i]);
                }
            }

            // The clipboard is replaced with plain text only. The column types travel inside that
            // text.
            Clipboard.SetText(strBldr.ToString());
        }


        private string[] GetClipboardData()
        {
            List<string> RetData = new List<string>();

            // Lines are split on '\n' and a trailing '\r' is removed, so both CRLF and LF text are
            // read the same way.
            string[] astrLines = ClipboardData.Split(new char[] { '\n' });
            for (int i = 0; i < astrLines.Length; i++)
            {
                string line = astrLines[i];
                if (line.Length > 0 && line.Substring(line.Length - 1, 1) == "\r")
                    line = line.Substring(0, line.Length - 1);

                // Reading stops at the first section marker. A last element that is empty after
                // splitting comes from the final line break and is skipped.
                if (line == "[ColumnTypes]" ||  // found schedule column type, done..
                    line == "[BuiltInStepConditions]" || // found built in step conditions, done..
                    line == "" && i == astrLines.Length - 1) // skip last element since it is a
                    break;                                  // blank created by split

                RetData.Add(line);
            }

            return RetData.ToArray();
        }

        // clipboard data is written to as:
        // <schedule lines>               
        // \n
        // [ColumnTypes]\n
        // <column types>\n
        //
        private string GetClipboardDataColumnTypes()
        {
            string[] astrLines = ClipboardData.Split(new char[] { '\n' });
            string line = "";
            string strColTypes = "";
            for (int i = 0; i < astrLines.Length; i++)
            {
                line = astrLines[i];
                // IndexOf == 0 means the line starts with the marker.
                if (line.IndexOf("[ColumnTypes]") == 0)
                {
                    // A marker on the last line has no following line, and the result stays empty.
                    if (i < astrLines.Length - 1)
                    {
                        line = astrLines[i + 1];
                        if (line.Length > 0 && line.Substring(line.Length - 1, 1) == "\r")
                            line = line.Substring(0, line.Length - 1);

                        strColTypes = line;
                        break;
                    }
                }
            }

            return strColTypes;
        }

        // clipboard data is written to as:
        // <schedule lines>               
        // \n
        // [BuiltInStepConditions]\n
        // <built-in step conditions>\n
        //
        private List<string> GetClipboardBuitinStepConditions()
        {
            string[] astrLines = ClipboardData.Split(new char[] { '\n' });
            string line = "";
            List<string> aryBuiltInStepConditions = new List<string>();
            bool bBuiltInStepConditions = false;
            for (int i = 0; i < astrLines.Length; i++)
            {
                line = astrLines[i];
                // Every non-blank line after the marker is collected, up to the end of the text.
                if (line.IndexOf("[BuiltInStepConditions]") == 0)
                {
                    bBuiltInStepConditions = true;
                }
                else if (bBuiltInStepConditions)
                {
                    if (line.Trim().Length > 0)
                        aryBuiltInStepConditions.Add(line);
                }
            }

            return aryBuiltInStepConditions;
        }

        private void menuMatrixPaste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ScheduleEditorPaste();
        }

        private bool CanPasteColumn(string strColTypeSrc, string strColTypeDest)
        {
           // The destination accepts the paste when its type is the same as the source, or when it
           // is a text, combo box, message or setpoint column.
           if (strColTypeDest == strColTypeSrc ||
               strColTypeDest == ScheduleColType.TEXT ||
               ScheduleColDef.IsComboBoxColumn(strColTypeDest) ||
               strColTypeDest == ScheduleColType.MESSAGE ||
               strColTypeDest == ScheduleColType.SETPOINT)
            {
                return true;
            }

            // Otherwise the paste is allowed only when both columns are interchangeable numeric
            // types.
            if (ScheduleColDef.IsInterchangeableNumericColumn(strColTypeSrc) &&
                ScheduleColDef.IsInterchangeableNumericColumn(strColTypeDest))
            {
                return true;
            }

            return false;
        }
    }
 }
