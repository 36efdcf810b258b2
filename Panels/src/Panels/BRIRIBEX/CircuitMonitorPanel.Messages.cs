/*
 * Handles command strings that set a circuit's battery spec or test, handles master-schedule start
 * requests, persists panel layout to XML, and keeps the circuit-channel display settings in
 * CircuitCreation.xml in step with the grid. The two load commands resolve a status channel from
 * the message and always write a numeric result code to it once it resolves: 0 for success and
 * negative codes for each rejection. A master-schedule request either starts the schedule at once
 * or opens one restart dialog per circuit on the UI thread. The dialog's close handler sends the
 * chosen start or restart message and signals _MSStartWait when bStartCircuitThreadStarted is set.
 * Column bookkeeping shares state across methods: ColNames, the grid columns, the data table, each
 * circuit's aryRTV and bAryTimeChan lists, and idxColMode, which marks the Circuit column after
 * the display channels.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraCharts;
using System.Collections.Concurrent;
using System.IO;

namespace Panels.BRIRIBEX
{
    using Console.Shared;

    public partial class CircuitMonitorPanel : Console.ConsoleGridBase, IXmlNodeSerialize, IConsolePanel, IAutomationSupport
    {
        /// <summary>
        /// Applies a battery spec to one circuit when the circuit is not running or paused. On
        /// success it writes 0 to the status channel, updates the grid cell and the saved circuit
        /// data, then asks for a refresh. Codes written on rejection: -1 unknown circuit, -2
        /// unknown spec, -3 circuit not idle.
        /// </summary>
        private void OnLoadBatterySpec(string msg)
        {
            // Expected fields: command name, circuit, spec file path, status channel name; fields
            // after the fourth are ignored.
            string[] msgParts = msg.Split(new char[] { ';' });

            // With fewer than four fields there is no status channel to report to, so the error
            // goes only to the mailbox.
            if (msgParts.Length < 4)
            {
                Mailbox.Send("CircuitMonitorPanel", "softpanel", string.Format("ERROR: Too few arguments in command {0}. Syntax: {1};<cir>;<spec file path>;<status channel>", msg, msgParts[0]));
                return;
            }

            short nType = -1;
            int nStatusChan = -1;
            // nStatusChan is preset to -1 so that a name the lookup cannot resolve is caught by
            // the check below.
            RDB.RDBGetHandle(msgParts[3], "Pending dEU", ref nType, ref nStatusChan);
                
            // No status code can be written without a channel, so this failure is reported only by
            // mailbox.
            if (-1 == nStatusChan)
            {
                Mailbox.Send("CircuitMonitorPanel", "softpanel", string.Format("ERROR: Bad status channel in command {0}.", msg));
                return;
            }

            // Returns a grid row, and the same number is used to index aryCirData below; -1 means
            // no match.
            int circuitRow = GetCircuitRowOnCircuitMonitor(msgParts[1]);

            if (-1 == circuitRow)
            {
                double errorRet = -1; //cir not found
                RDB.RDBWriteDouble(nStatusChan, ref errorRet);

                Mailbox.Send("CircuitMonitorPanel", "softpanel", string.Format("ERROR: Invalid circuit argument in command '{0}'. {1} -> {2}", msg, msgParts[3], errorRet));
                return;
            }

            // Only the bare file name is compared, so a path such as "D:\Specs\PackA.spec" becomes
            // "PackA" and is matched against aryBattNames case-insensitively.
            string battSpec = Path.GetFileNameWithoutExtension(msgParts[2]);
           
            if (!aryBattNames.Contains(battSpec, StringComparer.InvariantCultureIgnoreCase))
            {
                double errorRet = -2; //spec not found
                RDB.RDBWriteDouble(nStatusChan, ref errorRet);

                Mailbox.Send("CircuitMonitorPanel", "softpanel", string.Format("ERROR: Invalid battery spec argument in command '{0}'. {1} -> {2}", msg, msgParts[3], errorRet));
                return;
            }

            // Apply new battery spec only if channel status is idle
            CI_CIRCUIT_DATA circuit = aryCirData[circuitRow];
            // The status check is case-insensitive and rejects only running and paused; faulted,
            // stopped or any other status is allowed to take a new spec.
            string cirStatus = GetStatus(circuitRow);   
            if (new string[] { "running", "paused" }.Contains(cirStatus, StringComparer.InvariantCultureIgnoreCase))
            {                
                double errorRet = -3; //circuit not idle
                RDB.RDBWriteDouble(nStatusChan, ref errorRet);

                Mailbox.Send("CircuitMonitorPanel", "softpanel", string.Format("ERROR: Cannot set battery spec for command '{0}'. Circuit is not idle. {1} -> {2}", msg, msgParts[3], errorRet));
                return;
            }

            // make the change on circuit monitor
            GridColumn colBattSpecs = gridView1.Columns[idxColMode+3];
            // The battery spec column sits three places after idxColMode, following the order
            // LoadDisplayChannels appends: Circuit, Tests, View test, Batt spec.
            gridView1.SetRowCellValue(circuitRow, colBattSpecs, battSpec);

            // update the save file
            circuit.szSpec = battSpec;
            // szSpec is set first because SetBatterySpecData persists this row's data, which must
            // already carry the new spec.
            SetBatterySpecData(circuitRow);

            // 0 is written only after the grid and the saved data are both updated, so a caller
            // polling the channel sees success only when the change is complete.
            double ret = 0.0;
            RDB.RDBWriteDouble(nStatusChan, ref ret);

            // refresh only battery spec of circuit viewer
            msg = "$RefreshCircuitTestViewer;" + circuit.iCircuitIdx.ToString();
            // The refresh message carries the circuit index, not the grid row.
            Mailbox.Send(MailBoxSentBy, "Softpanel", msg);
        }

        /// <summary>
        /// Loads a test onto one circuit by the same steps and result codes as OnLoadBatterySpec,
        /// with -2 meaning the test name is not in aryTestNames. It also rejects an empty circuit
        /// field, finds the grid column by field name, and applies the test through
        /// ApplyTestToCircuit.
        /// </summary>
        private void OnLoadTest(string msg)
        {
            string[] msgParts = msg.Split(new char[] { ';' });

            // An empty circuit field is treated as missing, so no status channel is looked up and
            // only a mailbox error is sent.
            if (msgParts.Length < 4 || string.IsNullOrEmpty(msgParts[1]))
            {
                Mailbox.Send("CircuitMonitorPanel", "softpanel", string.Format("ERROR: Too few arguments in command '{0}'. Syntax: Syntax: {1};<cir>;<spec file path>;<status channel>", msg, msgParts[0]));
                return;
            }

            short nType = -1;
            int nStatusChan = -1;
            RDB.RDBGetHandle(msgParts[3], "Pending dEU", ref nType, ref nStatusChan);

            if (-1 == nStatusChan)
            {
                Mailbox.Send("CircuitMonitorPanel", "softpanel", string.Format("ERROR: Bad status channel in command '{0}'.", msg));
                return;
            }

            int circuitRow = GetCircuitRowOnCircuitMonitor(msgParts[1]);

            if (-1 == circuitRow)
            {
                double errorRet = -1; //cir not found
                RDB.RDBWriteDouble(nStatusChan, ref errorRet);

                Mailbox.Send("CircuitMonitorPanel", "softpanel", string.Format("ERROR: Invalid circuit argument in command '{0}'. {1} -> {2}", msg, msgParts[3], errorRet));
                return;
            }

            // Only the bare test name is matched, case-insensitively, against aryTestNames.
            string test = Path.GetFileNameWithoutExtension(msgParts[2]);

            if (!aryTestNames.Contains(test, StringComparer.InvariantCultureIgnoreCase))
            {
                double errorRet = -2; //test not found
                RDB.RDBWriteDouble(nStatusChan, ref errorRet);

                Mailbox.Send("CircuitMonitorPanel", "softpanel", string.Format("ERROR: Invalid test argument in command '{0}'. {1} -> {2}", msg, msgParts[3], errorRet));
                return;
            }

            // Load test only if channel status is idle
            CI_CIRCUIT_DATA circuit = aryCirData[circuitRow];
            // As with battery specs, only running or paused blocks loading a test.
            string cirStatus = GetStatus(circuitRow);
            if (new string[] { "running", "paused" }.Contains(cirStatus, StringComparer.InvariantCultureIgnoreCase))
            {
                double errorRet = -3; //circuit not idle
                RDB.RDBWriteDouble(nStatusChan, ref errorRet);

                Mailbox.Send("CircuitMonitorPanel", "softpanel", string.Format("ERROR: Cannot load test for command '{0}'. Circuit is not idle. {1} -> {2}", msg, msgParts[3], errorRet));
                return;
            }

            // make the change on circuit monitor
            GridColumn colTests = gridView1.Columns.ColumnByFieldName("Tests");
            // The Tests column is located by field name rather than by an offset from idxColMode.
            gridView1.SetRowCellValue(circuitRow, colTests, test);

            // update the save file
            ApplyTestToCircuit(ref circuit, test);
            SetTestData(circuitRow);
            
            double ret = 0.0;
            // Success is written after the grid and the saved data are updated.
            RDB.RDBWriteDouble(nStatusChan, ref ret);

            // refresh the circuit test viewer
            msg = "$RefreshCircuitTestViewer;" + circuit.iCircuitIdx.ToString();
            Mailbox.Send(MailBoxSentBy, "Softpanel", msg);
        }

        /// <summary>
        /// Accepts a master-schedule request for a single circuit and either starts it directly or
        /// opens the restart dialog. Each of these causes a silent return: fewer than four ';'
        /// fields, a Sender other than "CMP" (case-insensitive), a circuit index that does not
        /// parse or is out of range, or a missing or non-boolean CheckRestart.
        /// </summary>
        private void HandleMasterScheduleMessage(string Message)
        {
            // check that it is for a single circuit
            string[] parts = Message.Split(new char[] { ';' });
            if (parts.Length < 4)
            {
                // not expected! So ignore it
                return;
            }

            // check it is for our robot sequencer
            Dictionary<string, string> dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Named fields are read into a case-insensitive dictionary, so "sender" and "Sender"
            // both match.
            Mailbox.ParseMessageFields(Message, ref dict);
            string Sender = "";
            if (!dict.TryGetValue("Sender", out Sender) || string.Compare(Sender, "CMP", true) != 0)
            {
                return;
            }

            int nCircuitIndex = -1;

            // The circuit index is the run of digits that starts at the 16th character of the
            // first field; for example, if that part reads "3]...", nCircuitIndex becomes 3.
            // Parsing fails when no digit is there.
            if (!int.TryParse(new string(parts[0].Substring(15).TakeWhile(x => char.IsDigit(x)).ToArray()), out nCircuitIndex))
            {
                return;
            }
            // Circuit indexes are 1-based, and the upper bound is the total row count, which
            // includes group-label rows.
            if (nCircuitIndex <= 0 || nCircuitIndex > aryCirData.Count)
            {
                return;
            }

            string checkRestart = "";
            if (!dict.TryGetValue("CheckRestart", out checkRestart))
            {
                // not expected! So ignore it
                return;
            }

            bool bCheckRestart = false;
            // bool.TryParse accepts "true" or "false" in any letter case; anything else drops the
            // message.
            if (!bool.TryParse(checkRestart, out bCheckRestart))
            {
                return;
            }

            string sType = "";
            // If Type is absent, TryGetValue leaves sType null, and that null is passed on to the
            // restart dialog.
            dict.TryGetValue("Type", out sType);            

            // BeginInvoke queues HandleRestart on the control's UI thread, where the dialog can be
            // created and shown. This method returns without waiting for it.
            if (bCheckRestart)
            {
                // start via thread not allowed as this thread is the one busy
                // need to "begin invoke" so that is runs on the the message processing thread
                BeginInvoke(new Action<int, string>(HandleRestart), nCircuitIndex, sType);
            }
            else
            {
                // Without a restart check, the schedule starts from the beginning.
                StartMasterSchedule(false, nCircuitIndex);
            }
        }


        /// <summary>
        /// Maps a restart-dialog result onto a start message: Restart sends a fresh start, and both
        /// resume results send a restart (continue) message.
        /// </summary>
        private void StartMasterSchedule(Console.MasterScheduleRestartDlg.RestartResult result, int CircuitIndex)
        {
            
            // Any other result value matches no case, so nothing is sent and _MSStartWait is not
            // signalled here.
            switch (result)
            {
                case Console.MasterScheduleRestartDlg.RestartResult.Restart:
                    // Start the test from start
                    StartMasterSchedule(false, CircuitIndex);
                    break;

                case Console.MasterScheduleRestartDlg.RestartResult.ResumeMasterSchedule:
                case Console.MasterScheduleRestartDlg.RestartResult.ResumeSchedule:
                    // "continue" the test
                    StartMasterSchedule(true, CircuitIndex);
                    break;
            }
            
        }

        /// <summary>
        /// Sends the start or continue message to the data engine mailslot for the circuit whose
        /// iCircuitIdx equals CircuitIndex. Out-of-range indexes do nothing.
        /// </summary>
        private void StartMasterSchedule(bool Continue, int CircuitIndex)
        {
            if (CircuitIndex <= 0 || CircuitIndex > aryCirData.Count)
            {
                return;
            }

            // find the test name to complete the message
            for (int i = 0; i < aryCirData.Count; i++)
            {
                // The loop does not stop at the first match, so each non-label row carrying this
                // circuit index sends its own message.
                if (!(aryCirData[i]).bGroupLabel && (aryCirData[i]).iCircuitIdx == CircuitIndex)
                {
                    CI_CIRCUIT_DATA cirdata = aryCirData[i];

                    // For test "T1" on circuit 2, Continue=false sends "MasterSchedule[2] Start
                    // T1" and Continue=true sends "GenericMsg MasterSchedule[2] Restart T1".
                    Mailbox.Send(@"\\.\mailslot\softpanel", @"\\.\mailslot\Data_Engine", 
                        Continue ? String.Format("GenericMsg MasterSchedule[{1}] Restart {0}", cirdata.szTestName, CircuitIndex) : 
                                   String.Format("MasterSchedule[{1}] Start {0}", cirdata.szTestName, CircuitIndex));

                    // Wakes the waiting start thread only when that thread is running; the signal
                    // is sent once for each message.
                    if (bStartCircuitThreadStarted)
                    {
                        _MSStartWait.Set();                        
                    }
                }
            }
        }

        /// <summary>
        /// Shows the master-schedule restart dialog for one circuit, keeping at most one dialog per
        /// circuit in cirdata.dlgMSRestart. A second request for the same circuit restores a
        /// minimized or maximized dialog instead of opening a new one. The chosen action is carried
        /// out later in DlgMSRestart_FormClosed.
        /// </summary>
        public void HandleRestart(int CircuitIndex, string sType)
        {
            if (CircuitIndex <= 0 || CircuitIndex > aryCirData.Count)
            {
                return;
            }

            // find the test name to complete the message
            CI_CIRCUIT_DATA cirdata = FindCircuitData(CircuitIndex);
            if (cirdata == null)
            {
                return;
            }
            // The cached dialog is cleared in DlgMSRestart_FormClosed, so a new one is created
            // only after the previous one has closed.
            if (cirdata.dlgMSRestart == null)
            {
                cirdata.dlgMSRestart = new CircuitMasterScheduleRestartDlg(sType);
                // The handler is removed again in DlgMSRestart_FormClosed, so each dialog holds
                // exactly one subscription.
                cirdata.dlgMSRestart.FormClosed += DlgMSRestart_FormClosed;

                // initialize the form for this result
                cirdata.dlgMSRestart.Text = String.Format(Resource1.CIRMON_MS_RESTART_TITLE, cirdata.szCirID); 
                // The dialog carries its circuit index so the close handler can find the circuit
                // without any other state.
                cirdata.dlgMSRestart.CircuitIndex = CircuitIndex;                
                // The Apply All option is offered only while the start thread runs, because only
                // that thread reads _MSStartApplyAll.
                cirdata.dlgMSRestart.ShowApplyAll = bStartCircuitThreadStarted;            

                // Shown modeless with the panel as owner, so this UI-thread call returns at once.
                cirdata.dlgMSRestart.Show(this);
            }
            else if (cirdata.dlgMSRestart.WindowState != FormWindowState.Normal)
            {
                cirdata.dlgMSRestart.ShowApplyAll = bStartCircuitThreadStarted;
                // A dialog that is already in the Normal state is left alone; ShowApplyAll is
                // refreshed only when it is restored.
                cirdata.dlgMSRestart.WindowState = FormWindowState.Normal;
            }            
        }


        /// <summary>
        /// Runs when a restart dialog closes. A user close carries out the chosen action and, for
        /// the start thread, records the result and the Apply All choice. Any other close only
        /// marks the start thread as exiting. In every case the dialog is uncached and
        /// unsubscribed, and the start thread is signalled if it runs.
        /// </summary>
        private void DlgMSRestart_FormClosed(object sender, FormClosedEventArgs e)
        {
            CircuitMasterScheduleRestartDlg dlg = sender as CircuitMasterScheduleRestartDlg;
            
          
            // UserClosing separates the user's own choice from a programmatic close, which starts
            // nothing.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                #region Close by user - take action, restart/start or wait for command from automation

                if (bStartCircuitThreadStarted)
                {
                    // The result and Apply All flag are stored before StartMasterSchedule runs,
                    // because that call can set _MSStartWait and wake the start thread, which then
                    // reads them.
                    _MSStartResult = dlg.Result;
                    _MSStartApplyAll = dlg.ApplyAll;
                }
                
                // Results that match no case in the result overload send nothing.
                StartMasterSchedule(dlg.Result, dlg.CircuitIndex);
                #endregion
            }
            else if (bStartCircuitThreadStarted)
            {
                #region Close via automation - wait for Apply All to be used if set
                // Tells the start thread that this dialog ended without a user decision.
                _MSStartExiting = true;
                #endregion
            }

            // remove from cache
            if (dlg.CircuitIndex > 0 && dlg.CircuitIndex <= aryCirData.Count)
            {
                // Clearing the cached dialog lets the next HandleRestart for this circuit create a
                // new one.
                CI_CIRCUIT_DATA cirdata = FindCircuitData(dlg.CircuitIndex);
                if (cirdata != null)
                {
                    cirdata.dlgMSRestart = null;
                }
            }

            // cleanup
            dlg.FormClosed -= DlgMSRestart_FormClosed;         

            if (bStartCircuitThreadStarted)
            {
                // A user close whose result sends a message signals _MSStartWait twice, once in
                // StartMasterSchedule and once here.
                _MSStartWait.Set();
            }              
        }

        /// <summary>
        /// Returns the first non-label row whose iCircuitIdx equals CircuitIndex, or null.
        /// </summary>
        private CI_CIRCUIT_DATA FindCircuitData(int CircuitIndex)
        {
            for (int i = 0; i < aryCirData.Count; i++)
            {
                if (!(aryCirData[i]).bGroupLabel && (aryCirData[i]).iCircuitIdx == CircuitIndex)
                {
                    return aryCirData[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Reports the first non-label circuit whose szSpec equals strBattName exactly (ordinal,
        /// case-sensitive) and whose status is running, paused, faulted or stopped. Its circuit ID
        /// goes to strCirID; with no such circuit, strCirID is untouched and the result is false.
        /// </summary>
        private bool IsBatteryUsedByRunningCircuit(string strBattName, ref string strCirID)
        {
            for (int i = 0; i < aryCirData.Count; ++i)
            {
                //not group label + used by the battery spec
                if (!aryCirData[i].bGroupLabel && string.Compare(aryCirData[i].szSpec, strBattName) == 0)
                {
                    string cirStatus = GetStatus(i);
                    // Faulted and stopped count as using the battery here, unlike the idle check
                    // in the load commands, which blocks only running and paused.
                    if (cirStatus == STATUS_RUNNING || cirStatus == STATUS_PAUSED || cirStatus == STATUS_FAULTED || cirStatus == STATUS_STOPPED)
                    {
                        strCirID = aryCirData[i].szCirID;
                        return true;
                    }
                }
            }
            return false;
        }

        #region IConsolePanel Members
        /// <summary>
        /// Data-update tick: refreshes button state with the flag false and skips everything in
        /// design mode.
        /// </summary>
        void IConsolePanel.OnUpdateData()
        {
            if (AppInfo.DesignMode)
                return;

            UpdateButtonStatus(this, EventArgs.Empty, false);            
        }

        /// <summary>
        /// UI-update tick: refreshes button state with the flag true, then channel values; both are
        /// skipped in design mode.
        /// </summary>
        void IConsolePanel.OnUpdateUI()
        {
            if (AppInfo.DesignMode)
                return;

            // circuit channel buttons are read and updated here 
            UpdateButtonStatus(this, EventArgs.Empty, true);

            UpdateChannelValues(this, EventArgs.Empty);
        }
        #endregion

        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }
      
        /// <summary>
        /// Reads or writes the panel layout under node. The read side fills aryColWidth and
        /// aryCirMonRows and sets the sort and style properties. The write side builds the same
        /// elements from gridView1 and aryCirData. APID and ShowScanCol are handled the same way in
        /// both directions at the end.
        /// </summary>
        void IXmlNodeSerialize.ReadWrite(bool Read, System.Xml.XmlNode node)
        {
            // Base grid properties are handled before this panel's own elements in both
            // directions.
            GridBasePropertyReadWrite(Read, node);
          
            var objColConvert = new System.Drawing.ColorConverter();
            var objFontConvert = new System.Drawing.FontConverter();
            if (Read)
            {
                // Column Width
                System.Xml.XmlNode childNode = node.SelectSingleNode("columnwidth");
                if (childNode != null)
                {
                    System.Xml.XmlNodeList childNodes = node.SelectNodes("columnwidth/width");
                    for (int i = 0; i < childNodes.Count; ++i)
                    {
                        // Widths are appended to aryColWidth without clearing it first, so reading
                        // twice leaves both sets of widths in the list.
                        aryColWidth.Add(Convert.ToInt32(childNodes[i].InnerText));
                    }
                }
                // Load Rows
                childNode = node.SelectSingleNode("rows");
                if (childNode != null)
                {
                    System.Xml.XmlNodeList childNodes = node.SelectNodes("rows/row");
                    System.Xml.XmlNode childData = null;
                    for (int i = 0; i < childNodes.Count; ++i)
                    {
                        // Each row element must contain circuitid, isgrouplabel and grouplabel
                        // children; a missing child throws when InnerText is read.
                        CIRCUIT_MON_ROW row = new CIRCUIT_MON_ROW();
                        childData = childNodes[i].SelectSingleNode("circuitid");
                        row.szCirID = childData.InnerText;
                        childData = childNodes[i].SelectSingleNode("isgrouplabel");
                        row.bGroupLabel = Convert.ToBoolean(childData.InnerText);
                        childData = childNodes[i].SelectSingleNode("grouplabel");
                        row.szGroupLabel = childData.InnerText;
                        // Read rows go into aryCirMonRows, while the write side takes its rows
                        // from aryCirData.
                        aryCirMonRows.Add(row);
                    }
                }
                // Sort
                childNode = node.SelectSingleNode("sort/column");
                // sort/column and sort/ascending are read without null checks, so layouts without
                // a sort section cannot be read.
                strSortColTitle = childNode.InnerText;
                childNode = node.SelectSingleNode("sort/ascending");
                bSortAscending = Convert.ToBoolean(childNode.InnerText);
                childNode = node.SelectSingleNode("GroupLabelForeColor");
                if (childNode != null)
                {
                    // Colors are converted with the current culture, the same converter the write
                    // side uses.
                    GroupLabelForeColor = (System.Drawing.Color)objColConvert.ConvertFromString(childNode.InnerText);
                }
                childNode = node.SelectSingleNode("GroupLabelBackColor");
                if (childNode != null)
                {
                    GroupLabelBackColor = (System.Drawing.Color)objColConvert.ConvertFromString(childNode.InnerText);
                }
                childNode = node.SelectSingleNode("GroupLabelFont");
                if (childNode != null)
                {
                    // The font is read and written with invariant-culture strings, so a saved font
                    // reads back the same under any locale.
                    GroupLabelFont = (System.Drawing.Font)objFontConvert.ConvertFromInvariantString(childNode.InnerText);
                }

                // Slave Circuit color
                childNode = node.SelectSingleNode("SlaveCirForeColor");
                if (childNode != null)
                {
                    SlaveCirForeColor = (System.Drawing.Color)objColConvert.ConvertFromString(childNode.InnerText);
                }
                childNode = node.SelectSingleNode("SlaveCirBackColor");
                if (childNode != null)
                {
                    SlaveCirBackColor = (System.Drawing.Color)objColConvert.ConvertFromString(childNode.InnerText);
                }

                childNode = node.SelectSingleNode("ShowSelectTRCol");
                if (childNode != null)
                {
                    // ShowSelectTRCol and DisableManualControl keep their current values when
                    // their elements are absent.
                    ShowSelectTRCol = Convert.ToBoolean(childNode.InnerText);
                }
                childNode = node.SelectSingleNode("DisableManualControl");
                if (childNode != null)
                {
                    DisableManualControl = Convert.ToBoolean(childNode.InnerText);
                }
                
            }
            else
            {
                // Column Width
                System.Xml.XmlNode root = node.OwnerDocument.CreateElement("columnwidth");
                System.Xml.XmlElement element = null;
                // One width is written per grid column in gridView1.Columns order, which is the
                // order the read side restores into aryColWidth.
                foreach (GridColumn col in gridView1.Columns)
                {
                    element = node.OwnerDocument.CreateElement("width");
                    element.InnerText = col.Width.ToString();
                    root.AppendChild(element);
                }
                node.AppendChild(root);
                // Rows
                root = node.OwnerDocument.CreateElement("rows");
                foreach (CI_CIRCUIT_DATA row in aryCirData)
                {
                    System.Xml.XmlNode child = root.OwnerDocument.CreateElement("row");
                    element = root.OwnerDocument.CreateElement("circuitid");
                    element.InnerText = row.szCirID;
                    child.AppendChild(element);
                    // Appending a node that is already the last child moves it to the end, where
                    // it already is, so each circuit yields a single row element.
                    root.AppendChild(child);
                    element = root.OwnerDocument.CreateElement("isgrouplabel");
                    element.InnerText = row.bGroupLabel.ToString();
                    child.AppendChild(element);
                    root.AppendChild(child);
                    element = root.OwnerDocument.CreateElement("grouplabel");
                    element.InnerText = row.szGroupLabel;
                    child.AppendChild(element);
                    root.AppendChild(child);
                }
                node.AppendChild(root);
                // Sort
                root = node.OwnerDocument.CreateElement("sort");
                element = node.OwnerDocument.CreateElement("column");
                element.InnerText = strSortColTitle;
                root.AppendChild(element);
                element = node.OwnerDocument.CreateElement("ascending");
                element.InnerText = bSortAscending.ToString();
                root.AppendChild(element);
                node.AppendChild(root);
                //Color
                element = node.OwnerDocument.CreateElement("GroupLabelForeColor");
                // Colors are stored as converter strings and parsed back with ConvertFromString on
                // read.
                element.InnerText = objColConvert.ConvertToString(GroupLabelForeColor);
                node.AppendChild(element);
                element = node.OwnerDocument.CreateElement("GroupLabelBackColor");
                element.InnerText = objColConvert.ConvertToString(GroupLabelBackColor);
                node.AppendChild(element);
                //Font
                element = node.OwnerDocument.CreateElement("GroupLabelFont");
                element.InnerText = objFontConvert.ConvertToInvariantString(GroupLabelFont);
                node.AppendChild(element);

                //Slave circuit color
                element = node.OwnerDocument.CreateElement("SlaveCirForeColor");
                element.InnerText = objColConvert.ConvertToString(SlaveCirForeColor);
                node.AppendChild(element);
                element = node.OwnerDocument.CreateElement("SlaveCirBackColor");
                element.InnerText = objColConvert.ConvertToString(SlaveCirBackColor);
                node.AppendChild(element);

                element = node.OwnerDocument.CreateElement("ShowSelectTRCol");
                element.InnerText = ShowSelectTRCol.ToString();
                node.AppendChild(element);
                element = node.OwnerDocument.CreateElement("DisableManualControl");
                element.InnerText = DisableManualControl.ToString();
                node.AppendChild(element);
            }

            // Common section driven by HMI attributes
            Xml.ReadWritePropertyElement<string>(Read, node, this, "APID","");
            // ShowScanCol falls back to the current _ShowScanCol value and APID to an empty string
            // when read finds no element.
            Xml.ReadWritePropertyElement<bool>(Read, node, this, "ShowScanCol", this._ShowScanCol);
        }

        /// <summary>
        /// Rebuilds aryCirChan from the channel list in CircuitCreation.xml under the support
        /// directory. A channel is taken only when it has a non-empty display element. display and
        /// time are true only for "true" in any letter case. Any exception, including a missing
        /// file or a non-numeric Visible_ColIndex, returns false and leaves aryCirChan holding the
        /// channels read so far.
        /// </summary>
        private bool LoadAllCircuitChannels()
        {
            aryCirChan.Clear();
            bool bRet = true;
            System.Xml.XmlDocument pubDoc = new System.Xml.XmlDocument();
            // The INI read with an empty section returns the support-directory path of
            // CircuitCreation.xml, after the $SUPPORTDIR token is expanded.
            string sPath = INI.Read("", @"$SUPPORTDIR\CircuitCreation.xml", "");
            try
            {
                pubDoc.Load(sPath);
                System.Xml.XmlNodeList xClNodes = pubDoc.SelectNodes("circuitcreate/channels/channel");
                foreach (System.Xml.XmlElement xCh in xClNodes)
                {
                    CI_CIRCUIT_CHAN cChan = new CI_CIRCUIT_CHAN();

                    string display = Xml.ReadChildElement<string>(xCh, "display", "");
                    // Channels whose display element is missing or empty are skipped entirely and
                    // are never shown.
                    if (display.Length > 0)
                    {
                        if (string.Equals(display, "true", StringComparison.OrdinalIgnoreCase))
                        {
                            cChan.bDisplay = true;
                        }
                        else
                        {
                            cChan.bDisplay = false;
                        }
                        cChan.strPurpose = Xml.ReadChildElement<string>(xCh, "purpose", "");
                        cChan.striTestName = Xml.ReadChildElement<string>(xCh, "itestname", "");
                        string Visible_ColIndex = Xml.ReadChildElement<string>(xCh, "Visible_ColIndex", "-1");
                        // Visible_ColIndex defaults to -1, which puts such channels first among
                        // the displayed channels when SortCircuitChannelArray orders them.
                        cChan.iVisible_ColIdx = Convert.ToInt32(Visible_ColIndex);

                        display = Xml.ReadChildElement<string>(xCh, "time", "");
                        if (string.Equals(display, "true", StringComparison.OrdinalIgnoreCase))
                        {
                            cChan.bTime = true;
                        }
                        else
                        {
                            cChan.bTime = false;
                        }

                        aryCirChan.Add(cChan);
                    }
                }

            }
            catch (Exception)
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Brings CircuitCreation.xml and the grid in line with the bDisplay flags in aryCirChan. A
        /// channel flagged for display but stored as "false" is written as "true" and given a new
        /// column just before the Circuit column. A channel not flagged but stored as "true" is
        /// written as "false" and its column is removed. When anything changed, or bChanged was
        /// passed in as true, every channel's Visible_ColIndex is recomputed from the grid. The
        /// file is then saved and aryCirChan re-sorted.
        /// </summary>
        private bool SaveCircuitChannel(bool bChanged)
        {
            bool bRet = true;
            System.Xml.XmlDocument pubDoc = new System.Xml.XmlDocument();
            string sPath = INI.Read("", @"$SUPPORTDIR\CircuitCreation.xml", "");
            string strTemp = "";
            string strColName = "";
            string strChangedColName = "";
            try
            {
                // Any exception from loading or editing the document sets the result to false and
                // skips the save.
                pubDoc.Load(sPath);
                System.Xml.XmlNodeList xClNodes = pubDoc.SelectNodes("circuitcreate/channels/channel");
                foreach (System.Xml.XmlElement xCh in xClNodes)
                {
                    string display = Xml.ReadChildElement<string>(xCh, "display", "");
                    // Channels with no display value are never matched, matching how
                    // LoadAllCircuitChannels skipped them.
                    if (display.Length > 0)
                    {
                        strColName = Xml.ReadChildElement<string>(xCh, "itestname", "");
                        for (int j = 0; j < aryCirChan.Count; ++j)
                        {
                            // itestname is matched exactly (ordinal, case-sensitive) against
                            // striTestName.
                            if (strColName == aryCirChan[j].striTestName)
                            {
                                if (aryCirChan[j].bDisplay && string.Equals(display, "false", StringComparison.OrdinalIgnoreCase))
                                {
                                    Xml.WriteChildElement<string>(xCh, "display", "true");
                                    bChanged = true;
                                    strChangedColName = aryCirChan[j].striTestName;

                                    // Inserting at idxColMode puts the new channel just before the
                                    // Circuit column, after every already shown channel.
                                    ColNames.Insert(idxColMode, strChangedColName);
                                    foreach (CI_CIRCUIT_DATA cirdata in aryCirData)
                                    {
                                        if (!cirdata.bGroupLabel)
                                        {
                                            strTemp = aryCirChan[j].striTestName;
                                            // Channel names without "Cct0" get the circuit index
                                            // appended, e.g. "Volt" on circuit 3 becomes
                                            // "Volt[3]"; names with "Cct0" have it replaced by the
                                            // circuit ID.
                                            if (strTemp.IndexOf("Cct0") == -1)
                                            {
                                                strTemp += "[" + cirdata.iCircuitIdx.ToString() + "]";
                                            }
                                            else
                                            {
                                                strTemp = strTemp.Replace("Cct0", cirdata.szCirID);
                                            }
                                            RealtimeValue cValue = RealtimeValue.Create(strTemp, -1);
                                            // The offset IDX_CIRCUIT_INDEX + 1 turns a ColNames
                                            // index into an aryRTV index. For example, with
                                            // IDX_CIRCUIT_INDEX = 1 and idxColMode = 5, the value
                                            // goes to aryRTV index 3. bAryTimeChan is kept
                                            // parallel to aryRTV at the same index.
                                            cirdata.aryRTV.Insert(idxColMode - IDX_CIRCUIT_INDEX - 1, cValue);
                                            cirdata.bAryTimeChan.Insert(idxColMode - IDX_CIRCUIT_INDEX - 1, aryCirChan[j].bTime);
                                        }
                                    }

                                    this.data.Columns.Add(this.ColNames[idxColMode], typeof(string));
                                    // The data-table column, the grid column and the merged-cell
                                    // registration are added in that order, so
                                    // gridView1.Columns[idxColMode] is the column just inserted.
                                    AddColumn(idxColMode, false);
                                    GridColumn colSlv = gridView1.Columns[idxColMode];
                                    GridMergeHandler.AddMergedCellColumn(colSlv);                                    
                                    
                                    // idxColMode moves right by one, so it again points at the
                                    // Circuit column and the offsets used by the load commands
                                    // stay valid.
                                    idxColMode++;
                                    
                                    // Only one entry in aryCirChan is handled per XML channel; the
                                    // loop over aryCirChan stops at the first name match whether
                                    // or not anything changed.
                                    break;
                                }
                                else if (!aryCirChan[j].bDisplay && string.Equals(display, "true", StringComparison.OrdinalIgnoreCase))
                                {
                                    Xml.WriteChildElement<string>(xCh, "display", "false");
                                    bChanged = true;

                                    //For CircuitMonitor
                                     
                                    GridColumn col = gridView1.Columns[strColName];
                                    // The column is unregistered from cell merging before it is
                                    // removed from the grid.
                                    GridMergeHandler.RemoveMergedCellColumn(col);
                                    // col.AbsoluteIndex is taken before the column is removed
                                    // from the grid, and the later RemoveAt calls use that value.
                                    int absIdx = col.AbsoluteIndex;
                                    gridView1.Columns.RemoveAt(absIdx);                                    

                                    //For Data Source;
                                    DataColumn gridColumn = this.data.Columns[strColName];
                                    // The data-table column is removed by name, while ColNames and
                                    // the per-circuit lists are trimmed by absIdx below. This
                                    // depends on the grid's absolute column order matching
                                    // ColNames.
                                    this.data.Columns.Remove(gridColumn);

                                    //For All variables
                                    ColNames.RemoveAt(absIdx);
                                    foreach (CI_CIRCUIT_DATA cirdata in aryCirData)
                                    {
                                        if (!cirdata.bGroupLabel)
                                        {
                                            // The same IDX_CIRCUIT_INDEX + 1 offset maps absIdx to
                                            // the channel's slot in aryRTV and bAryTimeChan, which
                                            // are trimmed together.
                                            cirdata.aryRTV.RemoveAt(absIdx - IDX_CIRCUIT_INDEX - 1);
                                            cirdata.bAryTimeChan.RemoveAt(absIdx - IDX_CIRCUIT_INDEX - 1);
                                        }
                                    }
                                    // Removing a display column shifts the Circuit column one
                                    // place left.
                                    idxColMode--;

                                    break;
                                }
                                break;
                            }
                        }
                    }
                }
                
                //Modify the xml doc for Column index for auto saving
                //circuitcreate/channels/channel/Visible_ColIndex
                if (bChanged)
                {
                    foreach (System.Xml.XmlElement xCh in xClNodes)
                    {
                        // Every channel is reset to -1 first, so channels not shown, or with no
                        // grid column whose caption matches, end up at -1 in the file.
                        Xml.WriteChildElement<string>(xCh, "Visible_ColIndex", "-1");
                        if (Xml.ReadChildElement<string>(xCh, "display", "") == "true")
                        {
                            strColName = Xml.ReadChildElement<string>(xCh, "itestname", "");
                            for (int i = 0; i < gridView1.Columns.Count; ++i)
                            {
                                if (strColName == gridView1.Columns[i].Caption)
                                {
                                    // The stored index is the grid's visible index minus 1 when
                                    // ShowSelectTRCol is true, e.g. visible index 4 is saved as 3.
                                    // aryCirChan receives the same value.
                                    Xml.WriteChildElement<string>(xCh, "Visible_ColIndex", 
                                        (gridView1.Columns[i].VisibleIndex - Convert.ToInt32(ShowSelectTRCol)).ToString());
                                    for (int j = 0; j < aryCirChan.Count; ++j)
                                    {
                                        if (strColName == aryCirChan[j].striTestName)
                                        {
                                            aryCirChan[j].iVisible_ColIdx = gridView1.Columns[i].VisibleIndex - Convert.ToInt32(ShowSelectTRCol);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
              
            }
            catch (Exception)
            {
                bRet = false;
            }
            if (bRet && bChanged)
            {
                // The file is written only when no exception occurred and something changed; the
                // re-sort then applies the new Visible_ColIndex values.
                pubDoc.Save(sPath);
                SortCircuitChannelArray();
            }
            return bRet;
        }

        /// <summary>
        /// Reorders aryCirChan in place so displayed channels come first, ordered by
        /// iVisible_ColIdx, followed by non-displayed channels in their existing order. For
        /// example, displayed indexes 2, 0 and -1 end up as -1, 0, 2.
        /// </summary>
        private void SortCircuitChannelArray()
        {
            List<CI_CIRCUIT_CHAN> displays = new List<CI_CIRCUIT_CHAN>();
            List<CI_CIRCUIT_CHAN> noDisplays = new List<CI_CIRCUIT_CHAN>();
            foreach (CI_CIRCUIT_CHAN chan in aryCirChan)
            {
                if (chan.bDisplay)
                {
                    displays.Add(chan);
                }
                else
                {
                    noDisplays.Add(chan);
                }
            }
            // OrderBy is stable, so displayed channels with equal indexes keep their relative
            // order.
            List<CI_CIRCUIT_CHAN> newChan = displays.OrderBy(o => o.iVisible_ColIdx).ToList();
            aryCirChan.Clear();
            foreach (CI_CIRCUIT_CHAN chan in newChan)
            {
                aryCirChan.Add(chan);
            }
            foreach (CI_CIRCUIT_CHAN chan in noDisplays)
            {
                aryCirChan.Add(chan);
            }
        }

        /// <summary>
        /// Appends the displayed channel names and the four fixed circuit columns to ColNames, and
        /// sets idxColMode to the Circuit column. It then gives each non-label circuit one realtime
        /// value and one time flag per displayed channel, in column order. ColNames and the
        /// per-circuit lists are appended to, not cleared.
        /// </summary>
        private void LoadDisplayChannels()
        {
            List<bool> aryIsTime = new List<bool>();
            List<string> aryDisplayChanNames = new List<string>();

            SortCircuitChannelArray();
            foreach (CI_CIRCUIT_CHAN chan in aryCirChan)
            {
                // After sorting, every displayed channel comes before the first non-displayed one,
                // so stopping here still takes all displayed channels.
                if (!chan.bDisplay)
                {
                    //Get first no-display
                    break;
                }
                ColNames.Add(chan.striTestName);
                aryDisplayChanNames.Add(chan.striTestName);
                aryIsTime.Add(chan.bTime);
            }            

            //add more for Circuit
            ColNames.Add(Resource1.CIRMON_CIRCUIT);
            // idxColMode is the index of the Circuit column; Tests, View test and Batt spec follow
            // at +1, +2 and +3.
            idxColMode = ColNames.Count - 1;
            ColNames.Add(Resource1.CIRMON_TESTS);
            ColNames.Add(Resource1.CIRMON_VIEW_TEST);
            ColNames.Add(Resource1.CIRMON_BATT_SPEC);

            foreach (CI_CIRCUIT_DATA cirdata in aryCirData)
            {
                if (!cirdata.bGroupLabel)
                {
                    //Gets realtime value
                    int i = 0;
                    foreach (string strTemp in aryDisplayChanNames)
                    {
                        string strTempName;
                        // The same naming rule as SaveCircuitChannel: "Volt" on circuit 3 becomes
                        // "Volt[3]", and "Cct0" in a name is replaced by the circuit ID.
                        if (strTemp.IndexOf("Cct0") == -1)
                        {
                            strTempName = strTemp + "[" + cirdata.iCircuitIdx.ToString() + "]";
                        }
                        else
                        {
                            strTempName = strTemp.Replace("Cct0", cirdata.szCirID);
                        }
                        RealtimeValue cValue = RealtimeValue.Create(strTempName, -1);
                        cirdata.aryRTV.Add(cValue);
                        // aryIsTime was filled in step with aryDisplayChanNames, so index i gives
                        // each channel's time flag.
                        cirdata.bAryTimeChan.Add(aryIsTime[i]);
                        ++i;
                    }
                }
            }
        }
    }
}
