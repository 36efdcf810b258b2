/*
 * Helpers for the circuit monitor grid. They sort a range of rows by one column and pick a
 * per-cell editor from each row's state. They check battery IDs before circuits start, and load
 * the per-circuit test comboboxes. They also check, reserve and apply test requests through a
 * local web query, and move restart files between circuits. Grid row handles index aryCirData
 * directly, so the two must stay aligned. aryTestCbos is indexed by circuit index minus one.
 * aryDriverNames follows the order of the non-label rows, so LoadSupervisorModeDriverNames must
 * run before IsSupervisorModeDriverNameChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;
using Console.Shared;

namespace Panels.BRIRIBEX
{
    public partial class CircuitMonitorPanel : Console.ConsoleGridBase, IXmlNodeSerialize
    {
        /// <summary>
        /// Bubble-sorts grid rows iStartRow through iEndRow inclusive by the text of one column,
        /// swapping neighbours with SwapRows. Example: for rows 2..5, ArrayLen is 4, so there are
        /// three passes over the pairs (2,3), (3,4) and (4,5). Ascending on "10","x","3": the first
        /// pass swaps only "x"/"3", giving "10","3","x". The second pass swaps "10"/"3", giving
        /// "3","10","x".
        /// </summary>
        void SortColumnRange(string strColTitle, int iStartRow, int iEndRow, bool bAscending )
        {
            // An empty or one-row range needs no passes, so the grid is never read.
            if (iEndRow <= iStartRow)
                return;

            string szCell1 = "", szCell2 = "";
            GridColumn gridCurColumn;
            int compVal;

            // The column is looked up by title, and an unknown title leaves the rows untouched.
            gridCurColumn = this.gridView1.Columns[strColTitle];
            if (gridCurColumn == null)
                return;
            int ArrayLen = iEndRow - iStartRow + 1;

            compVal = 0;
            for (int iOuter = 1; iOuter < ArrayLen; ++iOuter)
            {
            for (int iInner = iStartRow; iInner < iEndRow; ++iInner)
            {
                // Both cells are re-read on every comparison because SwapRows changes the grid
                // between iterations. ToString expects a non-null cell value.
                szCell1 = gridView1.GetRowCellValue(iInner, gridCurColumn).ToString();
                szCell2 = gridView1.GetRowCellValue(iInner + 1, gridCurColumn).ToString();
                // Only results of exactly 1 or -1 cause a swap, so equal values keep their order.
                compVal = Compare(szCell1, szCell2);
                if (bAscending && compVal == 1)
                    SwapRows(iInner, iInner + 1);
                else if (!bAscending && compVal == -1)
                    SwapRows(iInner, iInner + 1);
            }
            }
        }

        /// <summary>
        /// Orders integers by value, puts any integer before any non-integer, and compares two
        /// non-integers as strings. Example: "9" vs "10" gives -1 where a text compare would put
        /// "10" first. "abc" vs "5" gives 1.
        /// </summary>
        public int Compare(string x, string y)
        {
            bool isXNumeric = int.TryParse(x,out var num1);
            bool isYNumeric = int.TryParse(y, out var num2);

            if (isXNumeric & isYNumeric)
                return num1.CompareTo(num2);
            else if (!isXNumeric && !isYNumeric)
                return x.CompareTo(y);
            else if (isXNumeric)
                return -1;
            else
                return 1;
        }

        /// <summary>
        /// Chooses the editor for each cell from that row's CI_CIRCUIT_DATA. A null editor hides
        /// the button on group label rows. Slave rows get the disabled variants, and otherwise the
        /// bBtnEnabled flag for that button decides. Row handles outside aryCirData keep the
        /// column's default editor.
        /// </summary>
        private void gridView1_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            int rowIndex = e.RowHandle;
            if (rowIndex < 0 || rowIndex >= aryCirData.Count)
                return;

            CI_CIRCUIT_DATA cirdata = aryCirData[rowIndex];

            // A check cell holding "1" shows the checked button, and any other value shows the
            // unchecked one.
            if (e.Column == this.gridView1.Columns[IDX_CHECK])
            {
                if (cirdata.bGroupLabel)
                    e.RepositoryItem = null;
                else if (gridView1.GetRowCellValue(e.RowHandle, e.Column).ToString() == "1")
                    e.RepositoryItem = cellBtnChecked;
                else
                    e.RepositoryItem = cellBtnUnchecked;
            }
            else if (e.Column == this.gridView1.Columns[IDX_BTN_START])
            {
                if (cirdata.bGroupLabel)
                    e.RepositoryItem = null;
                else if (cirdata.bSlave)
                    e.RepositoryItem = cellBtnStartDisabled;
                else if (cirdata.bBtnEnabled[BTN_START] == true)
                    e.RepositoryItem = cellBtnStart;
                else
                    e.RepositoryItem = cellBtnStartDisabled;
            }
            else if (e.Column == this.gridView1.Columns[IDX_BTN_STOP])
            {
                if (cirdata.bGroupLabel)
                    e.RepositoryItem = null;
                else if (cirdata.bSlave)
                    e.RepositoryItem = cellBtnStopDisabled;
                else if (cirdata.bBtnEnabled[BTN_STOP] == true)
                    e.RepositoryItem = cellBtnStop;
                else
                    e.RepositoryItem = cellBtnStopDisabled;

            }
            else if (e.Column == this.gridView1.Columns[IDX_BTN_PAUSE])
            {
                // Pause is also disabled for every circuit while in supervisor mode, unlike Start,
                // Stop and Next.
                if (cirdata.bGroupLabel)
                    e.RepositoryItem = null;
                else if (cirdata.bSlave || bSupervisorMode == true)
                    e.RepositoryItem = cellBtnPauseDisabled;
                else if (cirdata.bBtnEnabled[BTN_PAUSE] == true)
                    e.RepositoryItem = cellBtnPause;
                else
                    e.RepositoryItem = cellBtnPauseDisabled;

            }
            else if (e.Column == this.gridView1.Columns[IDX_BTN_NEXT])
            {
                if (cirdata.bGroupLabel)
                    e.RepositoryItem = null;
                else if (cirdata.bSlave)
                    e.RepositoryItem = cellBtnNextDisabled;
                else if (cirdata.bBtnEnabled[BTN_NEXT] == true)
                    e.RepositoryItem = cellBtnNext;
                else
                    e.RepositoryItem = cellBtnNextDisabled;

            }
            else if (e.Column == this.gridView1.Columns[IDX_BTN_DETAIL])
            {
                // Details has no enabled flag; only a slave row disables it.
                if (cirdata.bGroupLabel)
                    e.RepositoryItem = null;
                else if (cirdata.bSlave)
                    e.RepositoryItem = cellBtnDetailsDisabled;
                else
                    e.RepositoryItem = cellBtnDetails;

            }
            else if (e.Column == this.gridView1.Columns[IDX_BTN_SELTR])
            {
                // Select TR and Scan ignore bSlave and follow only their enabled flags.
                if (cirdata.bGroupLabel)
                    e.RepositoryItem = null;
                else if (cirdata.bBtnEnabled[BTN_SELTR] == true)
                    e.RepositoryItem = cellBtnSelTR;
                else
                    e.RepositoryItem = cellBtnSelTRDisabled;
            }
            else if (e.Column == this.gridView1.Columns[IDX_BTN_SCAN])
            {
                if (cirdata.bGroupLabel)
                    e.RepositoryItem = null;
                else if (cirdata.bBtnEnabled[BTN_SCAN] == true)
                    e.RepositoryItem = cellBtnScan;
                else
                    e.RepositoryItem = cellBtnScanDisabled;
            }
            else if (e.Column == this.gridView1.Columns[idxColMode + 1]) //Test
            {
                // The per-circuit combobox replaces the column editor for ordinary rows in
                // supervisor mode, and for every row once _TestFilters exists. Otherwise the
                // column keeps its default editor.
                bool bDisableCombo = bSupervisorMode && !cirdata.bGroupLabel && !cirdata.bSlave;
                if (!bDisableCombo)
                    bDisableCombo = (_TestFilters != null);

                if (bDisableCombo)
                {
                    // The list is indexed by circuit index minus one. A null entry, left by
                    // LoadCircuitFilterList for a circuit with no filter value, falls back to the
                    // default editor.
                    RepositoryItemComboBox repcbo = aryTestCbos[cirdata.iCircuitIdx - 1];
                    if (repcbo != null)
                    {
                        e.RepositoryItem = repcbo;
                    }
                }
            }
            else if (e.Column == this.gridView1.Columns[idxColMode + 2])
            {
                // View Test is disabled for slave rows and for every row in supervisor mode.
                if (cirdata.bGroupLabel)
                    e.RepositoryItem = null;
                else if (cirdata.bSlave || bSupervisorMode == true)
                    e.RepositoryItem = cellBtnViewTestDisabled;
                else
                    e.RepositoryItem = cellBtnViewTest;
            }
        }

        /// <summary>
        /// Collects the circuits that have no battery ID (empty or "None") and shows CircuitInfoDlg
        /// for them. It returns true when none qualify or the dialog ends with OK. strCirID,
        /// compared case-insensitively, picks the mode: "startcircuits" covers the checked rows,
        /// "all" covers every circuit whatever its battery, and anything else covers only the
        /// circuit idxCir.
        /// </summary>
        private bool CheckCircuitBatteryID(string strCirID, int idxCir)
        {
            string strBatName;
            List<string> aryCirIDs = new List<string>();
            List<int> aryCirIdx = new List<int>();
            List<bool> aryCirRunning = new List<bool>();
            // Circuit indices handed to the dialog but not listed in it.
            List<int> aryUnshownIdx = new List<int>();

            bool bStartingCircuit = true;

            if (string.Compare(strCirID, "startcircuits", true) == 0)
            {
                for (int index = 0; index < aryCirData.Count; ++index)
                {
                    if (aryCirData[index].bGroupLabel == true)
                        continue;

                    GridColumn cell = gridView1.Columns[CircuitMonitorPanel.IDX_CHECK];
                    if (gridView1.GetRowCellValue(index, cell).ToString() == "1")
                    {
                        strBatName = BcTS.GetCircuitChanStrValue("vsBattID", aryCirData[index].iCircuitIdx);
                        // A checked row without a battery is listed and marked running unless it
                        // is idle or complete. A checked row with a battery, and any unchecked
                        // row, goes to the unshown list.
                        if ((strBatName.Length == 0) || string.Compare(strBatName, "None", true) == 0)
                        {
                            aryCirIDs.Add(aryCirData[index].szCirID);
                            aryCirIdx.Add(aryCirData[index].iCircuitIdx);

                            string strStatus = GetStatus(index);
                            if (strStatus != STATUS_IDLE && strStatus != STATUS_COMPLETE)
                                aryCirRunning.Add(true);
                            else
                                aryCirRunning.Add(false);
                        }
                        else
                            aryUnshownIdx.Add(aryCirData[index].iCircuitIdx);
                    }
                    else
                        aryUnshownIdx.Add(aryCirData[index].iCircuitIdx);

                }
            }
            else if (string.Compare(strCirID, "all", true) == 0)
            {
                for (int index = 0; index < aryCirData.Count; ++index)
                {
                    if (aryCirData[index].bGroupLabel == true)
                        continue;

                    aryCirIDs.Add(aryCirData[index].szCirID);
                    aryCirIdx.Add(aryCirData[index].iCircuitIdx);
                    
                    string strStatus = GetStatus(index);
                    // In "all" mode only running or paused counts as running, and bStartingCircuit
                    // is cleared for the dialog.
                    if (strStatus == STATUS_RUNNING || strStatus == STATUS_PAUSED)
                        aryCirRunning.Add(true);
                    else
                        aryCirRunning.Add(false);
                }
                bStartingCircuit = false;
            }
            else
            {
                // In single mode the circuit is listed only if it lacks a battery, and always as
                // not running. Every other non-label row becomes unshown.
                strBatName = BcTS.GetCircuitChanStrValue("vsBattID", idxCir);
                if ((strBatName.Length == 0) || string.Compare(strBatName, "None", true) == 0)
                {
                    aryCirIDs.Add(strCirID);
                    aryCirIdx.Add(idxCir);
                    aryCirRunning.Add(false);
                }

                for (int index = 0; index < aryCirData.Count; ++index)
                {
                    if (aryCirData[index].bGroupLabel == false && aryCirData[index].szCirID != strCirID)
                        aryUnshownIdx.Add(aryCirData[index].iCircuitIdx);
                }
            }

            // With nothing to ask about, the caller proceeds without a dialog.
            if (aryCirIDs.Count == 0)
                return true;

            // Show the dialog.
            CircuitInfoDlg dlg = new  CircuitInfoDlg();
            // The three lists are copied index by index, so entry n of each still describes the
            // same circuit.
            for (int index = 0; index < aryCirIDs.Count; ++index)
            {
                dlg.aryCirIDs.Add(aryCirIDs[index]);
                dlg.aryCirRunning.Add(aryCirRunning[index]);
                dlg.aryCirIdx.Add(aryCirIdx[index]);
            }
            for (int index = 0; index < aryUnshownIdx.Count; ++index)
            {
                dlg.aryUnshownIdx.Add(aryUnshownIdx[index]);
            }
            dlg.bStartingCircuit = bStartingCircuit;

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return true;
            }
            return false;

        }

        private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            // Show the row number for visible rows
            if (e.Info.IsRowIndicator && e.RowHandle >= 0)
            {
                // Row handles start at 0, so the indicator shows one-based numbers. An ImageIndex
                // of -1 removes the indicator image.
                e.Info.DisplayText = (e.RowHandle + 1).ToString();
                e.Info.ImageIndex = -1;
            } 
        }

        /// <summary>
        /// Cancels editing in the focused cell for group label and slave rows. It also cancels
        /// editing for any row in the columns from IDX_CIRCUIT_ID through idxColMode, compared by
        /// absolute column index.
        /// </summary>
        private void gridView1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            GridView gridView = sender as GridView;
            int rowIndex = gridView.FocusedRowHandle;
            if (rowIndex < 0 || rowIndex >= aryCirData.Count)
                return;

            CI_CIRCUIT_DATA cirdata = aryCirData[rowIndex];
            if (cirdata.bGroupLabel || cirdata.bSlave)
            {
                // disable editing
                e.Cancel = true;
            }

            int colIndex = gridView.FocusedColumn.AbsoluteIndex;
            if (colIndex >= CircuitMonitorPanel.IDX_CIRCUIT_ID && colIndex <= idxColMode)
            {
                // disable editing
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Appends one driver name per non-label row in row order. The counter index + 1 is the
        /// one-based position among non-label rows, and it selects the circuit whose
        /// numCyclerDriver value picks the driver name. The list is not cleared first, so a second
        /// call appends a second set.
        /// </summary>
        void LoadSupervisorModeDriverNames()
        {
            int index = 0;

            for (int iCir = 0; iCir < aryCirData.Count; iCir++)
            {
                if (aryCirData[iCir].bGroupLabel == false)
                {
                    int idxSysDriver = BcTS.GetCircuitChanIntValue("numCyclerDriver", index + 1);
                    string strDrvName = BcTS.GetCircuitChanStrValue("vsSysDriverName", idxSysDriver);
                    aryDriverNames.Add(strDrvName);
                    ++index;
                }
            }
        }
        /// <summary>
        /// Compares each stored name with the current one case-insensitively and overwrites any
        /// that differ. It checks every row rather than stopping at the first change, so the list
        /// is fully refreshed when it returns true.
        /// </summary>
        bool IsSupervisorModeDriverNameChanged()
        {
            int index = 0;
            bool bRet = false;
            for (int iCir = 0; iCir < aryCirData.Count; iCir++)
            {
                if (aryCirData[iCir].bGroupLabel == false)
                {
                    int idxSysDriver = BcTS.GetCircuitChanIntValue("numCyclerDriver", index + 1);
                    string strDrvName = BcTS.GetCircuitChanStrValue("vsSysDriverName", idxSysDriver);
                    if (String.Compare(strDrvName, aryDriverNames[index], true) != 0)
                    {
                        aryDriverNames[index] = strDrvName;
                        bRet = true;
                    }
                    ++index;
                }
            }

            return bRet;
        }

        /// <summary>
        /// On the initial load, creates one read-only combobox per non-label row, appended in row
        /// order. Each later call then refills every box: a blank first item, then the entries of
        /// the picklist file named after the circuit's driver with ".pkl".
        /// </summary>
        void LoadSupervisorModeCircuitTestList(bool bInitialLoad)
        {
            if (bInitialLoad)
            {
                for (int iCir = 0; iCir < aryCirData.Count; iCir++)
                {
                    if (aryCirData[iCir].bGroupLabel == false)
                    {
                        // Create a new repository for each circuit
                        RepositoryItemComboBox cboTest = new RepositoryItemComboBox();
                        // Disabling the text editor limits the user to the listed items.
                        cboTest.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                        cboTest.SelectedValueChanged += new EventHandler(OnTest_SelectedValueChanged);

                        aryTestCbos.Add(cboTest);
                    }
                }
            }

            for (int iCir = 0; iCir < aryCirData.Count; iCir++)
            {
                if (aryCirData[iCir].bGroupLabel == false)
                {
                    int idxSysDriver = BcTS.GetCircuitChanIntValue("numCyclerDriver", aryCirData[iCir].iCircuitIdx);
                    string strDrvName = BcTS.GetCircuitChanStrValue("vsSysDriverName", idxSysDriver);
                    string strFilename = BcTS.GetCircuitChanStrValue("vsSysDriverName", idxSysDriver) + ".pkl";

                    // The box is found by circuit index minus one, so the nth combobox created
                    // above serves circuit n.
                    RepositoryItemComboBox cboTest = aryTestCbos[aryCirData[iCir].iCircuitIdx - 1];
                    cboTest.Items.Clear();
                    cboTest.Items.Add("");
                    string strPicklistDir = Console.Shared.INI.Read("", "$SUPPORTDIR\\Picklist\\", "");
                    BcTS.FillComboboxFromFile(ref cboTest, strPicklistDir + strFilename);
                }
            }
        }

        /// <summary>
        /// Builds the test comboboxes from _TestFilters outside supervisor mode. It does nothing
        /// when there are no filters.
        /// </summary>
        void LoadCircuitFilterList()
        {
            if (bSupervisorMode)
                return;

            if (_TestFilters == null)
                return;

            // Padding with nulls to the row count plus one keeps index iCircuitIdx - 1 valid
            // without creating boxes.
            while (aryTestCbos.Count < aryCirData.Count + 1)
                aryTestCbos.Add(null);

            for (int iCir = 0; iCir < aryCirData.Count; iCir++)
            {
                int iCircuitIdx = aryCirData[iCir].iCircuitIdx;
                string value = "";
                _TestFilters.Lookup(iCircuitIdx, ref value);
                // An empty lookup sets the entry to null, so CustomRowCellEdit falls back to the
                // column's default editor for that circuit.
                if (String.IsNullOrEmpty(value))
                {
                    aryTestCbos[iCircuitIdx - 1] = null;
                }
                else
                {
                    // An existing box is reused and its items are replaced. Example: the value
                    // "A\tB" yields the items A and B, with no blank entry, unlike the supervisor
                    // list.
                    RepositoryItemComboBox cboTest = aryTestCbos[iCircuitIdx - 1];
                    if (cboTest == null)
                    {
                        // Create a new repository for each circuit
                        cboTest = new TestRepositoryItemComboBox();
                        cboTest.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                        cboTest.SelectedValueChanged += new EventHandler(OnTest_SelectedValueChanged);

                        aryTestCbos[iCircuitIdx - 1] = cboTest;
                    }

                    cboTest.Items.Clear();
                    string[] aryParts = value.Split('\t');
                    foreach (string testname in aryParts)
                        cboTest.Items.Add(testname);
                }
            }
        }

        /// <summary>
        /// True when the row's strTR is non-empty, not "None", and appears case-insensitively in
        /// the comma-separated reserved list. Example: with the list "TR1,TR2", a strTR of "tr2"
        /// counts as assigned.
        /// </summary>
        bool IsTRAssigned(int idxRow)
        {
            string listtr = RDB.RDBGetHandleReadStr(_cstrTRChanName);
            string[] aryTRs = listtr.Split(',');

            string strTR = aryCirData[idxRow].strTR;

            return
                !String.IsNullOrEmpty(strTR) &&
                strTR.Equals("None", StringComparison.OrdinalIgnoreCase) == false &&
                aryTRs.Contains(strTR, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Determine if the capability to assign a test request to a circuit.
        /// </summary>
        bool CanAssignTestRequest(int idxRow, string strStatus)
        {
            // Is the "Select TR" button visible at all?
            if (!_ShowSelectTRCol)
                return false;

            // Get a list of reserved test requests from BC.  
            string listtr = RDB.RDBGetHandleReadStr(_cstrTRChanName);
            // Does BC actually return NONE?  It will retrun "None".
            if (listtr.Equals("None", StringComparison.OrdinalIgnoreCase))
                listtr = string.Empty;

            // After "None" becomes empty, Split yields one empty element. Entries are not trimmed,
            // so "TR1, TR2" yields " TR2".
            string[] aryTRs = listtr.Split(',');

            // If the circuit is assigned one, validate it.
            if (IsTRAssigned(idxRow) || !string.IsNullOrEmpty(aryCirData[idxRow].strTR))
            {
                // Look to see if vsTestRequest has been updated during a run or upon completion.
                int idxCir = BcTS.GetCircuitIndex(aryCirData[idxRow].szCirID);
                // vsTestRequest is re-read to see whether it changed. When it is empty, the
                // reserved list is empty, it is missing from the list (matched case-sensitively),
                // or it differs from the stored TR, the row's TR and description are cleared.
                string strTestRequest = BcTS.GetCircuitChanStrValue("vsTestRequest", idxCir);
                // Does BC actually return NONE?  It will return "None".
                if (strTestRequest.Equals("None", StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(listtr))
                    strTestRequest = string.Empty;

                // Has the assigned TR already been cleared?  If not, initialize it.
                if (string.IsNullOrEmpty(strTestRequest) ||
                    aryTRs.Contains(strTestRequest) == false ||
                    string.Equals(aryCirData[idxRow].strTR, strTestRequest, StringComparison.OrdinalIgnoreCase) == false)
                {
                    aryCirData[idxRow].strTR = string.Empty;
                    aryCirData[idxRow].strTRDescr = string.Empty;
                }

                // Reset the test name if it ran more than one test.
                string strTest = BcTS.GetCircuitChanStrValue("vsTestName", idxCir);
                // A different vsTestName means the circuit moved on to another test, so both the
                // row data and the grid cell are updated. szTest must be non-null here.
                if (!aryCirData[idxRow].szTest.Equals(strTest, StringComparison.OrdinalIgnoreCase))
                {
                    aryCirData[idxRow].szTest = strTest;
                    GridColumn colTest = gridView1.Columns[idxColMode + 1];
                    // The Test column's editor is cast to a combobox. AdjustTestBatteryNameCase
                    // may recase strTest before it is written to the cell.
                    RepositoryItemComboBox cboTests = (RepositoryItemComboBox)colTest.ColumnEdit;
                    AdjustTestBatteryNameCase(ref strTest, ref cboTests);
                    gridView1.SetRowCellValue(idxRow, colTest, strTest);
                }
                // A row that had a TR always returns false, even after the TR was cleared above,
                // so the button is enabled only on a later call.
                return false;
            }
            else if (strStatus != STATUS_IDLE && strStatus != STATUS_COMPLETE)
            {
                // Circuits that are neither idle nor complete cannot take a test request.
                return false;
            }

            // Enable the "Select TR" button if there are reserved test requests.
            return !string.IsNullOrEmpty(listtr);
        }

        /// <summary>
        /// Reserves the test request for this circuit through SelectTestRequest before any local
        /// change, so a failed request leaves the row untouched and only shows a message. On
        /// success it updates the row data, the Test and Specimen cells and the battery ID. It also
        /// writes five channels to the circuit and mirrors each to the circuit's INI file, then
        /// saves the specimen data, sets the rebuild flags and marks the row idle.
        /// </summary>
        void AssignTRtoCircuit(int idxRow, SelectTestRequestDlg.CIRMON_TEST_REQUEST tr)
        {
            if (tr == null)
                return;

            // Get a list of reserved test requests from BC.  
            string listtr = RDB.RDBGetHandleReadStr(_cstrTRChanName);
            // Does BC actually return NONE?  It will retrun "None".
            if (listtr.Equals("None", StringComparison.OrdinalIgnoreCase))
                listtr = string.Empty;

            string strTestTR = tr.strTest + ".sc2";
            string strTestPath = GetTRFilePath(strTestTR);
            // The schedule file path is the TableFilePath setting (default $SUPPORTDIR\Schedules)
            // plus the test name and ".sc2". It is passed to UpdateCMTestColumnCell.
            string sPath = Path.Combine(Console.Shared.INI.Read("TableFilePath", "$SUPPORTDIR\\Schedules", ""), tr.strTest + ".sc2");

            if (SelectTestRequest(tr.strBattID, aryCirData[idxRow].szCirID, tr.strTR))
            {
                aryCirData[idxRow].strTR = tr.strTR;
                aryCirData[idxRow].strTRDescr = tr.strDescr;
                UpdateCMTestColumnCell(idxRow, tr.strTest, sPath);

                // Update the Specimen ID cell
                GridColumn colTest = gridView1.Columns[idxColMode + 3];
                // The Specimen column sits three after idxColMode. Its editor is cast to a
                // combobox so the battery name can be recased to match an existing item before it
                // is stored in the cell, szSpec and tr.
                RepositoryItemComboBox cboSharedTest = (RepositoryItemComboBox)colTest.ColumnEdit;
                string strBatName = tr.strBattery;
                AdjustTestBatteryNameCase(ref strBatName, ref cboSharedTest);
                tr.strBattery = strBatName;

                gridView1.SetRowCellValue(idxRow, colTest, tr.strBattery);
                aryCirData[idxRow].szSpec = tr.strBattery;

                // Assign the battery ID to this circuit.  This will trigger the CIRCUITNAME_NEXT call.
                BcTS.SetCircuitBatteryID(aryCirData[idxRow].szCirID, tr.strBattID, "", aryCirData[idxRow].iCircuitIdx, false, false);

                // INI.Read resolves the circuit's INI file from $SUPPORTDIR and the circuit ID.
                // Every channel set below is also written there.
                string strCIR_FILE = Console.Shared.INI.Read("", "$SUPPORTDIR\\" + aryCirData[idxRow].szCirID + ".ini", "");
                BcTS.SetCircuitChannel("vsProjectName", aryCirData[idxRow].iCircuitIdx, tr.strProjectName);
                Console.Shared.INI.Write("", "vsProjectName", tr.strProjectName, strCIR_FILE);

                BcTS.SetCircuitChannel("vsTestEngineer", aryCirData[idxRow].iCircuitIdx, tr.strTestEngineer);
                Console.Shared.INI.Write("", "vsTestEngineer", tr.strTestEngineer, strCIR_FILE);

                BcTS.SetCircuitChannel("vsTestRequest", aryCirData[idxRow].iCircuitIdx, tr.strTR);
                Console.Shared.INI.Write("", "vsTestRequest", tr.strTR, strCIR_FILE);

                BcTS.SetCircuitChannel("vsTRDescription", aryCirData[idxRow].iCircuitIdx, tr.strDescr);
                Console.Shared.INI.Write("", "vsTRDescription", tr.strDescr, strCIR_FILE);

                BcTS.SetCircuitChannel("vsPTDBName", aryCirData[idxRow].iCircuitIdx, tr.strPartsDB);
                Console.Shared.INI.Write("", "vsPTDBName", tr.strPartsDB, strCIR_FILE);

                // Save the specimen ID to the selected circuit file.
                SetBatterySpecData(idxRow);

                // Update the specimen data.
                SetRebuildFlags(1, REBUILD_MODE_BATTERY);

                // Marks the row idle once the new request is fully applied.
                SetStatus(idxRow, STATUS_IDLE);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Failed to select the test request segment.  Please check the iView error log for details.");
            }
        }

        private bool QueryTestRequestExec(string sRequest, out string sResponse)
        {
            // The port comes from DacWebServerPort in ..\config.ini and defaults to 80.
            int nPort = Console.Shared.INI.ReadLong("DacWebServerPort", 80, "..\\config.ini");
            bool bRetVal = true;

            sResponse = "";

            // Call the PHP to process the request
            Uri uriAddress = new Uri(String.Format("http://localhost:{0}/QUERY_TEST_REQUEST?{1}", nPort, sRequest));
            System.Net.WebClient http = new System.Net.WebClient();

            try
            {
                sResponse = http.DownloadString(uriAddress);

                // A response containing "<atlaserr>" counts as failure but is still returned
                // through sResponse. A WebException also gives false, while other exceptions
                // propagate to the caller.
                if (sResponse.Contains("<atlaserr>"))
                    bRetVal = false;
            }
            catch (System.Net.WebException)
            {
                bRetVal = false;
            }

            return bRetVal;
        }

        private bool SelectTestRequest(string sBattID, string sCircuitID, string strTR)
        {
            // An unknown circuit returns false without sending a request.
            int iCircuitIdx = BcTS.GetCircuitIndex(sCircuitID);
            if (-1 == iCircuitIdx)
                return false;

            // Each value is escaped with Uri.EscapeDataString so spaces or '&' cannot break the
            // query; for example "A B" becomes "A%20B". The circuit index is sent, not the circuit
            // ID.
            string sRequest = string.Format("action=SELECT_SPECIMEN&serialnumber={0}&circuit={1}&tr={2}", Uri.EscapeDataString(sBattID),
                    Uri.EscapeDataString(iCircuitIdx.ToString()), Uri.EscapeDataString(strTR));
            string sResponse;

            return QueryTestRequestExec(sRequest, out sResponse);
        }

        private bool ReleaseTestRequest(string sBattID, string strTR)
        {
            // Same query shape as SelectTestRequest but with no circuit, and its response text is
            // discarded.
            string sRequest = string.Format("action=RELEASE_SPECIMEN&serialnumber={0}&tr={1}", Uri.EscapeDataString(sBattID), Uri.EscapeDataString(strTR));
            string sResponse;

            return QueryTestRequestExec(sRequest, out sResponse);
        }

        private List<int> IdleCircuits
        {
            get
            {
                // Returns row indices into aryCirData, not circuit indices, for non-label rows
                // whose battery is not running.
                List<int> ret = new List<int>();

                for (int i = 0; i < aryCirData.Count; ++i)
                {
                    if (!aryCirData[i].bGroupLabel && !IsBatteryRunning(i))
                        ret.Add(i);
                }

                return ret;
            }
        }

        private string GetRestartFilePath(string sTest, int iCirIdx, bool bFault)
        {
            // The path is $SUPPORTDIR\VXI\<test>.sc2.<circuit><postfix>. Example: test "Cycle",
            // circuit 3, fault gives VXI\Cycle.sc2.3.fault.restart.
            string sPostfix = (bFault ? ".fault.restart" : ".restart");
            string sProject;

            sProject = Path.Combine(Console.Shared.INI.Read("", "$SUPPORTDIR", ""), "VXI");
            string sFile = string.Format("{0}.sc2.{1}{2}", sTest, iCirIdx, sPostfix);
            return Path.Combine(sProject, sFile);
        }

        /// <summary>
        /// Moves a source circuit's restart files to the target circuit's names. Any existing
        /// target is deleted first because File.Move fails when the destination exists. Any
        /// exception returns false and skips the remaining moves.
        /// </summary>
        private bool MoveRestartFiles(CircuitMonitorPanel.CI_CIRCUIT_DATA cirdataSource, CircuitMonitorPanel.CI_CIRCUIT_DATA cirdataTarget)
        {
            bool bRetVal = true;
            string sTest = cirdataSource.szTest;

            try
            {
                string sSource, sDest;

                if (cirdataSource.IsMasterSchedule)
                {
                    // A master schedule has its own restart file, moved under the same test name.
                    // The schedule name from vsSysSchName then replaces the test for the regular
                    // files.
                    sSource = Console.MasterScheduleData.GetRestartFilePath(cirdataSource.szTest, cirdataSource.iCircuitIdx);
                    sDest = Console.MasterScheduleData.GetRestartFilePath(cirdataSource.szTest, cirdataTarget.iCircuitIdx);

                    if (File.Exists(sDest))
                        File.Delete(sDest);

                    if (File.Exists(sSource))
                        File.Move(sSource, sDest);

                    sTest = Console.Shared.BcTS.GetCircuitChanStrValue("vsSysSchName", cirdataSource.iCircuitIdx);
                }

                // A fault restart file is preferred over the normal one. The destination always
                // takes the normal name, so the fault suffix is dropped on the target circuit.
                sSource = GetRestartFilePath(sTest, cirdataSource.iCircuitIdx, true);
                if (!File.Exists(sSource))
                    sSource = GetRestartFilePath(sTest, cirdataSource.iCircuitIdx, false);

                if (File.Exists(sSource))
                {
                    sDest = GetRestartFilePath(sTest, cirdataTarget.iCircuitIdx, false);

                    if (File.Exists(sDest))
                        File.Delete(sDest);

                    File.Move(sSource, sDest);
                }
            }
            catch (Exception)
            {
                bRetVal = false;
            }

            return bRetVal;
        }
    }
}
