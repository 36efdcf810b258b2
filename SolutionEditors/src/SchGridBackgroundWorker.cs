using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using Console.Shared;
using SolutionData;
using SP = SolutionEditors.Properties;
using System.Threading;


namespace SolutionEditors
{
    /// <summary>
    /// Runs one schedule grid operation per run. Add or insert takes priority, then the reference
    /// check, then delete; only the first flag that is set runs.
    /// </summary>
    internal class SchGridBackgroundWorker : BackgroundWorker
    {
        public int percentage;          // Used for the ProgessFillForm so we can track progress of various operations
        public bool bAdd;               // Set to true if we are adding a row
        public bool bInsert;            // Set to true if we are inserting a row
        public bool bDelete;            // Set to true if we are deleting the selected row
        public bool bCheckForDelete;    // Check if we are deleting something that the other rows reference
        public int numStepsToAdd;       // User can add multiple rows
        public bool bUnitsRowHidden;    // If the user is hiding the units row, then the insert row position must be adjusted since the index returned 
                                        // from the grid only considers visible rows.
        public GridView clikedView;     // The row that the user has clicked on (in Control Codes Grid)
        public SchedulePage page;       // Current page in the editor with the current schedule attached
        public Schedule schdata;        // Actual schedule with the current step data
        public int[] idxRows;           // An array of indexes of where the new rows where added
        public DataRow[] rows;          // The actual new rows that were added to the grid
        public int idxRowClicked = -1;  // The row that the user has clicked on (in addition to Control Codes Grid above)
        public int numSelectedRowCount; // When deleting we need to know how many rows are selected
      
        public string strRetMsg = "";      // Either return here or the return value
    
        public SchGridBackgroundWorker()
        {
            this.WorkerReportsProgress = true;
            this.DoWork += new DoWorkEventHandler(this.SchGridBackgroundWorker_DoWork);
        }
        private void SchGridBackgroundWorker_DoWork(Object sender, DoWorkEventArgs e)
        {
            if (this.bAdd || this.bInsert)
            {
                this.AddInsertSteps();
                return;
            }

            if (this.bCheckForDelete)
            {
                this.CheckForDelete();
                return;
            }
            if (this.bDelete)
            {
                this.DeleteSteps();
                return;
            }
            
        }
            
        private void AddInsertSteps()
        {
            // We must populate the grid with defaults that are correct for the TOOLS (ie: 00:00:00 for a TIME col)
            int numColumns = this.page.gridData.Columns.Count;
            // One default per column, computed once and reused for every new row. An empty default
            // on a time column becomes zeros in that column's own format.
            string[] strDefaults = new string[numColumns];
            for (int i = 0; i < numColumns; i++)
            {
                if (page.aryCols[i].Type == ScheduleColType.TIME && page.aryCols[i].Default.Length == 0)
                    strDefaults[i] = "00:00:00";
                else if (page.aryCols[i].Type == ScheduleColType.TIMETEXT && page.aryCols[i].Default.Length == 0)
                    strDefaults[i] = "0";
                else if ((page.aryCols[i].Type == ScheduleColType.TIMETEXTFULL || page.aryCols[i].Type == ScheduleColType.STEPTIME) 
                    && page.aryCols[i].Default.Length == 0)
                    strDefaults[i] = "000:00:00.00";
                else if (Console.Shared.ScheduleColDef.IsTimeColumn(page.aryCols[i].Type))
                    strDefaults[i] = schdata.GetFormattedTimeText(page.aryCols[i].Default, page.aryCols[i].Type);
                else if (Console.Shared.ScheduleColDef.IsNumericColumn(page.aryCols[i].Type))
                    strDefaults[i] = schdata.GetFormattedNumericValue(page.aryCols[i].Default, page.aryCols[i].iDecimalPoints);
                else
                    strDefaults[i] = page.aryCols[i].Default;
            }

            // We build the item arrays manually to speed it up
            rows = new DataRow[numStepsToAdd];
            idxRows = new int[numStepsToAdd];
            for (int i = 0; i < numStepsToAdd; i++)
            {
                // Create a new row
                DataRow aNewRow = page.gridData.NewRow();
                for (int j = 0; j < numColumns; j++)
                    aNewRow.SetField<string>(page.gridData.Columns[j], strDefaults[j]);

                // Appended rows leave idxRows entries at 0; only inserts record positions.
                if (this.bAdd)
                    page.gridData.Rows.Add(aNewRow);
                else
                {
                    // When the units row is hidden, the grid index is one lower than the table
                    // index, so one is added. Each insert pushes the earlier ones down, so row i
                    // lands at base + i. For example, clicking 4 with 3 steps gives 5, 6, 7.
                    if (this.bUnitsRowHidden)
                    {
                        page.gridData.Rows.InsertAt(aNewRow, this.idxRowClicked + 1);
                        idxRows[i] = this.idxRowClicked + 1 + i;
                    }
                    else
                    {
                        page.gridData.Rows.InsertAt(aNewRow, this.idxRowClicked);
                        idxRows[i] = this.idxRowClicked + i;
                    }
                }

                rows[i] = aNewRow;
                ReportPctPropgress(i, numStepsToAdd);
            }
            // Progress is capped at 99 while working; this final 100 tells the progress form to
            // finish.
            ReportProgress(100); // Just to make sure that ProgressFillForm is closed

        }
        
        /// <summary>
        /// Report progress with an acceptable method for all intervals and totals
        /// </summary>
        /// <param name="iCurrent"></param>
        /// <param name="iTotal"></param>
        private void ReportPctPropgress(int iCurrent, int iTotal)
        {
            // Integer percent of the work done, capped at 99 so only the final report reaches 100.
            // Reports go out only when the value rises, so percentage must be reset between runs.
            int iNewPct = (iCurrent * 100) / iTotal;
            if (iNewPct >= 100)
                iNewPct = 99;
            if (iNewPct > percentage)
            {
                percentage = iNewPct;
                // Short pause so the progress form can draw each step.
                Thread.Sleep(10);// So that form draws correctly
                ReportProgress(iNewPct);
            }
        }
        /// <summary>
        /// Check to make sure that we aren't deleting things that are referenced by other rows
        /// We need to know what things are being referenced
        /// </summary>
        private void CheckForDelete()
        {
            // Reference check: results go into strRetMsg, and an empty message means the delete
            // may go ahead.
            int count = clikedView.SelectedRowsCount;
            if (count == 0)
                return;

            // Find columns we are interested in
            int iJumpToCol = -1;
            List<int> ilEOSGotoCols = new List<int>();
            // Only the last JUMPTO column is used; every EOSGOTO column is checked.
            for (int i = 0; i < page.aryCols.Count; i++)
            {
                if (page.aryCols[i].Type == ScheduleColType.JUMPTO)
                    iJumpToCol = i;
                else if (page.aryCols[i].Type == ScheduleColType.EOSGOTO)
                    ilEOSGotoCols.Add(i);
            }

            int idxRow = 0;
            string strJumpToRows = "";
            string strEOSGotoRows = "";
            string strSelRows = "";
            // Check jump and goto
            int[] idxRows = clikedView.GetSelectedRows();
            // Treats the selection as one range from its first to its last index, so rows that
            // fall between two selected rows also count as targets.
            int idxSelLow = idxRows[0];
            int idxSelHigh = idxRows[count - 1];
            // Table row 0 is skipped and selected rows are not checked as sources. Jump and goto
            // values are compared with table indexes directly.
            for (int i = 1; i < page.gridData.Rows.Count; i++)
            {
                if (i < idxSelLow || i > idxSelHigh)
                {
                    if (JumpToSelected(i, page, ref strSelRows, iJumpToCol, idxSelLow, idxSelHigh))
                    {
                        // Each referencing row is listed once; entries end with ", " so the last
                        // two characters can be trimmed later.
                        if (strJumpToRows.IndexOf(i.ToString() + ", ") == -1)
                            strJumpToRows += i.ToString() + ", ";
                    }
                    if (EOSGoToSelected(i, page, ref strSelRows, ilEOSGotoCols.ToArray(), idxSelLow, idxSelHigh))
                    {
                        if (strEOSGotoRows.IndexOf(i.ToString() + ", ") == -1)
                            strEOSGotoRows += i.ToString() + ", ";
                    }

                    ReportPctPropgress(i, page.gridData.Rows.Count);
                }
            }
            if (strSelRows.Length > 0)
            {
                // Drops the trailing ", ". A list with no comma separator holds a single row,
                // which selects the singular message.
                strSelRows = strSelRows.Substring(0, strSelRows.Length - 2);
                if (strSelRows.IndexOf(", ") == -1)
                    this.strRetMsg = string.Format(SP.Resources.SCHEDULE_EDITOR_CANNOT_DELETE_STEP_1, strSelRows);
                else
                    this.strRetMsg = string.Format(SP.Resources.SCHEDULE_EDITOR_CANNOT_DELETE_STEPS_1, strSelRows);

                // The message is built in parts: the targeted steps, the jump rows, the goto rows,
                // then a closing sentence. Each part has its own resource pair for one or many
                // rows.
                if (strJumpToRows.Length > 0)
                {
                    strJumpToRows = strJumpToRows.Substring(0, strJumpToRows.Length - 2);
                    if (strJumpToRows.IndexOf(", ") == -1)
                        this.strRetMsg += string.Format(SP.Resources.SCHEDULE_EDITOR_CANNOT_DELETE_STEP_2, strJumpToRows);
                    else
                        this.strRetMsg += string.Format(SP.Resources.SCHEDULE_EDITOR_CANNOT_DELETE_STEPS_2, strJumpToRows);

                    if (strEOSGotoRows.Length > 0)
                    {
                        strEOSGotoRows = strEOSGotoRows.Substring(0, strEOSGotoRows.Length - 2);
                        if (strEOSGotoRows.IndexOf(", ") == -1)
                            this.strRetMsg += string.Format(SP.Resources.SCHEDULE_EDITOR_CANNOT_DELETE_STEP_3, strEOSGotoRows);
                        else
                            this.strRetMsg += string.Format(SP.Resources.SCHEDULE_EDITOR_CANNOT_DELETE_STEPS_3, strEOSGotoRows);
                    }
                }
                else if (strEOSGotoRows.Length > 0)
                {
                    strEOSGotoRows = strEOSGotoRows.Substring(0, strEOSGotoRows.Length - 2);
                    if (strEOSGotoRows.IndexOf(", ") == -1)
                        this.strRetMsg += string.Format(SP.Resources.SCHEDULE_EDITOR_CANNOT_DELETE_STEP_4, strEOSGotoRows);
                    else
                        this.strRetMsg += string.Format(SP.Resources.SCHEDULE_EDITOR_CANNOT_DELETE_STEPS_4, strEOSGotoRows);
                }
                if (strSelRows.IndexOf(", ") == -1)
                    this.strRetMsg += SP.Resources.SCHEDULE_EDITOR_CANNOT_DELETE_STEP_5;
                else
                    this.strRetMsg += SP.Resources.SCHEDULE_EDITOR_CANNOT_DELETE_STEPS_5;
                return;
            }
            // Only runs when no jump or goto blocks the delete. On battery and battery-type test
            // pages, a step whose name is not numeric is an alias and cannot be deleted while
            // schedules or step conditions use it.
            if (schdata.IsBatteryTypeTestPage(page.PageName) || schdata.IsBatteryTestPage(page.PageName))
            {
                string strRows = "";
                string strAliases = "";
                for( int i = 0; i < count; i++ )
                {
                    idxRow = idxRows[i];
                    // Adds one to the selected index to reach the table row, allowing for the row
                    // at the top of the table.
                    string strStepName = page.gridData.Rows[idxRow + 1].ItemArray[0].ToString(); // First column in schedule is the Step Name
                    double res;
                    if (double.TryParse(strStepName, out res) == false)
                    {
                        if (Sc2Fuctions.IsAliasUsedByScheduleAndStepCond(strStepName))
                        {
                            strRows += (idxRow + 1) + ", ";
                            strAliases += strStepName + ", ";
                        }
                    }
                    ReportPctPropgress(i, count);
                }
                if (strRows.Length > 0)
                {
                    strRows = strRows.Substring(0, strRows.Length - 2);
                    strAliases = strAliases.Substring(0, strAliases.Length - 2);
                    if (strRows.IndexOf(", ") == -1)
                        this.strRetMsg = string.Format(SP.Resources.SCHEDULE_EDITOR_CANNOT_DELETE_ROW, strRows, strAliases);
                    else
                        this.strRetMsg = string.Format(SP.Resources.SCHEDULE_EDITOR_CANNOT_DELETE_ROWS, strRows, strAliases);
                }
            }
            ReportProgress(100); // Just to make sure that ProgressFillForm is closed
        }
        private bool JumpToSelected(int idxRow, SchedulePage page, ref string strJumpToRows, int iJumpToCol, int idxSelLow, int idxSelHigh)
        {
            // -1 means the page has no JUMPTO column.
            if (iJumpToCol == -1)
                return false;
            // Only whole-number targets inside the selected range count; other text is ignored.
            string strJump = page.gridData.Rows[idxRow].ItemArray[iJumpToCol].ToString();
            if (strJump.Length == 0)
                return false;
            int iJump;
            if (int.TryParse(strJump, out iJump) == true)
            {
                if (iJump >= idxSelLow && iJump <= idxSelHigh)
                {
                    if (strJumpToRows.IndexOf(iJump.ToString() + ", ") == -1)
                        strJumpToRows += iJump.ToString() + ", ";
                    return true;
                }
            }
            return false;
        }
        private bool EOSGoToSelected(int idxRow, SchedulePage page, ref string strEOSGotoRows, int[] aryEosGotoCols, int idxSelLow, int idxSelHigh)
        {
            bool bEosGotoRow = false;
            int iCol;
            for (int j = 0; j < aryEosGotoCols.Length; j++)
            {
                iCol = aryEosGotoCols[j];
                // The column before each EOSGOTO holds its action, and the target counts only when
                // that action is a goto-step action.
                if (!Sc2Fuctions.IsStepCondGotoStepAction(page.gridData.Rows[idxRow].ItemArray[iCol - 1].ToString()))
                    continue;
                string strEosGoto = page.gridData.Rows[idxRow].ItemArray[iCol].ToString();
                if (strEosGoto.Length == 0)
                    continue;
                int iEosGoto;
                if (int.TryParse(strEosGoto, out iEosGoto) == true)
                {
                    if (iEosGoto >= idxSelLow && iEosGoto <= idxSelHigh)
                    { 
                        if (strEOSGotoRows.IndexOf(iEosGoto.ToString() + ", ") == -1)
                            strEOSGotoRows += iEosGoto.ToString() + ", ";
                        bEosGotoRow = true;
                    }
                }
            }
            return bEosGotoRow;
        }


        private bool IsJumpToRow(int idxRow, SchedulePage page, ref string strJumpToRows, int iJumpToCol)
        {
            if (iJumpToCol == -1)
                return false;
            for (int i = 1; i < page.gridData.Rows.Count; i++)
            {
                if (i == idxRow)
                    continue;
                if (page.gridData.Rows[i].ItemArray[iJumpToCol].ToString() == idxRow.ToString())
                {
                    strJumpToRows += i.ToString() + ", ";
                    return true;
                }
            }
            return false;
        }
        private bool IsStepConditionGotoRow(int idxRow, SchedulePage page, ref string strEOSGotoRows, int[] aryEosGotoCols)
        {
            bool bEosGotoRow = false;
            int iCol;
            for (int j = 0; j < aryEosGotoCols.Length; j++)
            {
                iCol = aryEosGotoCols[j];
                if (iCol == 0)
                    continue; // Always a desc column 
                if (page.aryCols[iCol - 1].Type != ScheduleColType.EOSACTION)
                    continue; // Not a step condition column
                for (int i = 1; i < page.gridData.Rows.Count; i++)
                {
                    if (i == idxRow)
                        continue;
                    if (!Sc2Fuctions.IsStepCondGotoStepAction(page.gridData.Rows[i].ItemArray[iCol - 1].ToString()))
                        continue;
                    if (page.gridData.Rows[i].ItemArray[iCol].ToString() == idxRow.ToString())
                    {
                        if (strEOSGotoRows.IndexOf(idxRow.ToString() + ", ") == -1)
                            strEOSGotoRows += i.ToString() + ", ";
                        bEosGotoRow = true;
                    }
                }
            }
            return bEosGotoRow;
        }

        private void DeleteSteps()
        {           
            // Delete the selected rows
            // We need to handle the "special" deleting of built-in conditions
            for (int i = 0; i < this.rows.Length; i++)
            {
                // Uses the rows array set by the caller before the run, not the grid selection.
                DataRow aSelRow = this.rows[i];

                // Delete any Built-In Conditions from the ALIAS table if there is one
                for (int j = 0; j < aSelRow.ItemArray.Length; j++)
                {
                    // Any cell that holds a built-in step condition is removed from the schedule
                    // before its row is deleted.
                    if (schdata.IsBuiltInEOS(aSelRow.ItemArray[j].ToString()))
                        schdata.RemoveBuiltInStepCondition(aSelRow.ItemArray[j].ToString());
                }

                // A detached copy of each row is made before deleting, and the copies replace the
                // entries in rows, so the caller can keep the deleted values after the run.
                DataRow aNewRow = page.gridData.NewRow();       // Create a new row
                aNewRow.ItemArray = aSelRow.ItemArray.Clone() as object[];

                // Delete the old row
                aSelRow.Delete();
                rows[i] = aNewRow;
                ReportPctPropgress(i, this.rows.Length);
            }
            ReportProgress(100); // Just to make sure that ProgressFillForm is closed
        }
        
    }
}
