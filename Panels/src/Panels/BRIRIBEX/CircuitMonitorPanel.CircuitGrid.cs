/*
 * Builds and maintains the circuit monitor grid. Circuit records come from Circuits.xml and from
 * one INI file per circuit. They are merged with the saved row order, which may include group
 * label rows, and then written into the grid as rows. Column setup creates leading button columns,
 * read-only identifier columns up to the mode column, and three editable columns after it: a test
 * combo, a button column and a battery combo. Both combos are filled by scanning support folders.
 * The test handler checks run state and TR assignment before it applies or downloads a test. The
 * handlers index aryCirData by grid row handle, so the two must stay in the same order.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout.Events;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Console;
using Console.Shared;

namespace Panels.BRIRIBEX
{
    public partial class CircuitMonitorPanel : ConsoleGridBase, IXmlNodeSerialize
    {
        #region Circuit Data Function

        /// <summary>
        /// Fills one circuit record. The name and mode come from the XML element; when element is
        /// null, the existing szCirID and szMode are kept. A circuit is a slave only when its mode
        /// starts with "Slave of": "Slave of 3" gives true, but "Master Slave of 2" gives false
        /// because the match must be at position 0.
        /// </summary>
        private void LoadCircuitData(int idxCir, CI_CIRCUIT_DATA cirdata, XmlElement element)
        {
            if (element != null)
            {
                cirdata.szCirID = Xml.ReadChildElement<string>(element, "name", "");
                cirdata.szMode = Xml.ReadChildElement<string>(element, "mode", "");
            }

            if (cirdata.szMode.IndexOf("Slave of")==0)
            {
                cirdata.bSlave = true;
            }
            else
            {
                cirdata.bSlave = false;
            }

            // An INI.Read with an empty key resolves the support-directory path of this circuit's
            // INI file. The reads that follow take their values from that file.
            string szIni = INI.Read("", "$SUPPORTDIR\\" + cirdata.szCirID + ".ini");
            cirdata.szMasterSchedule = INI.Read("MasterScheduleName", "", szIni);
            cirdata.szTest = INI.Read("vsTestName", "", szIni);
            cirdata.szSpec = INI.Read("vsSpecFile", "", szIni);
            cirdata.strTR = INI.Read("vsTestRequest", "", szIni);
            cirdata.strTRDescr = INI.Read("vsTRDescription", "", szIni);
            // The index is the 1-based position of the circuit in Circuits.xml, as
            // LoadAllCircuitData passes it.
            cirdata.iCircuitIdx = idxCir;

            // default enabled buttons
            cirdata.bBtnEnabled = new bool[6];
            // The six slots are indexed by the BTN_* constants. Start, stop, pause and next start
            // enabled; select-TR and scan start disabled.
            cirdata.bBtnEnabled[BTN_START] = true;
            cirdata.bBtnEnabled[BTN_STOP] = true;
            cirdata.bBtnEnabled[BTN_PAUSE] = true;
            cirdata.bBtnEnabled[BTN_NEXT] = true;
            cirdata.bBtnEnabled[BTN_SELTR] = false;
            cirdata.bBtnEnabled[BTN_SCAN] = false;
            // The time-channel flags and realtime values start empty on every load.
            cirdata.bAryTimeChan = new List<bool>();
            cirdata.aryRTV = new List<Console.Shared.RealtimeValue>();
            cirdata.szCircuitChanName = GetCircuitChanName(idxCir, cirdata.szCirID, 1);
        }

        /// <summary>
        /// Rebuilds aryCirData in three passes. First it drops saved monitor rows whose circuit is
        /// gone. Then it appends new circuits. Finally it turns every monitor row into a data
        /// entry. It returns false if loading or walking the XML throws; circuits read before the
        /// exception are still merged. Entries are appended to aryCirData, which is not cleared
        /// here.
        /// </summary>
        private bool LoadAllCircuitData()
        {
        
            // load circuit status
            List<CI_CIRCUIT_DATA> aryCDAll = new List<CI_CIRCUIT_DATA>();
            bool bRet = true;
            XmlDocument xmlDoc = new XmlDocument();
            string xmlPathname = INI.Read("", "$SUPPORTDIR\\Circuits.xml");
            try
            {
                xmlDoc.Load(xmlPathname);
                XmlNodeList nodes = xmlDoc.SelectNodes("circuits/circuit");
                // Circuit indices are numbered from 1 in document order.
                int idxCir = 1;
                foreach (XmlElement node in nodes)
                {
                    CI_CIRCUIT_DATA cirdata = new CI_CIRCUIT_DATA();
                    LoadCircuitData(idxCir, cirdata, node);
                    // clear out test name and spec name if circuit is a slave
                    if (cirdata.bSlave)
                    {
                        // Slave circuits drop the test and spec names that LoadCircuitData read
                        // from their INI file.
                        cirdata.szTest = "";
                        cirdata.szSpec = "";
                    }

                    aryCDAll.Add(cirdata);
                    ++idxCir;
                }
            }
            catch (Exception )
            {
                bRet = false;
            }
            // remove deleted circuit
            int Idx = 0;
            // Idx advances only when a row stays. After RemoveAt, the next row slides into Idx, so
            // the loop runs once for each original row. Example: rows A, X, B with X deleted. At
            // i=0, A matches and Idx becomes 1. At i=1, X is removed and Idx stays 1. At i=2, B is
            // at index 1, matches, and Idx becomes 2.
            int nCount = aryCirMonRows.Count();
            for (int i = 0; i < nCount; i++)
            {
                CIRCUIT_MON_ROW monrow = aryCirMonRows[Idx];
                bool bMatch = false;
                foreach (CI_CIRCUIT_DATA cd in aryCDAll)
                {
                    if (monrow.szCirID == cd.szCirID)
                    {
                        // found so just increment since that row is still displayed
                        bMatch = true;
                        break;
                    }
                }
                if (bMatch)
                {
                    ++Idx;
                } // can't find so remove from monitor rows unless it's a group label
                else if (!monrow.bGroupLabel)
                {
                    // Group label rows have no circuit to match, so they are kept.
                    aryCirMonRows.RemoveAt(Idx);
                }
                else
                {
                    ++Idx;
                }
            }
            // add new circuit
            nCount = aryCirMonRows.Count();
            foreach (CI_CIRCUIT_DATA cd in aryCDAll)
            {
                int idx = 0;
                for (idx = 0; idx < nCount; idx++)
                {
                    if (aryCirMonRows[idx].szCirID == cd.szCirID)
                    {
                        break;
                    }
                }
                // idx reaches nCount only when no row matched. New circuits are added after the
                // saved rows, in XML order.
                if (idx == nCount)
                {
                    CIRCUIT_MON_ROW monrow = new CIRCUIT_MON_ROW();
                    monrow.szCirID = cd.szCirID;
                    monrow.bGroupLabel = false;
                    aryCirMonRows.Add(monrow);
                }
            }
            // build my monitor data array based from monitor rows
            if (aryCirMonRows.Count > 0)
            {
                foreach (CIRCUIT_MON_ROW monrow in aryCirMonRows)
                {
                    // A group label row gets a new record that carries only the flag and the label
                    // text.
                    if (monrow.bGroupLabel)
                    {
                        CI_CIRCUIT_DATA cd = new CI_CIRCUIT_DATA();
                        cd.bGroupLabel = true;
                        cd.szGroupLabel = monrow.szGroupLabel;
                        aryCirData.Add(cd);
                    }
                    else
                    {
                        // Only the first record with a matching ID is added. A row whose ID has no
                        // record adds nothing, which would shift later row handles against
                        // aryCirData.
                        for (int idx = 0; idx < aryCDAll.Count; idx++)
                        {
                            if (monrow.szCirID == aryCDAll[idx].szCirID)
                            {
                                aryCirData.Add(aryCDAll[idx]);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (CI_CIRCUIT_DATA cd in aryCDAll)
                {
                    aryCirData.Add(cd);
                }
            }

            return bRet;
        }

        /// <summary>
        /// Binds the data table and adds one grid row for each aryCirData entry, in order, so that
        /// grid row handle idxRow is also the index into aryCirData.
        /// </summary>
        private void SetupGrid()
        {
            gridControl1.DataSource = data;

            // add rows based on circuit monitor data order
            int idxRow = -1;
            foreach (CI_CIRCUIT_DATA cd in aryCirData)
            {
                // Values are written through NewItemRowHandle, which refers to the row just added.
                // UpdateCurrentRow at the end commits the last one.
                gridView1.AddNewRow();
                ++idxRow;
                string colName = null;
                if (cd.bGroupLabel)
                {
                    // For a group label, every column gets the label text, and then all columns of
                    // that row are merged so the label spans the full width.
                    GridColumn[] aryCols = new GridColumn[data.Columns.Count];
                    for (int i = 0; i < data.Columns.Count; i++)
                    {
                        gridView1.SetRowCellValue(GridControl.NewItemRowHandle, gridView1.Columns[i], cd.szGroupLabel);
                        aryCols[i] = gridView1.Columns[i];
                    }
                    GridMergeHandler.MergeCells(cd.szGroupLabel, idxRow, aryCols);
                }
                else
                {
                    // Only the circuit ID, index, mode, test (mode+1) and spec (mode+3) cells are
                    // filled. The button column at mode+2 is left empty.
                    colName = ColNames[IDX_CIRCUIT_ID];
                    gridView1.SetRowCellValue(GridControl.NewItemRowHandle, gridView1.Columns[colName], cd.szCirID);
                    colName = ColNames[IDX_CIRCUIT_INDEX];
                    gridView1.SetRowCellValue(GridControl.NewItemRowHandle, gridView1.Columns[colName], cd.iCircuitIdx.ToString());
                    colName = ColNames[idxColMode];
                    gridView1.SetRowCellValue(GridControl.NewItemRowHandle, gridView1.Columns[colName], cd.szMode);
                    colName = ColNames[idxColMode + 1];
                    gridView1.SetRowCellValue(GridControl.NewItemRowHandle, gridView1.Columns[colName], cd.szTestName);
                    colName = ColNames[idxColMode + 3];
                    gridView1.SetRowCellValue(GridControl.NewItemRowHandle, gridView1.Columns[colName], cd.szSpec);
                }
            }
            gridView1.UpdateCurrentRow();
            gridControl1.RefreshDataSource();

        }

        #endregion

        #region Column Function

        /// <summary>
        /// Creates the column for position idx. Positions below IDX_CIRCUIT_ID are unbound button
        /// columns. Positions up to idxColMode are read-only bound fields. Then mode+1 is the test
        /// combo, mode+2 is a button column and mode+3 is the battery combo. With bFromLoad, a
        /// saved width from aryColWidth is used when one exists for idx; otherwise a per-type
        /// default applies.
        /// </summary>
        private void AddColumn(int idx, bool bFromLoad)
        {
            GridColumn column = null;
            if (idx < IDX_CIRCUIT_ID)
            {
                column = gridView1.Columns.AddVisible(ColNames[idx], string.Empty);
                column.Caption = "";
                // Only column 0 hides its caption header; the other leading columns show an empty
                // caption.
                if (idx == 0) column.OptionsColumn.ShowCaption = false;
                column.UnboundType = DevExpress.Data.UnboundColumnType.Object;
                if (idx < aryColWidth.Count && bFromLoad)
                {
                    column.Width = aryColWidth[idx];
                }
                else if (idx == IDX_CHECK)
                {
                    // The check column defaults to width 10, and the other leading button columns
                    // to 25.
                    column.Width = 10;
                }
                else
                {
                    column.Width = 25;
                }
                column.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
                column.OptionsColumn.AllowMove = false;
            }
            else if (idx <= idxColMode) //!! adding circuit ID for others handlings
            {
                int nWidth = 60;
                if (idx < aryColWidth.Count && bFromLoad)
                {
                    nWidth = aryColWidth[idx];
                }
                // Identifier columns are built directly, not through AddVisible. Their caption is
                // looked up from RDB using strDisplayLabelField, and they join the grid through
                // the Insert call below.
                column = new GridColumn()
                {
                    Caption = RDB.GetChannelDisplayLabel(ColNames[idx], strDisplayLabelField),
                    FieldName = ColNames[idx],
                    Width = nWidth
                };
                column.OptionsColumn.ReadOnly = true;
                // Columns are pinned by comparing the looked-up caption with resource strings, so
                // the ID, index and circuit columns cannot be dragged.
                if (column.Caption == Resource1.CIRMON_CIRCUIT_ID ||
                    column.Caption == Resource1.CIRMON_CIRCUIT_INDEX ||
                    column.Caption == Resource1.CIRMON_CIRCUIT)
                {
                    column.OptionsColumn.AllowMove = false;
                }

            }
            else if (idx == idxColMode + 1)
            {
                column = gridView1.Columns.AddVisible(ColNames[idx], string.Empty);
                column.UnboundType = DevExpress.Data.UnboundColumnType.Object;
                DevExpress.XtraEditors.Repository.RepositoryItemComboBox cboTest = new TestRepositoryItemComboBox();
                cboTest.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
                // In supervisor mode the test combo is left without items. Design mode makes it
                // read-only instead of attaching the change handler.
                if (!bSupervisorMode)
                {
                    FillTestComboBox(ref cboTest, -1);
                }
                column.ColumnEdit = cboTest;
                if (idx < aryColWidth.Count && bFromLoad)
                {
                    column.Width = aryColWidth[idx];
                }
                else
                {
                    column.Width = 100;
                }
                if (AppInfo.DesignMode)
                {
                    cboTest.ReadOnly = true;
                }
                else
                {
                    cboTest.SelectedValueChanged += new System.EventHandler(OnTest_SelectedValueChanged);
                }
                column.OptionsColumn.AllowMove = false;
            }
            else if (idx == idxColMode + 2)
            {
                column = gridView1.Columns.AddVisible(ColNames[idx], string.Empty);
                column.UnboundType = DevExpress.Data.UnboundColumnType.Object;
                if (idx < aryColWidth.Count && bFromLoad)
                {
                    column.Width = aryColWidth[idx];
                }
                else
                {
                    column.Width = 25;
                }
                column.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
                column.OptionsColumn.AllowMove = false;
                if (AppInfo.DesignMode)
                {
                    column.OptionsColumn.ReadOnly = true;
                }
            }
            else if (idx == idxColMode + 3)
            {
                column = gridView1.Columns.AddVisible(ColNames[idx], string.Empty);
                column.UnboundType = DevExpress.Data.UnboundColumnType.Object;
                var cbo = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
                cbo.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
                FillBatteryComboBox(ref cbo, -1);
                column.ColumnEdit = cbo;
                if (idx < aryColWidth.Count && bFromLoad)
                {
                    column.Width = aryColWidth[idx];
                }
                else
                {
                    column.Width = 100;
                }
                // The battery combo is always filled, but it is read-only in supervisor mode as
                // well as in design mode.
                if (AppInfo.DesignMode || bSupervisorMode)
                {
                    cbo.ReadOnly = true;
                }
                else
                {
                    cbo.SelectedValueChanged += new System.EventHandler(OnBattery_SelectedValueChanged);
                }
                column.OptionsColumn.AllowMove = false;
            }

            column.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            column.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.True;
            if (idx == IDX_CHECK) column.OptionsColumn.AllowMove = false;
            // Insert places the column at idx. The loop then renumbers the VisibleIndex of every
            // later column to match its position in the collection. Example: inserting at 3 into
            // six columns gives the new column 3 and moves the old 3..5 to 4..6.
            gridView1.Columns.Insert(idx, column);
            column.VisibleIndex = idx;
            for (int i = idx + 1; i < gridView1.Columns.Count; i++)
            {
                gridView1.Columns[i].VisibleIndex = i;
            }
        }

        #endregion

        #region Grid Function

        /// <summary>
        /// Rebuilds the test combo items in this order: a blank entry, top-level schedule .sc2
        /// tests, tests in first-level subfolders as relative paths, sequences, sorted master
        /// schedules, and an optional download entry. aryTestNames collects the tests and master
        /// schedules but not the sequences. With idxRow -1 only the items are rebuilt. Otherwise
        /// the row's current value is kept if it is still listed and cleared if it is not.
        /// </summary>
        private void FillTestComboBox(ref DevExpress.XtraEditors.Repository.RepositoryItemComboBox cbo, int idxRow)
        {
            // Called first, for the folder-exclusion paths it loads.
            LoadCircuitFilterList(); // for exclude paths
            string strCur = "";
            GridColumn column = gridView1.Columns[idxColMode + 1];
            if (idxRow != -1)
            {
                strCur = gridView1.GetRowCellValue(idxRow, column).ToString();
            }
            cbo.Items.Clear();
            cbo.Items.Add("");
            aryTestNames.Clear(); // collect unduplicated test names to check for user typed name
            // The exclude list is wrapped in commas so that only whole folder names match.
            // "Old,Temp" becomes ",old,temp,", and a subfolder "Temp" is checked as ",temp,".
            string strExclude = "," + INI.Read("CircuitMonitorTestExcludeFolders", "").ToLower() + ",";
            string strPath = INI.Read("TableFilePath", "$SUPPORTDIR\\tables");
            int nL = strPath.Length;
            // The trailing backslash is trimmed so that the segment count nL2 is consistent and
            // Substring(strPath.Length + 1) removes exactly one separator. "C:\tables\" becomes
            // "C:\tables", with nL2 = 2.
            if (nL > 0 && strPath.Substring(nL - 1, 1) == "\\")
            {
                strPath = strPath.Substring(0, nL - 1);
            }
            int nL2 = strPath.Split('\\').Length;
            DirectoryInfo di = new DirectoryInfo(strPath);
            // first process test files in director "tables"
            foreach (System.IO.FileInfo fi in di.GetFiles("*.sc2"))
            {
                string strFileName = fi.DirectoryName + "\\" + fi.Name;
                if (IsBatteryTestFile(strFileName) == false)
                {
                    continue;
                }
                string tmpTest = fi.Name;
                if (tmpTest.Length > 4 && tmpTest.Substring(tmpTest.Length - 4).ToLower() == ".sc2") tmpTest = tmpTest.Substring(0, tmpTest.Length - 4);
                cbo.Items.Add(tmpTest);
                aryTestNames.Add(tmpTest);
            }
            // process test files in subfolders
            foreach (System.IO.DirectoryInfo sdi in di.GetDirectories())
            {
                foreach (System.IO.FileInfo fi in sdi.GetFiles("*.sc2"))
                {
                    string strFileName = fi.DirectoryName + "\\" + fi.Name;
                    if (IsBatteryTestFile(strFileName) == false)
                    {
                        continue;
                    }
                    string[] arrStr = fi.DirectoryName.Split('\\');
                    int nL3 = arrStr.Length;

                    // A direct subfolder has one more path segment than strPath. Its last segment,
                    // the folder name, is looked up in the exclude list.
                    if (nL3 > nL2 && strExclude.IndexOf("," + arrStr[nL3 - 1].ToLower() + ",") != -1)
                    {
                        continue;
                    }
                    // Makes the name relative to the tables folder. With strPath "C:\tables", the
                    // file "C:\tables\Cycle\A.sc2" becomes "Cycle\A.sc2" and then "Cycle\A".
                    strFileName = strFileName.Substring(strPath.Length + 1);
                    // remove .sc2
                    if (strFileName.Length > 4 && strFileName.Substring(strFileName.Length - 4).ToLower() == ".sc2") strFileName = strFileName.Substring(0, strFileName.Length - 4);
                    cbo.Items.Add(strFileName);
                    aryTestNames.Add(strFileName);
                }
            }
            // sequence schedule
            strPath = INI.Read("", "$SUPPORTDIR\\Sequences");
            // The sequence and master-schedule folders are optional; they are skipped when they do
            // not exist.
            if (Directory.Exists(strPath))
            {
                di = new DirectoryInfo(strPath);
                // Only .tsc files that pass IsBatterySequenceFile are listed.
                foreach (FileInfo fi in di.GetFiles("*.tsc"))
                {
                    string strFileName = fi.DirectoryName + "\\" + fi.Name;
                    if (IsBatterySequenceFile(strFileName) == false)
                    {
                        continue;
                    }
                    // remove .sc2
                    string strTest = fi.Name;
                    if (strTest.Length > 4 && strTest.Substring(strTest.Length - 4).ToLower() == ".sc2") strTest = strTest.Substring(0, strTest.Length - 4);
                    cbo.Items.Add(strTest);
                }
            }

            // master schedules
            strPath = INI.Read("", "$SUPPORTDIR\\MasterSchedules");
            if (Directory.Exists(strPath))
            {
                di = new DirectoryInfo(strPath);
                // Master schedule names lose their extension and are sorted case-insensitively.
                // The other groups keep the order the file system returns.
                var names = di.GetFiles("*.msf").Select(x => System.IO.Path.GetFileNameWithoutExtension(x.Name)).ToList();
                names.Sort(StringComparer.InvariantCultureIgnoreCase);

                foreach (var name in names)
                {
                    cbo.Items.Add(name);
                    aryTestNames.Add(name);
                }
            }

            // The download entry is offered only when _TestFilters is null.
            if (_TestFilters == null)
            {
                cbo.Items.Add(Resource1.CIRMON_DOWNLOAD);
            }
            if (idxRow != -1)
            {
                if (cbo.Items.IndexOf(strCur) == -1)
                {
                    gridView1.SetRowCellValue(idxRow, column, "");
                }
                else
                {
                    gridView1.SetRowCellValue(idxRow, column, strCur);
                }
            }
        }

        /// <summary>
        /// Rebuilds the battery combo from .sc2 files in the Specimen folder and its first-level
        /// subfolders. The files are not checked for content. Subfolder entries use the bare file
        /// name, so the same name in two folders is listed twice. Four fixed action entries follow
        /// the names. The current cell value is kept or cleared just as in FillTestComboBox.
        /// </summary>
        private void FillBatteryComboBox(ref DevExpress.XtraEditors.Repository.RepositoryItemComboBox cbo, int idxRow)
        {
            string strCur = "";
            GridColumn column = gridView1.Columns[idxColMode + 3];
            if (idxRow != -1)
            {
                strCur = gridView1.GetRowCellValue(idxRow, column).ToString();
            }
            cbo.Items.Clear();
            cbo.Items.Add("");
            aryBattNames.Clear(); // collect unduplicated batt names to check for user typed name
            string strPath = INI.Read("", "$SUPPORTDIR\\Specimen");
            DirectoryInfo di = new DirectoryInfo(strPath);
            string tmpName = "";
            foreach (FileInfo fi in di.GetFiles("*.sc2"))
            {
                tmpName = fi.Name;
                if (fi.Name.Length > 4 && fi.Name.Substring(fi.Name.Length - 4).ToLower() == ".sc2") tmpName = fi.Name.Substring(0, fi.Name.Length - 4);
                cbo.Items.Add(tmpName);
                aryBattNames.Add(tmpName);
            }
            // process files in subfolders
            foreach (DirectoryInfo sdi in di.GetDirectories())
            {
                foreach (FileInfo fi in sdi.GetFiles("*.sc2"))
                {
                    tmpName = fi.Name;
                    if (fi.Name.Length > 4 && fi.Name.Substring(fi.Name.Length - 4).ToLower() == ".sc2") tmpName = fi.Name.Substring(0, fi.Name.Length - 4);
                    cbo.Items.Add(tmpName);
                    aryBattNames.Add(tmpName);
                }
            }
            cbo.Items.Add(Resource1.CIRMON_NEW_BATTERY);
            cbo.Items.Add(Resource1.CIRMON_EDIT_BATTERY);
            cbo.Items.Add(Resource1.CIRMON_VIEW_BATTERY);
            cbo.Items.Add(Resource1.CIRMON_DOWNLOAD);
            if (idxRow != -1)
            {
                if (cbo.Items.IndexOf(strCur) == -1)
                {
                    gridView1.SetRowCellValue(idxRow, column, "");
                }
                else
                {
                    gridView1.SetRowCellValue(idxRow, column, strCur);
                }
            }
        }

        #endregion

        #region Test Function

        /// <summary>
        /// Returns true as soon as any line starts, case-insensitively, with "testtype=schedule" or
        /// "testtype= schedule". A file with no such line returns false after it has been read to
        /// the end.
        /// </summary>
        public bool IsBatteryTestFile(string strFile)
        {
            System.IO.StreamReader strRd = new StreamReader(strFile);
            string strLine;
            bool bRet = false;
            while ((strLine = strRd.ReadLine()) != null)
            {
                if (strLine.ToLower().IndexOf("testtype= schedule") == 0 ||
                    strLine.ToLower().IndexOf("testtype=schedule") == 0)
                {
                    bRet = true;
                    break;
                }
            }
            strRd.Close();

            return bRet;
        }

        /// <summary>
        /// Counts lines that start with "$ARGUMENT" (case-sensitive) and contain "testtype=
        /// schedule" anywhere (case-insensitive). Returns true only when exactly one such line
        /// exists and it contains ",String". The first matching line without ",String" ends the
        /// scan with false. Two matching lines give nCount 2 and also false.
        /// </summary>
        private bool IsBatterySequenceFile(string strFile)
        {
            System.IO.StreamReader strRd = new StreamReader(strFile);
            string strLine;
            int nCount = 0; // must have 1 $ftask and type is schedule
            bool bT = false;
            while ((strLine = strRd.ReadLine()) != null)
            {
                if (strLine.ToLower().IndexOf("testtype= schedule") != -1 &&
                    strLine.IndexOf("$ARGUMENT") == 0)
                {
                    nCount++;
                    if (strLine.IndexOf(",String") == -1)
                    {
                        bT = false;
                        break;
                    }
                    else
                    {
                        bT = true;
                    }
                }
            }
            strRd.Close();

            if (nCount == 1 && bT) return true;
            else return false;
        }

        #endregion

        #region Event Handler

        #region grid

        /// <summary>
        /// Slave circuits cannot be checked or unchecked.
        /// </summary>
        protected virtual void OnCircuitCheck_Clicked(object sender, EventArgs e)
        {
            int idxRow = gridView1.FocusedRowHandle;
            if (aryCirData[idxRow].bSlave)
            {
                return;
            }
            CheckCircuit(idxRow);
        }

        /// <summary>
        /// Toggles the check cell, compared as the text "1". A checked row becomes 0. An unchecked
        /// row becomes 1 only if CheckTestBattery passes for it, and 0 otherwise. LayoutChanged
        /// then redraws the grid.
        /// </summary>
        public void CheckCircuit(int idxRow)
        {
            if (gridView1.GetRowCellValue(idxRow, gridView1.Columns[Resource1.CIRMON_CHECK]).ToString() == "1")
            {
                gridView1.SetRowCellValue(idxRow, gridView1.Columns[Resource1.CIRMON_CHECK], 0);
            }
            else
            {
                if (CheckTestBattery(idxRow))
                {
                    gridView1.SetRowCellValue(idxRow, gridView1.Columns[Resource1.CIRMON_CHECK], 1);
                }
                else
                {
                    gridView1.SetRowCellValue(idxRow, gridView1.Columns[Resource1.CIRMON_CHECK], 0);
                }

            }
            gridView1.LayoutChanged();
        }


        #endregion




        /// <summary>
        /// Sends the focused row's test to the Softpanel mailbox as
        /// "$ShowSchedule;path,circuitID,index,Test". The path is resolved in mode 2 for a master
        /// schedule and in mode 0 otherwise. Sequences only show a message. vsSysSeqName is cleared
        /// before sending.
        /// </summary>
        private void ViewTest()
        {
            int idxRow = gridView1.FocusedRowHandle;
            if (idxRow < 0 || idxRow >= aryCirData.Count) return;
            GridColumn column = gridView1.Columns[idxColMode + 1];
            string strSc2File = gridView1.GetRowCellValue(idxRow, column).ToString();
            if (strSc2File.Length == 0) return;
            // if schedule is a sequence, use sequence viewer instead
            if (IsTestSequence(strSc2File))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Need sequence viewer");
                return;
            }
            CI_CIRCUIT_DATA cirData = aryCirData[idxRow];
            RDB.RDBGetHandleWriteStr("vsSysSeqName", "");
            string strBSEviewer = string.Format("$ShowSchedule;{0},{1},{2},Test",
                GetSc2FilePathName(strSc2File, cirData.IsMasterSchedule ? 2 : 0), cirData.szCirID, cirData.iCircuitIdx);
            Mailbox.Send(MailBoxSentBy, "Softpanel", strBSEviewer);
        }

        /// <summary>
        /// Downloads a file from LabCentral to LocalFilePath
        /// </summary>
        /// <param name="dlg">must not be null and the strFileType must be either "Part" or "Schedule"</param>
        /// <param name="LocalFilePath"></param>
        private void DownloadLabCentralFile(DownloadLabCentralFileDlg dlg, string LocalFilePath)
        {
            // The file's last write time is set to the one chosen in the dialog only after a
            // successful download, and only when the local file exists. A failure to set the time
            // is ignored.
            bool bRet = ConsoleNativeUtil.DownlaodLabCentralFile(dlg.strSelectedFile, LocalFilePath);
            if (bRet)
            {
                if (File.Exists(LocalFilePath))
                {
                    DateTime? lastWTimestamp = dlg.SelectedLastWriteTime;
                    if (lastWTimestamp != null)
                    {
                        try
                        {
                            File.SetLastWriteTime(LocalFilePath, (DateTime)lastWTimestamp);
                        }
                        catch (Exception )
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a new choice in the test combo for the first selected row, which is also the
        /// index into aryCirData. A running circuit, or one with an assigned TR, gets its old test
        /// written back and a message. The download entry fetches a file; any other value is
        /// applied directly. Both paths end by refreshing the test data, notifying the Softpanel
        /// viewer and marking the solution dirty. The early returns skip all three.
        /// </summary>
        protected virtual void OnTest_SelectedValueChanged(object sender, EventArgs e)
        {
            int idxRow = gridView1.GetSelectedRows()[0];
            CI_CIRCUIT_DATA curData = aryCirData[idxRow];
            GridColumn column = gridView1.Columns[idxColMode + 1];
            if (GetStatus(idxRow) == STATUS_RUNNING)
            {
                gridView1.SetRowCellValue(idxRow, column, curData.szTest);
                DevExpress.XtraEditors.XtraMessageBox.Show(Resource1.CIRMON_CANNOT_SWITCH_TEST);
                return;
            }
            if (IsTRAssigned(idxRow))
            {
                gridView1.SetRowCellValue(idxRow, column, curData.szTest);
                DevExpress.XtraEditors.XtraMessageBox.Show(Resource1.CIRMON_CANNOT_SWITCH_TEST_TR);
                return;
            }
            var strNewTest = ((DevExpress.XtraEditors.ComboBoxEdit)sender).EditValue.ToString();
            string strMsg = "";
            if (strNewTest == Resource1.CIRMON_DOWNLOAD)
            {
                DownloadLabCentralFileDlg dlg = new DownloadLabCentralFileDlg();
                dlg.strFileType = "Schedule";
                dlg.parenCtrl = this;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string strFile = dlg.strSelectedFile;
                    // Drops the first path segment of the selected file, so "Folder\Sub\A.sc2"
                    // becomes "Sub\A.sc2" under the local tables folder.
                    int nIdx = strFile.IndexOf("\\");
                    if (nIdx != -1)
                    {
                        strFile = strFile.Substring(nIdx + 1);
                    }
                    // A selection such as "Folder\" is empty after stripping, so the old test is
                    // restored.
                    if (strFile.Length == 0)
                    {
                        gridView1.SetRowCellValue(idxRow, column, curData.szTest);
                        return;
                    }
                    // for folder version, need to give a warning when there's a shared test with different folder structure
                    string strOName = strFile;
                    // strOName is the bare file name, "A.sc2" in the example above, used to look
                    // for the same name elsewhere under tables.
                    nIdx = strOName.LastIndexOf("\\");
                    if (nIdx != -1) strOName = strOName.Substring(nIdx + 1);

                    // check file exits
                    string strPath = INI.Read("TableFilePath", "$SUPPORTDIR\\tables");
                    string strLocalFile = strPath + "\\" + strFile;
                    string strWhere = strPath;
                    // If the exact target path exists, the user is asked before it is overwritten,
                    // and No reverts the cell. If the name exists at a different relative path,
                    // the download is refused and the other location is shown.
                    if (File.Exists(strLocalFile))
                    {
                        strMsg = string.Format(Resource1.DOWNLOAD_FILE_EXIST, dlg.strSelectedFile);
                        if (DevExpress.XtraEditors.XtraMessageBox.Show(strMsg, AppInfo.Name, MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            gridView1.SetRowCellValue(idxRow, column, curData.szTest);
                            return;
                        }
                    }
                    else if (Directory.Exists(strPath) && FileExistsInFolder(strPath, strOName, ref strWhere))
                    {
                        strMsg = string.Format(Resource1.DOWNLOAD_FILENAME_EXIST, strFile, strWhere);
                        DevExpress.XtraEditors.XtraMessageBox.Show(strMsg, AppInfo.Name, MessageBoxButtons.OK);
                        gridView1.SetRowCellValue(idxRow, column, curData.szTest);
                        return;
                    }

                    // add path and create directory if needed
                    nIdx = strLocalFile.LastIndexOf("\\");
                    if (nIdx != -1)
                    {
                        strPath = strLocalFile.Substring(0, nIdx);
                        System.IO.Directory.CreateDirectory(strPath);
                    }

                    DownloadLabCentralFile(dlg, strLocalFile);
                    // clean up file name - remove ".sc2"
                    if (strFile.Length > 4 && strFile.Substring(strFile.Length - 4).ToLower() == ".sc2") strFile = strFile.Substring(0, strFile.Length - 4);
                    UpdateCMTestColumnCell(idxRow, strFile, strLocalFile);
                }
                else
                {
                    gridView1.SetRowCellValue(idxRow, column, curData.szTest);
                    return;
                }
            }
            else
            {
                ApplyTestToCircuit(ref curData, strNewTest);
            }
            SetTestData(idxRow);
            strMsg = "$RefreshCircuitTestViewer;" + curData.iCircuitIdx.ToString(); // it will set dirty by itself
            Mailbox.Send(MailBoxSentBy, "Softpanel", strMsg);
            SetDirtyForSolutionBuilder(); // if there's test change, set dirty to show the banner on Notification
        }

        /// <summary>
        /// A name is stored either as a master schedule or as a test, never as both; the other
        /// field is cleared. Step conditions are refreshed only for a plain test, using its mode-0
        /// .sc2 path.
        /// </summary>
        private void ApplyTestToCircuit(ref CI_CIRCUIT_DATA cirdata, string strTestName)
        {
            if (IsMasterSchedule(strTestName))
            {
                cirdata.szTest = "";
                cirdata.szMasterSchedule = strTestName;
            }
            else
            {
                cirdata.szTest = strTestName;
                cirdata.szMasterSchedule = "";
            }
            if (cirdata.szTest.Length > 0)
            {
                string strFile = GetSc2FilePathName(cirdata.szTest, 0);
                UpdateTestStepCondition(strFile);
            }
        }

        /// <summary>
        /// Writes a downloaded test into the grid cell and into aryCirData, and clears the master
        /// schedule. The name is first matched case-insensitively against the combo items so the
        /// cell shows an item's exact spelling. Rebuild flags are then set, and step conditions are
        /// read from the downloaded local file.
        /// </summary>
        private void UpdateCMTestColumnCell(int idxRow, string szNewTest, string strLocalFile)
        {
            // update data
            GridColumn column = gridView1.Columns[idxColMode + 1];
            var cboTest = (DevExpress.XtraEditors.Repository.RepositoryItemComboBox)column.ColumnEdit;
            AdjustTestBatteryNameCase(ref szNewTest, ref cboTest);
            gridView1.SetRowCellValue(idxRow, column, szNewTest);
            aryCirData[idxRow].szTest = szNewTest;
            aryCirData[idxRow].szMasterSchedule = "";
            // Must change the mode by sending text
            SetRebuildFlags(1, REBUILD_MODE_TEST); // new rebuild mode
            UpdateTestStepCondition(strLocalFile);
        }

        /// <summary>
        /// Replaces strName with the casing of the first combo item that matches it ignoring case;
        /// for example "sub\a" becomes "Sub\A". With no match, strName is left unchanged.
        /// </summary>
        private void AdjustTestBatteryNameCase(ref string strName, ref DevExpress.XtraEditors.Repository.RepositoryItemComboBox cbo)
        {
            int nL = cbo.Items.Count;
            for (int i = 0; i < nL; i++)
            {
                string strTest = cbo.Items[i].ToString();
                if (string.Compare(strName, strTest, true) == 0)
                {
                    strName = strTest;
                    return;
                }
            }
        }

        #endregion
    }
}
