/*
 * Runs the circuit grid's run control: it picks, creates, views and downloads a battery spec for
 * each row, handles the per-row Start, Stop, Pause, Next, Detail, test-request and Scan buttons,
 * applies the toolbar buttons to the checked rows, and refreshes channel values and button states.
 * Commands leave in one of two ways: as text packets through Mailbox.Send, mostly to
 * "Data_Engine", or as a "Pending EU" value written to a circuit's control channel through RDB.
 * The code uses the same row number to index aryCirData and the grid, and walks aryCirData
 * alongside data.Rows. The bBtnEnabled flags that UpdateButtonStatus sets decide which button
 * clicks GridButtonClicked acts on. Starting many circuits is split across threads: a background
 * thread calls the UI thread once per checked row, then waits on _MSStartWait, which StartTest
 * resets when it sends a master schedule CheckRestart.
 */
using Console;
using Console.Shared;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms; 

namespace Panels.BRIRIBEX
{
    public partial class CircuitMonitorPanel : ConsoleGridBase, IXmlNodeSerialize
    {
        /// <summary>
        /// Scans a schedule file for the lines between the start and end EOS markers and sends one
        /// "Update EOS &lt;name&gt; &lt;value&gt;" packet to Data_Engine per usable line. For
        /// example, "Step1;a;b;x&gt;5" gives step "Step1" and value "x&gt;5", the text after the
        /// last ';' of the remainder. "Step1;x" is skipped, because the remainder "x" contains no
        /// ';'.
        /// </summary>
        private void UpdateTestStepCondition(string strSchFile)
        {
            StreamReader sr = null;
            // If the file cannot be opened, the exception is swallowed and sr stays null, so the
            // method returns without sending anything.
            try
            {
                sr = new StreamReader(strSchFile);
            }
            catch
            { }
            if (sr == null)
            {
                return;
            }
            bool bStartEOS = false;
            while(!sr.EndOfStream)
            {
                string strLine = sr.ReadLine();
                string strLower = strLine.ToLower();
                // Markers are matched on a lower-cased copy, so their case in the file does not
                // matter; the marker line itself is never parsed as a condition.
                if (!bStartEOS && strLower.Contains("[starteosconditions]"))
                {
                    bStartEOS = true;
                    continue;
                }
                if (bStartEOS)
                {
                    // Reading stops at the end marker; without one, every following line up to end
                    // of file is treated as a condition.
                    if (strLower.Contains("[endeosconditions]"))
                    {
                        break;
                    }
                    int idx = strLine.IndexOf(";");
                    if (idx != -1)
                    {
                        string strStepName = strLine.Substring(0, idx);
                        // The remainder is trimmed before the last ';' is looked for, but the
                        // value taken after that ';' is not trimmed itself.
                        strLine = strLine.Substring(idx+1).Trim();
                        idx = strLine.LastIndexOf(";");
                        if (idx != -1)
                        {
                            strLine = strLine.Substring(idx + 1);
                            StringBuilder sbEosName = new StringBuilder(256);
                            // The native call writes the adjusted EOS name into sbEosName and
                            // receives the builder's 256-character capacity as the buffer limit.
                            ConsoleNativeUtil.FixupEOSName(strSchFile, strStepName, sbEosName, sbEosName.Capacity);
                            string strPkt = string.Format("Update EOS {0} {1}", sbEosName.ToString(), strLine);
                            Mailbox.Send(MailBoxSentBy, "Data_Engine", strPkt);
                        }
                    }
                }
            }
            sr.Close();
        }
        /// <summary>
        /// Handles a pick in the battery combo (column idxColMode + 3). The combo holds real spec
        /// names plus command entries for new, view, edit and download. A command entry never stays
        /// in the cell: every branch writes back either circuitData.szSpec or the newly chosen
        /// name. When a branch leaves bNeedConfirmSpec set, CheckCircuitBatteryID runs at the end.
        /// Paths that do not return early finish with SetDirtyForSolutionBuilder.
        /// </summary>
        protected virtual void OnBattery_SelectedValueChanged(object sender, EventArgs e)
        {
            ComboBoxEdit ce = (ComboBoxEdit)sender;
            // The row being edited is taken as the first selected grid row, so at least one row
            // must be selected when this fires.
            int iRow = gridView1.GetSelectedRows()[0];
            GridColumn gridCol = gridView1.Columns[idxColMode + 3];
            CI_CIRCUIT_DATA circuitData = aryCirData[iRow];
            string strSpec = ce.EditValue.ToString();
            bool bBatteryRunning = IsBatteryRunning(iRow);
            bool bCctRunning = GetStatus(iRow) == STATUS_RUNNING;
            bool bNeedConfirmSpec = false;
            // A new battery is refused while this row's battery is running or a test request is
            // assigned; the cell is then put back to the current spec.
            if (strSpec == Resource1.CIRMON_NEW_BATTERY)
            {
                if (bBatteryRunning)
                {
                    gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
                    XtraMessageBox.Show(Resource1.CIRMON_CANNOT_CREATE_BATT);
                }
                else if (IsTRAssigned(iRow))
                {
                    gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
                    XtraMessageBox.Show(Resource1.CIRMON_CANNOT_SWITCH_BATT_TR);
                }
                else
                {
                    NewBatteryDlg dlgNew = new NewBatteryDlg();
                    if (dlgNew.ShowDialog() == DialogResult.OK)
                    {
                        circuitData.szSpec = dlgNew.strBattName;

                        SetRebuildFlags(1, REBUILD_MODE_BATTERY);

                        gridView1.SetRowCellValue(iRow, gridCol, dlgNew.strBattName);
                        SetBatterySpecData(iRow);
                        ViewBattery(dlgNew.strBattName, false, iRow);
                        // After a spec change the circuit's battery ID is set to "None".
                        // bNeedConfirmSpec then makes CheckCircuitBatteryID run at the end of the
                        // handler.
                        BcTS.SetCircuitBatteryID(circuitData.szCirID, "None", "", circuitData.iCircuitIdx, true, false);
                        bNeedConfirmSpec = true;
                    }
                    else
                    {
                        gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
                    }
                }
            }
            else if (strSpec == Resource1.CIRMON_VIEW_BATTERY)
            {
                // View passes true as ViewBattery's second argument, where new and edit pass
                // false. The command text is replaced by the current spec afterwards.
                ViewBattery(circuitData.szSpec, true,iRow);
                gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
            }
            else if (strSpec == Resource1.CIRMON_EDIT_BATTERY)
            {
                // Receives, through the ref argument, the ID of the running circuit that uses this
                // spec, so it can be named in the message.
                string strRunningCircuit = "";
                if (bBatteryRunning)
                {
                    XtraMessageBox.Show(Resource1.CIRMON_CANNOT_EDIT_BATT);
                }
                else if (IsBatteryUsedByRunningCircuit(circuitData.szSpec, ref strRunningCircuit))
                {
                    XtraMessageBox.Show(string.Format(Resource1.CIRMON_BATT_RUNNING2, circuitData.szSpec, strRunningCircuit));
                }
                else
                {
                    ViewBattery(circuitData.szSpec, false, iRow);
                }
                // Whichever edit branch ran, the cell goes back to the spec name rather than the
                // command entry.
                gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
            }
            else if (strSpec == Resource1.CIRMON_DOWNLOAD)
            {
                if (bBatteryRunning)
                {
                    XtraMessageBox.Show(Resource1.CIRMON_CANNOT_DOWNLOAD_BATT);
                    gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
                }
                else if(IsTRAssigned(iRow))
                {
                    XtraMessageBox.Show(Resource1.CIRMON_CANNOT_SWITCH_BATT_TR);
                    gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
                }
                else
                {
                    DownloadLabCentralFileDlg dlgDnld = new DownloadLabCentralFileDlg();
                    dlgDnld.strFileType = "Specimen";
                    dlgDnld.parenCtrl = this;
                    if (dlgDnld.ShowDialog() == DialogResult.OK)
                    {
                        string strFile = dlgDnld.strSelectedFile;
                        // Drops everything up to and including the first backslash of the selected
                        // name and keeps the rest as a path under the Specimen support folder. For
                        // example, "Lab\Sub\B1.sc2" becomes "Sub\B1.sc2", and the bare name
                        // becomes "B1.sc2".
                        int idx = strFile.IndexOf("\\");
                        if (idx != -1)
                        {
                            strFile = strFile.Substring(idx + 1);
                        }
                        // An empty name after stripping means nothing usable was chosen, so the
                        // cell is restored and the handler returns.
                        if (strFile.Length == 0)
                        {
                            gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
                            return;
                        }
                        string strFileNameOnly = strFile;
                        idx = strFileNameOnly.LastIndexOf("\\");
                        if (idx != -1)
                        {
                            strFileNameOnly = strFileNameOnly.Substring(idx + 1);
                        }
                        string strSupportDir = INI.Read("", "$SUPPORTDIR\\Specimen", "");
                        string strFullPath = strSupportDir + "\\" + strFile;
                        string strSupportDirWithFileName = strSupportDir;
                        // If the exact target file already exists, the user is asked whether to
                        // overwrite it; answering No restores the cell and returns.
                        if(File.Exists(strFullPath))
                        {
                            if(XtraMessageBox.Show(string.Format(Resource1.DOWNLOAD_FILE_EXIST, dlgDnld.strSelectedFile), AppInfo.Name, MessageBoxButtons.YesNo)
                                == DialogResult.No)
                            {
                                gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
                                return;
                            }
                        }
                        else if (Directory.Exists(strSupportDir) && FileExistsInFolder(strSupportDir, strFileNameOnly, ref strSupportDirWithFileName))
                        {
                            XtraMessageBox.Show(string.Format(Resource1.DOWNLOAD_FILENAME_EXIST, strFile, strSupportDirWithFileName), AppInfo.Name, MessageBoxButtons.OK);
                            gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
                            return;
                        }

                        // The full path's parent folder is taken, so a subfolder carried in the
                        // downloaded name (such as "Sub") is created before the download.
                        idx = strFullPath.LastIndexOf("\\");
                        if(idx != -1)
                        {
                            strSupportDir = strFullPath.Substring(0, idx);
                        }
                        Directory.CreateDirectory(strSupportDir);
                        DownloadLabCentralFile(dlgDnld, strFullPath);

                        // Strips a ".sc2" extension, matched case-insensitively, to get the spec
                        // name; "B1.SC2" gives "B1". A name of exactly four characters is left as
                        // it is.
                        if (strFileNameOnly.Length > 4 && strFileNameOnly.Substring(strFileNameOnly.Length - 4).ToLower() == ".sc2")
                        {
                            strFileNameOnly = strFileNameOnly.Substring(0, strFileNameOnly.Length - 4);
                        }

                        RepositoryItemComboBox riCombo = (RepositoryItemComboBox)gridCol.ColumnEdit;
                        // The name and the combo's repository item are passed by ref, so
                        // strFileNameOnly may be rewritten before the duplicate check below.
                        AdjustTestBatteryNameCase(ref strFileNameOnly, ref riCombo);
                        // IsBatteryUsed shows its own message when another row already uses the
                        // name; the cell and spec then stay unchanged, though the rebuild flags
                        // below are still set.
                        if (IsBatteryUsed(strFileNameOnly, iRow))
                        {
                            gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
                        }
                        else
                        {
                            gridView1.SetRowCellValue(iRow, gridCol, strFileNameOnly);
                            circuitData.szSpec = strFileNameOnly;
                            BcTS.SetCircuitBatteryID(circuitData.szCirID, "None", "", circuitData.iCircuitIdx, true, false);
                            bNeedConfirmSpec = true;

                            /// Sets the battery information
                            SetBatterySpecData(iRow);
                        }

                        SetRebuildFlags(1, REBUILD_MODE_BATTERY);
                    }
                    else
                    {
                        // Cancelling the download dialog restores the cell and returns before
                        // SetDirtyForSolutionBuilder.
                        gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
                        return;
                    }
                }
            }
            else if (bCctRunning)
            {
                gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
                XtraMessageBox.Show(Resource1.CIRMON_CANNOT_SWITCH_BATT);
            }
            else if(IsTRAssigned(iRow))
            {
                gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
                XtraMessageBox.Show(Resource1.CIRMON_CANNOT_SWITCH_BATT_TR);
            }
            else
            {
                // The chosen spec is stored, the row's battery data is set from it, and the
                // battery ID is set to "None", the same as after new and download.
                circuitData.szSpec = strSpec;
                SetBatterySpecData(iRow);
                BcTS.SetCircuitBatteryID(circuitData.szCirID, "None", "", circuitData.iCircuitIdx, true, false);
                // An empty pick clears the battery, so there is no ID to confirm.
                if (strSpec != "")
                {
                    bNeedConfirmSpec = true;
                }
                string strBatteryType = INI.Read("BatteryType", "", "");
                // Clearing the battery when the INI BatteryType is "Pack" (in any case) also sets
                // the circuit's numCellPack channel to 0.
                if (strSpec == "" && string.Compare(strBatteryType, "Pack", true) == 0)
                {
                    BcTS.SetCircuitChanInt("numCellPack", circuitData.iCircuitIdx, 0);
                }
                gridView1.SetRowCellValue(iRow, gridCol, circuitData.szSpec);
            }
            if(bNeedConfirmSpec)
            {
                CheckCircuitBatteryID(circuitData.szCirID, circuitData.iCircuitIdx);
            }
            SetDirtyForSolutionBuilder();
        }
        /// <summary>
        /// Returns true for the first row other than the given one whose spec equals strBattName,
        /// after showing a message with that row's circuit ID and 1-based row number. The
        /// comparison is case-sensitive, so "B1" and "b1" count as different names.
        /// </summary>
        bool IsBatteryUsed(string strBattName, int row)
        {
            for (int i = 0; i < aryCirData.Count; i++)
            {
                if (i != row && string.Compare(strBattName, aryCirData[i].szSpec) == 0)
                {
                    XtraMessageBox.Show(string.Format(Resource1.CIRMON_BATT_USED, strBattName, aryCirData[i].szCirID, i + 1));
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Searches strPath and its direct subfolders, but no deeper, for a file whose name matches
        /// strName ignoring case. On a match, strPath2 gets the containing folder with a trailing
        /// backslash; for example, "C:\S\Sub\b1.SC2" gives "C:\S\Sub\". When nothing matches,
        /// strPath2 is left as passed and false is returned. The caller checks that strPath exists
        /// first, because GetDirectories needs an existing folder.
        /// </summary>
        bool FileExistsInFolder(string strPath, string strName, ref string strPath2)
        {
            string[] dirs = Directory.GetDirectories(strPath);
            List<string> arrPath = new List<string>();
            arrPath.Add(strPath);
            foreach (var dir in dirs)
            {
                arrPath.Add(dir);
            }
            for(int i=0; i<arrPath.Count; i++)
            {
                string[] files = Directory.GetFiles(arrPath[i]);                
                for(int j=0; j<files.Length; j++)
                {
                    string file = files[j];
                    int idx = file.LastIndexOf("\\");
                    if(idx != -1)
                    {
                        file = file.Substring(idx + 1);
                    }
                    if (string.Compare(file, strName, true) == 0)
                    {
                        strPath2 = files[j];
                        idx = strPath2.LastIndexOf("\\");
                        if(idx != -1)
                        {
                            strPath2 = strPath2.Substring(0, idx + 1);
                        }
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Negative handles and handles past the end of aryCirData do not index a circuit, so the
        /// click is ignored.
        /// </summary>
        protected virtual void OnCircuitButton_Clicked(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            int iRow = gridView1.FocusedRowHandle;
            if(iRow < 0 || iRow >= aryCirData.Count)
            {
                return;
            }
            GridButtonClicked(iRow, gridView1.FocusedColumn);
        }
        /// <summary>
        /// Dispatches a click on one row by the column clicked. This is also the path the toolbar
        /// buttons and the start thread use, so each action runs only when the row's bBtnEnabled
        /// flag allows it. Design mode and group-label rows do nothing. Every other click ends with
        /// LayoutChanged, so the grid redraws the buttons.
        /// </summary>
        public void GridButtonClicked(int idxRow, GridColumn clickedCol)
        {
            if (AppInfo.DesignMode)
            {
                return;
            }

            CI_CIRCUIT_DATA cirData = aryCirData[idxRow];
            string strCirID = cirData.szCirID;
            if (cirData.bGroupLabel)
            {
                return;
            }
            if (clickedCol == gridView1.Columns[IDX_BTN_START])
            {
                // Start needs the enabled flag plus either supervisor mode or a confirmed battery
                // ID; a paused circuit is resumed instead of started fresh.
                if (cirData.bBtnEnabled[BTN_START] && (bSupervisorMode || CheckCircuitBatteryID(strCirID, cirData.iCircuitIdx)))
                {
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    if (GetStatus(idxRow) == STATUS_PAUSED)
                    {
                        StartTest(idxRow, true);
                    }
                    else
                    {
                        StartTest(idxRow, false);
                    }
                    // After starting, the system test start date and time channels are written,
                    // and the circuit's flgManualTest channel is set to 0.
                    SetTestTimeSysChannels();
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                    BcTS.SetCircuitChanInt("flgManualTest", cirData.iCircuitIdx, 0);
                }
            }
            else if (clickedCol == gridView1.Columns[IDX_BTN_STOP])
            {
                if (cirData.bBtnEnabled[BTN_STOP])
                {
                    StopTest(idxRow);
                }
            }
            else if (clickedCol == gridView1.Columns[IDX_BTN_PAUSE])
            {
                if (cirData.bBtnEnabled[BTN_PAUSE])
                {
                    PauseTest(idxRow);
                }
            }
            else if (clickedCol == gridView1.Columns[IDX_BTN_NEXT])
            {
                if( cirData.bBtnEnabled[BTN_NEXT])
                {
                    NextStep(idxRow);
                }
            }
            else if (clickedCol == gridView1.Columns[IDX_BTN_DETAIL])
            {
                if(!cirData.bSlave)
                {
                    GridColumn gridCol = gridView1.Columns[idxColMode + 3];
                    string strBatt = gridView1.GetRowCellValue(idxRow, gridCol).ToString();
                    // Outside supervisor mode, the detail dialog needs a battery in the cell;
                    // "None" in any case counts as no battery.
                    if ((strBatt == "" || string.Compare(strBatt, "None", true) == 0) & !bSupervisorMode)
                    {
                        XtraMessageBox.Show(string.Format(Resource1.CIRMON_DLG_NO_BATTERY, cirData.szCirID));
                    }
                    else
                    {
                        // The detail dialog is created once and reused. Its circuit ID and index
                        // lists are filled only at creation, from rows that are neither group
                        // labels nor slaves.
                        if (dlgCirMon == null)
                        {
                            dlgCirMon = new CircuitMonitorDlg();
                            dlgCirMon.DisableManualControl = this.DisableManualControl;
                            foreach (CI_CIRCUIT_DATA cir in aryCirData)
                            {
                                if (!cir.bGroupLabel && !cir.bSlave)
                                {
                                    dlgCirMon.aryCirID.Add(cir.szCirID);
                                    dlgCirMon.aryCirIdx.Add(cir.iCircuitIdx);
                                }
                            }
                        }

                        // The dialog already shows this circuit: it is shown if hidden and brought
                        // to the front, with no switch.
                        if (dlgCirMon.strCirID == cirData.szCirID)
                        {
                            if (!dlgCirMon.Visible)
                            {
                                dlgCirMon.Show(this);
                                dlgCirMon.ShowCircuit();
                            }
                            dlgCirMon.BringToFront();
                        }
                        else
                        {
                            if (dlgCirMon.Visible)
                            {
                                // A visible dialog showing another circuit switches only if it
                                // allows it; otherwise the message names the circuit it is still
                                // showing.
                                if (dlgCirMon.CanSwitchCircuit())
                                {
                                    dlgCirMon.strCirID = cirData.szCirID;
                                    dlgCirMon.idxCirID = cirData.iCircuitIdx;
                                    dlgCirMon.ShowCircuit();
                                }
                                else
                                {
                                    XtraMessageBox.Show(string.Format(Resource1.CIRMONDLG_CANNOT_CHANGE_CIRCUIT, dlgCirMon.strCirID));
                                }
                            }
                            else
                            {
                                // A hidden dialog is pointed at this circuit, shown with the panel
                                // as owner, and refreshed.
                                dlgCirMon.strCirID = cirData.szCirID;
                                dlgCirMon.idxCirID = cirData.iCircuitIdx;
                                if (!dlgCirMon.Visible)
                                {
                                    dlgCirMon.Show(this);
                                }
                                dlgCirMon.ShowCircuit();
                            }
                            dlgCirMon.BringToFront();
                        }
                    }
                }
            }
            else if(clickedCol == gridView1.Columns[IDX_BTN_SELTR])
            {
                if(cirData.bBtnEnabled[BTN_SELTR])
                {
                    SelectTestRequestDlg dlg = new SelectTestRequestDlg();
                    dlg.Text = string.Format(Resource1.CIRMON_SELTR_TITLE, cirData.szCirID);
                    if(dlg.ShowDialog() == DialogResult.OK)
                    {
                        // The test request chosen in the dialog is assigned only when the dialog
                        // returns OK.
                        AssignTRtoCircuit(idxRow, dlg.GetSelectedTestRequest());
                    }
                }
            }
            else if(clickedCol == gridView1.Columns[IDX_BTN_SCAN])
            {
                if(cirData.bBtnEnabled[BTN_SCAN])
                {
                    // Scan sends a CctScan sequence start for this circuit's index; for example,
                    // index 3 gives "Sequence Start CctScan(3)".
                    string strPkt = string.Format("Sequence Start CctScan({0})", aryCirData[idxRow].iCircuitIdx);
                    Mailbox.Send("CircuitMonitorPanel", "Data_Engine", strPkt);
                }
            }
            else if (clickedCol == gridView1.Columns[idxColMode + 2])   // if test chosen
            {
                // A click in the test column opens ViewTest, except for slave rows and in
                // supervisor mode.
                if (!cirData.bSlave && !bSupervisorMode)
                {
                    ViewTest();
                }
            }

            gridView1.LayoutChanged();
        }
        /// <summary>
        /// Asks the battery IDs of the checked circuits (not in supervisor mode, as a row's Start),
        /// then starts them one after another in the start-circuit thread.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            if (bSupervisorMode || CheckCircuitBatteryID("startcircuits", -1))
            {
                // The thread flag is set before the thread starts, so UpdateButtonStatus keeps the
                // toolbar Start button disabled for the whole run. Clearing the stop flag keeps an
                // earlier Stop from ending this run at once.
                bStartCircuitThreadStarted = true;
                bStopCirctuiBtnClicked = false;
                btnStart.Enabled = false;
                new System.Threading.Thread(StartCircuitThread) { IsBackground = true }.Start(CheckedCircuitRows);
            }
        }
        /// <summary>
        /// Each circuit is started on the UI thread and, where that sent a master schedule
        /// CheckRestart (StartTest resets _MSStartWait), waited for until StartMasterSchedule or
        /// the restart dialog sets it. A dialog closed otherwise than by the user, or the Stop
        /// button, ends the run.
        /// </summary>
        private void StartCircuitThread(object rows)
        {
            // The apply-all and exiting flags are reset at the start of each run, so an earlier
            // run's restart choice is not carried into this one.
            _MSStartApplyAll = _MSStartExiting = false;
            foreach (int idxRow in (List<int>)rows)
            {
                if (_MSStartExiting || bStopCirctuiBtnClicked)
                {
                    break;
                }
                // Setting the event before the synchronous Invoke means WaitOne returns at once
                // for an ordinary circuit. For a master schedule, StartTest resets the event
                // inside the Invoke, and the thread blocks until the restart handling sets it
                // again.
                _MSStartWait.Set();
                Invoke(new Action<int>(StartCheckedCircuit), idxRow);
                _MSStartWait.WaitOne();
            }
            // Clearing the flag lets the next UpdateButtonStatus enable the Start button again.
            bStartCircuitThreadStarted = false;
        }
        /// <summary>
        /// As the row's Start; once a restart dialog chose Apply All, its result starts the other
        /// master schedules without asking again.
        /// </summary>
        private void StartCheckedCircuit(int idxRow)
        {
            CI_CIRCUIT_DATA cirData = aryCirData[idxRow];
            // The apply-all shortcut covers only enabled master schedules that are not paused; a
            // paused one still goes through the normal resume path. It calls StartMasterSchedule
            // directly, so the per-row battery ID check in GridButtonClicked is skipped.
            if (_MSStartApplyAll && cirData.IsMasterSchedule && cirData.bBtnEnabled[BTN_START] && GetStatus(idxRow) != STATUS_PAUSED)
            {
                StartMasterSchedule(_MSStartResult, cirData.iCircuitIdx);
            }
            else
            {
                GridButtonClicked(idxRow, gridView1.Columns[IDX_BTN_START]);
            }
        }
        private void btnStop_Click(object sender, EventArgs e)
        {
            // The flag makes the start thread stop before its next row. Each checked row is then
            // stopped through GridButtonClicked, so rows whose Stop is disabled are left alone.
            bStopCirctuiBtnClicked = true;
            foreach (int idxRow in CheckedCircuitRows)
            {
                GridButtonClicked(idxRow, gridView1.Columns[IDX_BTN_STOP]);
            }
        }
        private void btnPause_Click(object sender, EventArgs e)
        {
            // Pauses each checked row through GridButtonClicked, so the row's Pause enabled flag
            // still applies.
            foreach (int idxRow in CheckedCircuitRows)
            {
                GridButtonClicked(idxRow, gridView1.Columns[IDX_BTN_PAUSE]);
            }
        }
        private void btnCirInfo_Click(object sender, EventArgs e)
        {
            // Runs the battery ID check for every circuit, passing "all" and index -1.
            CheckCircuitBatteryID("all", -1);
        }
        /// <summary>
        /// A fresh start first needs both a test and (outside supervisor mode) a battery, while a
        /// resume skips that check. In both cases 1 is written to the circuit's control channel
        /// "Pending EU"; Pause writes 2 and Stop writes 3. The packet depends on which file exists
        /// for the chosen test. A master schedule (.msf) sends CheckRestart, and a test sequence
        /// (.tsc) starts that sequence. Any other name goes through CctControl; for example,
        /// circuit 4 with test "Cycle" sends: sequence start CctControl(4, "Cycle").
        /// </summary>
        private void StartTest(int iRow, bool bResume)
        {
            if(!bResume && !CheckTestBattery(iRow))
            {
                return;
            }
            CI_CIRCUIT_DATA cirData = aryCirData[iRow];

            RDB.RDBGetHandleWrite(GetCircuitChanName(cirData.iCircuitIdx, cirData.szCirID, 0), "Pending EU", 1f);
            if (!bResume)
            {
                GridColumn gridCol = gridView1.Columns[idxColMode + 1];
                object objTest = gridView1.GetRowCellValue(iRow, gridCol);
                string strPkt = "";
                if (IsMasterSchedule(objTest.ToString()))
                {
                    // The start-circuit thread waits for the answer to this.
                    _MSStartWait.Reset();
                    strPkt = string.Format("GenericMsg MasterSchedule[{0}] CheckRestart {1}\tCMP",
                        aryCirData[iRow].iCircuitIdx, objTest.ToString());
                }
                else if(IsTestSequence(objTest.ToString()))
                {
                    strPkt = "sequence start " + objTest.ToString() + "(\"" + aryCirData[iRow]?.ToString() + "\")";
                }
                else
                {
                    strPkt = "sequence start CctControl(" + aryCirData[iRow].iCircuitIdx.ToString() +
                        ", \"" + objTest.ToString() + "\")";
                }
                Mailbox.Send(MailBoxSentBy, "Data_Engine", strPkt);
            }
            else if (cirData.IsMasterSchedule)
            {
                // Resuming a master schedule also sends a Resume message; any other circuit is
                // resumed only by the channel write above.
                Mailbox.Send("CircuitMonitorPanel", "Data_Engine", string.Format("GenericMsg MasterSchedule[{0}] Resume", cirData.iCircuitIdx));
            }
            
            // If the detail dialog is showing this circuit, its manual controls are set to
            // MODE_NONE.
            if(dlgCirMon != null && dlgCirMon.strCirID == aryCirData[iRow].szCirID)
            {
                dlgCirMon.ShowManualControls(dlgCirMon.MODE_NONE);
            }
        }
        /// <summary>
        /// A master schedule is stopped by a Stop message alone. Any other circuit gets 3 on
        /// "Pending EU" and a CctStop sequence start; for example, index 2 gives "sequence start
        /// CctStop(2)".
        /// </summary>
        private void StopTest(int iRow)
        {
            if(aryCirData[iRow].IsMasterSchedule)
            {
                Mailbox.Send("CircuitMonitorPanel", "Data_Engine", string.Format("GenericMsg MasterSchedule[{0}] Stop", aryCirData[iRow].iCircuitIdx));
                return;
            }
            string strCtrlChan = GetCircuitChanName(aryCirData[iRow].iCircuitIdx, aryCirData[iRow].szCirID, 0);
            RDB.RDBGetHandleWrite(strCtrlChan, "Pending EU", 3f);

            string strPkt = "sequence start CctStop(" + aryCirData[iRow].iCircuitIdx.ToString() + ")";
            Mailbox.Send(MailBoxSentBy, "Data_Engine", strPkt);
        }
        /// <summary>
        /// A master schedule is paused by a Pause message. Any other circuit is paused only by
        /// writing 2 to its control channel, with no packet sent.
        /// </summary>
        private void PauseTest(int iRow)
        {
            if (aryCirData[iRow].IsMasterSchedule)
            {
                Mailbox.Send("CircuitMonitorPanel", "Data_Engine", string.Format("GenericMsg MasterSchedule[{0}] Pause", aryCirData[iRow].iCircuitIdx));
                return;
            }
            string strCtrlChan = GetCircuitChanName(aryCirData[iRow].iCircuitIdx, aryCirData[iRow].szCirID, 0);
            RDB.RDBGetHandleWrite(strCtrlChan, "Pending EU", 2f);
        }

        /// <summary>
        /// Pauses the first non-label row whose circuit ID matches exactly, comparing
        /// case-sensitively; an unknown ID does nothing.
        /// </summary>
        public void PauseTestForScheduleOperatorMessage(string strCirID)
        {
            int iRow = -1;
            for(int i=0; i<aryCirData.Count; i++)
            {
                if(!aryCirData[i].bGroupLabel && aryCirData[i].szCirID == strCirID)
                {
                    iRow = i;
                    break;
                }
            }
            if(iRow == -1)
            {
                return;
            }
            PauseTest(iRow);
        }
        /// <summary>
        /// Resumes through StartTest with bResume set, so the test and battery check is skipped.
        /// </summary>
        public void ResumeTestForScheduleOperatorMessage(string strCirID)
        {
            int iRow = -1;
            for (int i = 0; i < aryCirData.Count; i++)
            {
                if (!aryCirData[i].bGroupLabel && aryCirData[i].szCirID == strCirID)
                {
                    iRow = i;
                    break;
                }
            }
            if (iRow == -1)
            {
                return;
            }
            StartTest(iRow, true);
        }
        /// <summary>
        /// Asks for the next step only when the circuit's CctStatus channel reads 1. After OK, the
        /// circuit's NextStepStatus channel is set to 1.
        /// </summary>
        private void NextStep(int iRow)
        {
            int iCircuitIdx = aryCirData[iRow].iCircuitIdx;
            int cctStatus = BcTS.GetCircuitChanIntValue("CctStatus", iCircuitIdx);
            if (cctStatus != 1)
            {
                return;
            }
            if (MessageBox.Show(string.Format(Resource1.CIRMON_NEXT_PROMPT, aryCirData[iRow].szCirID), "", MessageBoxButtons.OKCancel)
                == DialogResult.OK)
            {
                BcTS.SetCircuitChanInt("NextStepStatus", iCircuitIdx, 1);
            }
        }
        /// <summary>
        /// Writes the date as month-day-year and the time on a 12-hour clock with an AM/PM marker,
        /// for example "03-07-2024" and "02:15:09 PM".
        /// </summary>
        private void SetTestTimeSysChannels()
        {
            string strDateNow = DateTime.Now.ToString("MM-dd-yyyy");
            RDB.RDBGetHandleWriteStr("vsSysTestStartDate", strDateNow);

            strDateNow = DateTime.Now.ToString("hh:mm:ss tt");
            RDB.RDBGetHandleWriteStr("vsSysTestStartTime", strDateNow);
        }

        /// <summary>
        /// The INI value for the master schedules folder is expected to end in a backslash, because
        /// the name is appended directly: test "Plan" is checked as &lt;folder&gt;Plan.msf. Only
        /// the file's existence decides.
        /// </summary>
        public static bool IsMasterSchedule(string strTest)
        {
            string strPath = INI.Read("", "$SUPPORTDIR\\MasterSchedules\\", "");
            string strFilePath = strPath + strTest + ".msf";
            if(File.Exists(strFilePath))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Checks the sequences folder the same way, using the .tsc extension.
        /// </summary>
        bool IsTestSequence(string strTest)
        {
            string strPath = INI.Read("", "$SUPPORTDIR\\Sequences\\", "");
            string strFilePath = strPath + strTest + ".tsc";
            if(File.Exists(strFilePath))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads the test cell (idxColMode + 1) and the battery cell (idxColMode + 3). An empty
        /// test always fails, and an empty battery fails only outside supervisor mode. A failure
        /// sends a $NOTIFY error to Softpanel and returns false. For example, no test and no
        /// battery outside supervisor mode gives "Error: &lt;ID&gt; Test and battery not selected".
        /// </summary>
        private bool CheckTestBattery(int iRow)
        {
            GridColumn gridCol = gridView1.Columns[idxColMode + 1];
            object objTest = gridView1.GetRowCellValue(iRow, gridCol);
            gridCol = gridView1.Columns[idxColMode + 3];
            object objBatt = gridView1.GetRowCellValue(iRow, gridCol);
            string strMsg = "";
            if (objTest.ToString().Length == 0)
            {
                if (!bSupervisorMode && objBatt.ToString().Length == 0)
                {
                    strMsg = "$NOTIFY;TEXT=Error: " + aryCirData[iRow].szCirID + " Test and battery not selected";
                }
                else
                {
                    strMsg = "$NOTIFY;TEXT=Error: " + aryCirData[iRow].szCirID + " Test not selected";
                }
            }
            else if (!bSupervisorMode && objBatt.ToString().Length == 0)
            {
                strMsg = "$NOTIFY;TEXT=Error: " + aryCirData[iRow].szCirID + " Battery not selected";
            }

            if (strMsg.Length > 0)
            {
                Mailbox.Send(MailBoxSentBy, "Softpanel", strMsg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Refreshes the grid's channel values, then updates column captions when the display label
        /// type changes. The last label field is kept in strDisplayLabelField, so captions are
        /// rewritten only on a change. In supervisor mode, a changed driver name also reloads the
        /// circuit test list.
        /// </summary>
        private void UpdateChannelValues(object o, EventArgs e)
        {
            UpdateGridChannelValues();

            float fDisplayLabelType = 0;
            RDB.RDBGetHandleRead("voSysDisplayLabelType", "EU", ref fDisplayLabelType);
            // The float channel value is truncated to an index into RDB.LabelFields; 1.0 selects
            // entry 1.
            string strDisplayLabel = RDB.LabelFields[(int)fDisplayLabelType];
            if (strDisplayLabel != strDisplayLabelField)
            {
                strDisplayLabelField = strDisplayLabel;
                // Only the channel columns, from just after IDX_CIRCUIT_INDEX up to and including
                // idxColMode, get display-label captions.
                for (int i = IDX_CIRCUIT_INDEX + 1; i <= idxColMode; i++)
                {
                    string strField = gridView1.Columns[i].FieldName;
                    gridView1.Columns[i].Caption = RDB.GetChannelDisplayLabel(strField, strDisplayLabelField);
                }
            }
            if (bSupervisorMode && IsSupervisorModeDriverNameChanged())
            {
                LoadSupervisorModeCircuitTestList(false);
            }
        }
        /// <summary>
        /// Walks aryCirData and data.Rows together by position and stops at whichever runs out
        /// first. Group-label rows are left untouched. Real-time value k of a circuit goes into
        /// column ColNames[IDX_CIRCUIT_INDEX + 1 + k]. Slave rows, missing values and values that
        /// throw on update show "----". Time channels are formatted from the raw value through
        /// GetTimeFormat. The grid is refreshed once at the end.
        /// </summary>
        private void UpdateGridChannelValues()
        {
            int i = -1;
            double rawVal = 0.0;
            foreach (CI_CIRCUIT_DATA cir in aryCirData)
            {
                if (data.Rows.Count == 0)
                {
                    break;
                }
                i++;
                if(i >= data.Rows.Count)
                {
                    break;
                }
                DataRow r = data.Rows[i];
                if (r != null)
                {
                    if (!cir.bGroupLabel)
                    {
                        for (int k = 0; k < cir.aryRTV.Count; k++)
                        {
                            DataColumn c = data.Columns[ColNames[IDX_CIRCUIT_INDEX + 1 + k]];
                            if (cir.bSlave || cir.aryRTV[k] == null)
                            {
                                r.SetField<string>(c, "----");
                            }
                            else
                            {
                                try
                                {
                                    cir.aryRTV[k].OnUpdateData();
                                    if (cir.bAryTimeChan[k])
                                    {
                                        cir.aryRTV[k].GetRawValue(ref rawVal);
                                        r.SetField<string>(c, BcTS.GetTimeFormat(rawVal, 0));
                                    }
                                    else
                                    {
                                        r.SetField<string>(c, cir.aryRTV[k].Value);
                                    }
                                }
                                catch
                                {
                                    r.SetField<string>(c, "----");
                                }
                            }
                        }
                    }
                }
            }
            gridView1.RefreshData();
        }
        /// <summary>
        /// Returns true as soon as any row's check cell holds exactly "1". Cells that are empty or
        /// hold other text keep the scan going.
        /// </summary>
        private bool HasCircuitSelected()
        {
            bool result = false;
            for (int idxData = 0; idxData < gridView1.RowCount && !result; idxData++)
            {
                string strText = gridView1.GetRowCellValue(idxData, gridView1.Columns[Resource1.CIRMON_CHECK]) as string;
                if (!string.IsNullOrEmpty(strText))
                {
                    result = "1" == strText;
                }
            }
            return result;
        }
        /// <summary>
        /// Scanning is allowed when the circuit's sbCctScanControl channel reads within 0.1 of 1;
        /// 0.95 allows it and 0.8 does not.
        /// </summary>
        private bool CanScan(int idxRow, string strStatus)
        {
            string ch = BcTS.GetBcTSChannelName("sbCctScanControl", aryCirData[idxRow].iCircuitIdx);
            double val = 0;
            RDB.RDBGetHandleRead(ch, "dEU", ref val);
            return Math.Abs(1 - val) < 0.1;
        }
        /// <summary>
        /// Works in two modes. With bUpdateUI set, it enables the toolbar buttons, sets each row's
        /// test-request and scan flags, and shows the numSysOnTest count. Without it, it sets each
        /// row's Start, Stop, Pause and Next flags through EnableButton from the row's status.
        /// Running enables Stop, Pause and Next. Faulted enables only Stop. Complete or stopped
        /// enables only Start. Paused enables Start and Stop. Idle or any other status enables only
        /// Start.
        /// </summary>
        private void UpdateButtonStatus(object o, EventArgs e, bool bUpdateUI)
        {
            string strStatus = "";
            int running = 0;
            int bChanged = 0;
            int iPaused = 0;
            int iCompleted = 0;
            int iFaulted = 0;
            int iReady = 0;
            int cirConut = 0;
            int idx;

            if (bUpdateUI)
            {
                bool bCirSelected = HasCircuitSelected();
                // The toolbar Start button stays disabled while the start thread runs, even when
                // rows are checked.
                btnStart.Enabled = !bStartCircuitThreadStarted & bCirSelected;
                btnStop.Enabled = btnPause.Enabled = bCirSelected;
            }

            idx = -1;
            foreach (CI_CIRCUIT_DATA cir in aryCirData)
            {
                idx++;
                // Group-label and slave rows are skipped, so their button flags are never changed
                // here.
                if (cir.bGroupLabel || cir.bSlave)
                {
                    continue;
                }
                cirConut++;

                strStatus = GetStatus(idx);
                if (!bUpdateUI)
                {
                    if (strStatus == STATUS_RUNNING)
                    {
                        bChanged += EnableButton(BTN_START, idx, false, false);
                        bChanged += EnableButton(BTN_STOP, idx, true, false);
                        bChanged += EnableButton(BTN_PAUSE, idx, true, false);
                        bChanged += EnableButton(BTN_NEXT, idx, true, false);
                        running++;
                    }
                    else if (strStatus == STATUS_FAULTED)
                    {
                        bChanged += EnableButton(BTN_START, idx, false, false);
                        bChanged += EnableButton(BTN_STOP, idx, true, false);
                        bChanged += EnableButton(BTN_PAUSE, idx, false, false);
                        bChanged += EnableButton(BTN_NEXT, idx, false, false);
                        iFaulted++;
                    }
                    else if (strStatus == STATUS_COMPLETE || strStatus == STATUS_STOPPED)
                    {
                        bChanged += EnableButton(BTN_START, idx, true, false);
                        bChanged += EnableButton(BTN_STOP, idx, false, false);
                        bChanged += EnableButton(BTN_PAUSE, idx, false, false);
                        bChanged += EnableButton(BTN_NEXT, idx, false, false);
                        if (strStatus == STATUS_COMPLETE)
                        {
                            iCompleted++;
                        }
                    }
                    else if (strStatus == STATUS_PAUSED)
                    {
                        bChanged += EnableButton(BTN_START, idx, true, false);
                        bChanged += EnableButton(BTN_STOP, idx, true, false);
                        bChanged += EnableButton(BTN_PAUSE, idx, false, false);
                        bChanged += EnableButton(BTN_NEXT, idx, false, false);
                        iPaused++;
                    }
                    else if (strStatus == STATUS_IDLE)
                    {
                        bChanged += EnableButton(BTN_START, idx, true, false);
                        bChanged += EnableButton(BTN_STOP, idx, false, false);
                        bChanged += EnableButton(BTN_PAUSE, idx, false, false);
                        bChanged += EnableButton(BTN_NEXT, idx, false, false);
                        iReady++;
                    }
                    else
                    {
                        bChanged += EnableButton(BTN_START, idx, true, false);
                        bChanged += EnableButton(BTN_STOP, idx, false, false);
                        bChanged += EnableButton(BTN_PAUSE, idx, false, false);
                        bChanged += EnableButton(BTN_NEXT, idx, false, false);
                    }
                }
                else
                {
                    cir.bBtnEnabled[BTN_SELTR] = CanAssignTestRequest(idx, strStatus);
                    cir.bBtnEnabled[BTN_SCAN] = CanScan(idx, strStatus);
                }
            }

            if (bUpdateUI)
            {
                double dVal = 0;
                RDB.RDBGetHandleRead("numSysOnTest", "dEU", ref dVal);
                // Convert.ToInt32 rounds the channel value to the nearest whole number, with ties
                // going to the even number, so 2.5 shows as 2.
                textEditCircuitRunning.Text = Convert.ToInt32(dVal).ToString();
            }
        }
    }
}
