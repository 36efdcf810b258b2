/*
 * Shows the data logs reported on the DataLogStatus mailslot and sends start, stop, cancel and
 * quick-log commands to the Data_Engine mailslot. The constructor opens the mailslot for reading
 * and throws if that fails. OnUpdateUI then reads every pending message: "L" messages go to a
 * capped event list, and "S" messages add or update one list-view row per log name, with the
 * parsed LogStatus kept in the row's Tag. UpdateButtons sets which buttons are enabled from the
 * selected row's status text, its temp flag and ReadOnly. Quick-log values come from the selected
 * temporary log or a new unique name, and the rate and order list are cached per log name.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Console.Shared;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using System.Security.Cryptography;
using System.Collections.Specialized;
using System.Xml;

namespace Panels.Tools
{
    /// <summary>
    /// A console panel that lists data logs with their status, type, duration, wait channel and
    /// output file, plus a list of recent log events and the current data folder.
    /// </summary>
    [ConsolePanel, SecurityOption("Use Data Log Status Window")]
    [DisplayNameLocalized(typeof(Panels.Tools.Properties.Resources), "DATA_LOG_STATUS_PANEL")]
    [ImageAttribute(typeof(Panels.Tools.Properties.Resources), "DataLogs")]
    public class DataLogStatusPanel : System.Windows.Forms.UserControl, IConsolePanel, IXmlNodeSerialize
    {
        /// <summary>
        /// Read side of the DataLogStatus mailslot, used by OnUpdateUI. The same helper also sends
        /// commands to other mailslots (Data_Engine, Softpanel) by passing an explicit target name.
        /// </summary>
        MailslotHelper _Mailslot = new MailslotHelper(@"\\.\mailslot\DataLogStatus", 0);
        /// <summary>
        /// Taken by OnUpdateUI, UpdateButtons, btnDataMiner_Click and PrepareQuickLogForm. Monitor
        /// locks are re-entrant, so UpdateButtons can run inside OnUpdateUI's lock without
        /// deadlocking.
        /// </summary>
        object _Lock = new object();
		/// <summary>
		/// Refreshed from the DRHoldForReviewDir INI value on every OnUpdateUI. LaunchDataMiner
		/// uses it as the base folder for relative data file names.
		/// </summary>
		string _DataDir;
		/// <summary>
		/// Last rate entered in the quick log dialog, keyed by log name. ProcessQuickLogForm writes
		/// it and PrepareQuickLogForm reads it. StringDictionary lowercases its keys, so
		/// "QuickLog1" and "quicklog1" share one entry.
		/// </summary>
		StringDictionary _LogRates = new StringDictionary();
        /// <summary>
        /// Last order list entered for each log name, kept like _LogRates. PrepareQuickLogForm
        /// falls back to "ALL" when a name has no entry.
        /// </summary>
        StringDictionary _LogOrderLists = new StringDictionary();
        /// <summary>
        /// When true, UpdateButtons disables Start, Stop, Cancel and Quick Log, whatever row is
        /// selected.
        /// </summary>
        bool _ReadOnly = false;

        public DataLogStatusPanel()
        {
            InitializeComponent();
            // The designer size becomes the smallest size the panel can be shrunk to.
            MinimumSize = Size;

            // No row exists yet, so this leaves Start, Stop and Cancel disabled and sets the quick
            // log caption to its "new" text.
            UpdateButtons();

            // Attempt to open the data log mailslot for reading
            // We need to read for reasons such as UI refresh from other writers
            // It is not clear what need to read other and other messages if we don't refresh the list until after the writers are finished
            // However, 'we' need to read for pblogstat if we are to be the writer to Data Engine
            // I'm assuming that 
            // - pblogstat always exits and gives us a chance to try and open for reading
            // - Data Log Status is the writer presuming not exception occurs
            // - The use of the same mailslot includes read exclusion 
            // - Opening the same mailslot for reading from multiple processes is permitted
            if (!_Mailslot.Open())
                throw new Exception(Properties.Resources.DATA_LOG_STATUS_RUNNING);

            // The mailslot is closed from the Disposed event, not from Dispose(bool), so it is
            // released after the designer components.
            Disposed += new EventHandler(DataLogStatusPanel_Disposed);
        }

        void DataLogStatusPanel_Disposed(object sender, EventArgs e)
        {
            _Mailslot.Close();
        }

		/// <summary>
		/// PP supports macros in the parameter output file:
		///     $date
		///     $time
		///     $sitenum
		/// Support them here too
		/// </summary>
		void SubstituteName ( ref string sOutputFile )
		{
			// One buffer serves both substitution passes. Its capacity of 512 is passed along with
			// it on each call.
			StringBuilder sb = new StringBuilder(512);
			string sIn = sOutputFile;

            // Look up output file ID in master.ini, only if output file starts
            // with '$'
            // Other processes have also inconsistently looked up the master.ini
            // hence the -20 patch
            if (sOutputFile.StartsWith("$"))
            {
                // Only names starting with '$' are treated as entries to look up. The first read
                // fetches the master.ini file name, and the second resolves the output file entry
                // against it.
                string sFilename = INI.Read("Dummy", @"$SUPPORTDIR\master.ini", "");
                sIn = INI.Read(sOutputFile, "", sFilename);
            }

            // First pass: file macros are expanded into sb.
            TORSANORUtil.MacroSubstituteFile(sIn, sb, sb.Capacity, null);

			sIn = sb.ToString();
			// Emptied so the second pass writes into an empty buffer instead of after the first
			// pass result.
			sb.Clear();
			
			// Second pass runs on the output of the first, so its macros are expanded after the
			// file macros.
			TORSANORUtil.MacroSubstituteRDB(sIn, sb, sb.Capacity);

			sOutputFile = sb.ToString();
		}

        /// <summary>
        /// Maps raw engine status words to localized text. "Stop", "Complete" or "Cancel" anywhere
        /// in the string counts as idle (e.g. "Stopped" gives idle). "WaitChan" and
        /// "Reset/WaitChan" must match exactly. Any other value is shown unchanged.
        /// </summary>
        static string GetStatusText(string s)
        {
            string r = s;
            if (s.IndexOf("Stop") != -1 || s.IndexOf("Complete") != -1 || s.IndexOf("Cancel") != -1)
                r = Properties.Resources.DATA_LOG_STATUS_IDLE; 
            else if (s.Equals("WaitChan") || s.Equals("Reset/WaitChan"))
                r = Properties.Resources.DATA_LOG_STATUS_WAIT; 
            else if (s.Equals("Logging"))
                r = Properties.Resources.DATA_LOG_STATUS_LOGGING; 
            return r;
        }

        /// <summary>
        /// Only "TransientTD" is localized; other type names are displayed as sent.
        /// </summary>
        static string GetTypeText(string s)
        {
            string r = s;
            if (s == "TransientTD")
                r = Properties.Resources.DATA_LOG_STATUS_TRANSIENT_TD;
            return r;
        }

        /// <summary>
        /// Parsed form of one status message, stored in each list-view row's Tag. Being a struct,
        /// it is boxed into the Tag as a copy, so updates replace the whole Tag rather than editing
        /// fields.
        /// </summary>
        internal struct LogStatus
        {
            internal string name;
            internal string type;
            internal string status;
            internal string file;
            internal string duration;
            internal string waitchan;
            /// <summary>
            /// True for any status message whose second character is not 'F'. Those rows are drawn
            /// blue and can be edited through the quick log dialog.
            /// </summary>
            internal bool temp;
        };

        #region IConsolePanel implementation

        /// <summary>
        /// Reads every message waiting on the mailslot before returning. Messages starting with
        /// anything other than 'L' or 'S' are read and dropped.
        /// </summary>
        public void OnUpdateUI()
        {
            lock (_Lock)
            {
                string sDesk = "";
                string sMessage = "";
                while (_Mailslot.Check(ref sDesk, ref sMessage))
                {
                    if (sMessage.StartsWith(("L")))
                    {
                        // Log message
                        string s = System.DateTime.Now.ToLongTimeString() + " " + sMessage.Substring(1);
                        // Drops the oldest line before adding once the list has more than 300
                        // entries. The list grows to 301 lines and then stays there: at 301 one
                        // line is removed, leaving 300, and the new one makes 301 again.
                        if (listBoxEvents.ItemCount > 300)
                            listBoxEvents.Items.RemoveAt(0);
                        listBoxEvents.Items.Add(s);
                    }
                    else if (sMessage.StartsWith("S"))
                    {
                        // Status message
                        LogStatus ls = new LogStatus();
                        // The second character is the temp/final flag, so the fields start at
                        // index 2 and are tab-separated. For example,
                        // "SFLog1\tSnapshot\tLogging\tout.dat\t5\tCh1" gives name Log1, type
                        // Snapshot, status Logging, file out.dat, duration 5, wait channel Ch1,
                        // temp false. Fields after the type are optional and default to "".
                        string[] fields = sMessage.Substring(2).Split('\t');
                        ls.name = fields[0];
                        ls.type = fields[1];
                        ls.status = fields.Length > 2 ? fields[2] : "";
                        ls.file = fields.Length > 3 ? fields[3] : "";
                        SubstituteName(ref ls.file);
                        ls.duration = fields.Length > 4 ? fields[4] : "";
                        ls.waitchan = fields.Length > 5 ? fields[5] : "";
                        ls.temp = !sMessage.StartsWith("SF");

                        // Locate existing item and update it or add a new one
                        ListViewItem item = null;
                        // Rows are matched by exact name text. The list view sorts by name, so row
                        // positions do not follow arrival order.
                        foreach (ListViewItem lvi in listViewLogs.Items)
                        {
                            if (lvi.Text == ls.name)
                            {
                                item = lvi;
                                break;
                            }
                        }

                        if (item == null)
                        {
                            // Add
                            item = new ListViewItem(ls.name);
                            item.Tag = ls;
                            // Sub-item order must match the column order set in
                            // InitializeComponent: status 1, type 2, duration 3, wait channel 4,
                            // file 5. UpdateButtons, btnDataMiner_Click and the update branch
                            // below use these indices.
                            ListViewItem.ListViewSubItem[] subitems = new ListViewItem.ListViewSubItem[]
                            {
                                new ListViewItem.ListViewSubItem(item, GetStatusText(ls.status)),
                                new ListViewItem.ListViewSubItem(item, GetTypeText(ls.type)),
                                new ListViewItem.ListViewSubItem(item, ls.duration),
                                new ListViewItem.ListViewSubItem(item, ls.waitchan),
                                new ListViewItem.ListViewSubItem(item, ls.file),
                            };
                            item.SubItems.AddRange(subitems);
                            item.ForeColor = ls.temp ? System.Drawing.Color.Blue : System.Drawing.Color.Black;
                            listViewLogs.Items.Add(item);
                        }
                        else
                        {
                            // Update
                            item.SubItems[1].Text = GetStatusText(ls.status);
                            item.SubItems[2].Text = GetTypeText(ls.type);
                            item.SubItems[3].Text = ls.duration;
                            item.SubItems[4].Text = ls.waitchan;
                            item.SubItems[5].Text = ls.file;
                            item.Tag = ls;
                        }

                        // Update button state based on highlighted item
                        UpdateButtons();
                    }
                }

				// Read on every refresh, so a change to the INI value appears without reopening
				// the panel.
				_DataDir = INI.Read("DRHoldForReviewDir", @"$SUPPORTDIR\HoldForReview", "");

                // Display the project directory in the browse line
                if (_DataDir != labelProjectFolder.Text)
                    labelProjectFolder.Text = _DataDir;
            }
        }

        /// <summary>
        /// The remaining IConsolePanel members are inert. Data updates, messages and the circuit
        /// index are ignored, the panel never reports itself dirty, and it offers no actions menu.
        /// </summary>
        public void OnUpdateData()
        {
        }

        public void OnMessage(string Message)
        {
        }

        public int CircuitIndex
        {
            set { }
        }

        public bool IsDirty
        {
            set
            {
            }
            get
            {
                return false;
            }
        }

        public DevExpress.XtraBars.PopupMenu Actions
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Setting this re-evaluates the buttons at once, so switching to read-only disables them
        /// without waiting for a selection change.
        /// </summary>
        public bool ReadOnly
        {
            set
            {
                _ReadOnly = value;
                UpdateButtons();
            }
            get
            {
                return _ReadOnly;
            }
        }
        #endregion

        /// <summary>
        /// Start is enabled only for an idle log, and Stop and Cancel only for a non-idle one. Idle
        /// is detected by comparing the status cell with the localized idle text, which works
        /// because GetStatusText writes exactly that string.
        /// </summary>
        void UpdateButtons()
        {
            lock (_Lock)
            {
                // Update button state
                bool bIdle = false;
                bool bTemp = false;
                bool bSelection = listViewLogs.SelectedItems.Count > 0;
                if (bSelection)
                {
                    ListViewItem item = listViewLogs.SelectedItems[0];
                    bIdle = (item.SubItems[1].Text == Properties.Resources.DATA_LOG_STATUS_IDLE); 
                    // Every row's Tag holds a LogStatus set in OnUpdateUI, so this unboxing relies
                    // on rows being added only there.
                    bTemp = ((LogStatus)item.Tag).temp;
                }

                btnStart.Enabled = !_ReadOnly && bSelection && bIdle;
                btnStop.Enabled = !_ReadOnly && bSelection && !bIdle;
                btnCancel.Enabled = !_ReadOnly && bSelection && !bIdle;

                // Update quick log button state
                btnQuickLog.Text = bTemp ? 
                    Properties.Resources.DATA_LOG_STATUS_EDIT_QUICK_LOG : Properties.Resources.DATA_LOG_STATUS_NEW_QUICK_LOG;
                btnQuickLog.Enabled = !_ReadOnly;
            }
        }

        private void listViewLogs_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// The list allows a single selection, and these buttons are enabled only while a row is
        /// selected, so SelectedItems[0] is the chosen log. The engine is sent "LOG START" followed
        /// by the row's name.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            _Mailslot.Send(@"\\.\mailslot\Data_Engine", string.Format("LOG START {0}", listViewLogs.SelectedItems[0].Text));
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            _Mailslot.Send(@"\\.\mailslot\Data_Engine", string.Format("LOG STOP {0}", listViewLogs.SelectedItems[0].Text));
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            _Mailslot.Send(@"\\.\mailslot\Data_Engine", string.Format("LOG CANCEL {0}", listViewLogs.SelectedItems[0].Text));
            // Cancel also posts an "Aborting log" notice to the Softpanel mailslot, after the
            // engine command.
            _Mailslot.Send(@"\\.\mailslot\Softpanel", string.Format("Aborting log {0}", listViewLogs.SelectedItems[0].Text));
        }

        internal class LoadFileEventArgs : EventArgs
        {
            public string sFile;
            public LoadFileEventArgs(string fileIn)
            {
                sFile = fileIn;
            }
        }

        /// <summary>
        /// The file name is combined with _DataDir. Path.Combine returns the second part unchanged
        /// when it is already rooted. An empty name sends the command with an empty path.
        /// </summary>
        void LaunchDataMiner ( string sDataFile )
        {
			string sDir = "";
			if (!string.IsNullOrEmpty(sDataFile))
				sDir = System.IO.Path.Combine(_DataDir, sDataFile);

			_Mailslot.Send(@"\\.\mailslot\softpanel", "$SendTool;DatFileBrowserPanel;$LoadFile;" + sDir);
        }
		
        private void btnDataMiner_Click(object sender, EventArgs e)
        {
            lock (_Lock)
            {
                // Use the file of the selected log, if any
                string FileName = "";
                // With no selection, the browser is opened with an empty path.
                if (listViewLogs.SelectedItems.Count > 0)
                    FileName = listViewLogs.SelectedItems[0].SubItems[5].Text;

                LaunchDataMiner(FileName);
            }
        }

        /// <summary>
        /// Fills the dialog either from the selected temporary log or with defaults for a new one.
        /// Final logs, and an empty selection, get the defaults.
        /// </summary>
        void PrepareQuickLogForm(ref QuickLogForm frmQuickLog)
        {
            lock (_Lock)
            {
                // If there is an existing temp log use the values from it
                if (listViewLogs.SelectedItems.Count > 0)
                {
                    LogStatus ls = (LogStatus)listViewLogs.SelectedItems[0].Tag;
                    if (ls.temp)
                    {
                        frmQuickLog.LogName = ls.name;
                        frmQuickLog.LogType = ls.type;
                        // Falls back to "10" when no rate was ever entered for this name in this
                        // panel.
                        frmQuickLog.LogRate = _LogRates.ContainsKey(ls.name) ? _LogRates[ls.name] : "10";
                        {
                            // Non-positive durations are replaced by 10. For example, "0" and "-1"
                            // both give "10", and "2.5" stays "2.5".
                            double d = double.Parse(ls.duration);
                            if (d <= 0)
                                d = 10;
                            frmQuickLog.LogDuration = d.ToString();
                        }
                        frmQuickLog.LogOrderList = _LogOrderLists.ContainsKey(ls.name) ? _LogOrderLists[ls.name] : "ALL";
                        frmQuickLog.LogFile = ls.file;
                        return;
                    }
                }

                // Otherwise choose a default value
                int i = 0;
                bool bUnique;
                string lognameUnique = "";
                // Tries QuickLog1, QuickLog2, and so on until no row name matches, ignoring case.
                // With rows "quicklog1" and "QuickLog2" present, the result is QuickLog3.
                do
                {
                    i++;
                    lognameUnique = string.Format("QuickLog{0}", i);
                    bUnique = true;
                    for (int j = 0; j < listViewLogs.Items.Count && bUnique; j++)
                        bUnique = !listViewLogs.Items[j].Text.Equals(lognameUnique, System.StringComparison.OrdinalIgnoreCase);
                }
                while (!bUnique);
                frmQuickLog.LogName = lognameUnique;
                frmQuickLog.LogType = "Snapshot";
                frmQuickLog.LogRate = "10";
                frmQuickLog.LogDuration = "10";
                // The default file name follows the log name, e.g. QuickLog3.dat.
                frmQuickLog.LogFile = frmQuickLog.LogName + ".dat";
            }
        }

        /// <summary>
        /// Caches the rate and order list, then sends one "LOG ADD" command. Nothing is added to
        /// the list here; the row appears when the engine reports the log's status.
        /// </summary>
        void ProcessQuickLogForm(QuickLogForm frmQuickLog)
        {
            string FileName = frmQuickLog.LogFile;

            // Record this so we can display it next time this dialog is used
            _LogRates[frmQuickLog.LogName] = frmQuickLog.LogRate;
            _LogOrderLists[frmQuickLog.LogName] = frmQuickLog.LogOrderList;

            //
            // Special support for File generation by Data Engine
            // 

            // Make sure the file has the .dat extension
			FileName = System.IO.Path.ChangeExtension(FileName,".dat");

                        
            // Convert the log type to single letter form
            string sType = frmQuickLog.LogType.Substring(0,1);

            // Build the mailslot message to Data Engine
            // "LOG ADD " followed by tab separated fields:
            // 1: Template Name
            // 2: Type
            // 3: RefreshRate
            // 4: Duration
            // 5: OL
            // 6: Filename.dat
            string s = string.Format("LOG ADD {0}\t{1}\t{2}\t{3}\t{4}.lol\t{5}",
                frmQuickLog.LogName, sType, frmQuickLog.LogRate, frmQuickLog.LogDuration, frmQuickLog.LogOrderList, FileName);
            // For a default quick log the message is "LOG ADD
            // QuickLog1\tS\t10\t10\tALL.lol\tQuickLog1.dat". ChangeExtension turns "run.csv" or
            // "run" into "run.dat", and "Snapshot" becomes the type letter "S".
            _Mailslot.Send(@"\\.\mailslot\data_engine", s);
        }

        /// <summary>
        /// Prepare, show, then process: a dialog closed with anything other than OK sends nothing
        /// and leaves the cached rates and order lists unchanged.
        /// </summary>
        private void btnQuickLog_Click(object sender, EventArgs e)
        {
            QuickLogForm frmQuickLog = new QuickLogForm();
            PrepareQuickLogForm(ref frmQuickLog);
            DialogResult result = frmQuickLog.ShowDialog(this);
            if (result != DialogResult.OK)
                return;
            ProcessQuickLogForm(frmQuickLog);
        }

        /// <summary>
        /// Column widths are stored under a "Columns" element as Width0, Width1, and so on, by
        /// column index. When reading, a width that is missing or not an integer leaves that column
        /// as it is. Each write appends a new "Columns" element to the node.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            if (Read)
            {
                // Read settings
                XmlNode columns = node.SelectSingleNode("Columns");
                foreach (ColumnHeader header in listViewLogs.Columns)
                {
                    XmlNode widthNode = columns.SelectSingleNode("Width" + header.Index.ToString());
                    if (widthNode != null)
                    {
                        int width;
                        if (Int32.TryParse(widthNode.InnerText, out width))
                        {
                            header.Width = width;
                        }
                    }
                }
            }
            else
            {
                // Write settings
                XmlNode columns = node.OwnerDocument.CreateElement("Columns");
                foreach (ColumnHeader header in listViewLogs.Columns)
                {
                    XmlNode widthNode = node.OwnerDocument.CreateElement("Width" + header.Index.ToString());
                    widthNode.InnerText = header.Width.ToString();
                    columns.AppendChild(widthNode);
                }
                node.AppendChild(columns);
            }
        }

        /// <summary>
        /// HotItemIndex is the line under the mouse. Everything after "File:" is passed on, so
        /// "12:00:00 Saved File:run.dat" opens run.dat under _DataDir.
        /// </summary>
        private void listBoxEvents_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Invoke DataMiner for messages with file: xxx in them
            int index = listBoxEvents.HotItemIndex;
            if (-1 == index)
                return;

            string sMessage = (string)listBoxEvents.Items[index];
            int index2 = sMessage.IndexOf("File:");
            if (-1 == index2)
                return;

            string sFile = sMessage.Substring(index2 + "File:".Length);
            LaunchDataMiner(sFile);
        }

        /// <summary>
        /// Opens whatever path the folder label shows through the shell. That text is the last
        /// _DataDir value set by OnUpdateUI.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(labelProjectFolder.Text) { UseShellExecute = true });
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.SimpleButton btnQuickLog;
        private DevExpress.XtraEditors.SimpleButton btnDataMiner;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnStop;
        private DevExpress.XtraEditors.SimpleButton btnStart;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        /// <summary>
        /// Selection is turned off in the designer, so double-click uses the hot item rather than a
        /// selected line.
        /// </summary>
        private DevExpress.XtraEditors.ListBoxControl listBoxEvents;
        /// <summary>
        /// Sorted by name, single-selection, full-row select. Its columns are Name, Status, Type,
        /// Duration, WaitChan and File, in that index order.
        /// </summary>
        private System.Windows.Forms.ListView listViewLogs;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private System.Windows.Forms.GroupBox groupBox1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderStatus;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderDuration;
        private System.Windows.Forms.ColumnHeader columnHeaderWaitChan;
        private System.Windows.Forms.ColumnHeader columnHeaderFile;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Holds the _DataDir shown to the user. OnUpdateUI assigns it only when the value differs,
        /// to avoid needless repaints.
        /// </summary>
        private System.Windows.Forms.Label labelProjectFolder;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevExpress.XtraEditors.LabelControl labelControl4;

        /// <summary>
        /// Releases only the designer components. The mailslot is closed separately by the Disposed
        /// handler.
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
        /// The layout rows are the title, a group box, a label, the log list with its button
        /// column, the folder line, and the event list. The list view's SelectedIndexChanged event
        /// is wired to refresh the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataLogStatusPanel));
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            groupBox1 = new System.Windows.Forms.GroupBox();
            listBoxEvents = new DevExpress.XtraEditors.ListBoxControl();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            btnQuickLog = new DevExpress.XtraEditors.SimpleButton();
            btnDataMiner = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            btnStop = new DevExpress.XtraEditors.SimpleButton();
            btnStart = new DevExpress.XtraEditors.SimpleButton();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            listViewLogs = new System.Windows.Forms.ListView();
            columnHeaderName = new System.Windows.Forms.ColumnHeader();
            columnHeaderStatus = new System.Windows.Forms.ColumnHeader();
            columnHeaderType = new System.Windows.Forms.ColumnHeader();
            columnHeaderDuration = new System.Windows.Forms.ColumnHeader();
            columnHeaderWaitChan = new System.Windows.Forms.ColumnHeader();
            columnHeaderFile = new System.Windows.Forms.ColumnHeader();
            tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            labelProjectFolder = new System.Windows.Forms.Label();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(listBoxEvents)).BeginInit();
            tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(layoutControl1)).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem5)).BeginInit();
            tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            tableLayoutPanel5.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(labelControl1, 0, 2);
            tableLayoutPanel1.Controls.Add(groupBox1, 0, 1);
            tableLayoutPanel1.Controls.Add(listBoxEvents, 0, 5);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 0, 3);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel4, 0, 0);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel5, 0, 4);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelControl1
            // 
            labelControl1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl1.Appearance.Font")));
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // listBoxEvents
            // 
            resources.ApplyResources(listBoxEvents, "listBoxEvents");
            listBoxEvents.Name = "listBoxEvents";
            listBoxEvents.SelectionMode = System.Windows.Forms.SelectionMode.None;
            listBoxEvents.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(listBoxEvents_MouseDoubleClick);
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
            tableLayoutPanel3.Controls.Add(layoutControl1, 1, 0);
            tableLayoutPanel3.Controls.Add(listViewLogs, 0, 0);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(btnQuickLog);
            layoutControl1.Controls.Add(btnDataMiner);
            layoutControl1.Controls.Add(btnCancel);
            layoutControl1.Controls.Add(btnStop);
            layoutControl1.Controls.Add(btnStart);
            resources.ApplyResources(layoutControl1, "layoutControl1");
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = layoutControlGroup1;
            // 
            // btnQuickLog
            // 
            resources.ApplyResources(btnQuickLog, "btnQuickLog");
            btnQuickLog.Name = "btnQuickLog";
            btnQuickLog.StyleController = layoutControl1;
            btnQuickLog.Click += new System.EventHandler(btnQuickLog_Click);
            // 
            // btnDataMiner
            // 
            resources.ApplyResources(btnDataMiner, "btnDataMiner");
            btnDataMiner.Name = "btnDataMiner";
            btnDataMiner.StyleController = layoutControl1;
            btnDataMiner.Click += new System.EventHandler(btnDataMiner_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.StyleController = layoutControl1;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // btnStop
            // 
            resources.ApplyResources(btnStop, "btnStop");
            btnStop.Name = "btnStop";
            btnStop.StyleController = layoutControl1;
            btnStop.Click += new System.EventHandler(btnStop_Click);
            // 
            // btnStart
            // 
            resources.ApplyResources(btnStart, "btnStart");
            btnStart.Name = "btnStart";
            btnStart.StyleController = layoutControl1;
            btnStart.Click += new System.EventHandler(btnStart_Click);
            // 
            // layoutControlGroup1
            // 
            resources.ApplyResources(layoutControlGroup1, "layoutControlGroup1");
            layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
                layoutControlItem1,
                layoutControlItem2,
                layoutControlItem3,
                layoutControlItem4,
                layoutControlItem5});
            layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            layoutControlGroup1.Name = "layoutControlGroup1";
            layoutControlGroup1.Size = new System.Drawing.Size(149, 160);
            layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = btnStart;
            resources.ApplyResources(layoutControlItem1, "layoutControlItem1");
            layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new System.Drawing.Size(129, 26);
            layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem1.TextToControlDistance = 0;
            layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = btnStop;
            resources.ApplyResources(layoutControlItem2, "layoutControlItem2");
            layoutControlItem2.Location = new System.Drawing.Point(0, 26);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new System.Drawing.Size(129, 26);
            layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem2.TextToControlDistance = 0;
            layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            layoutControlItem3.Control = btnCancel;
            resources.ApplyResources(layoutControlItem3, "layoutControlItem3");
            layoutControlItem3.Location = new System.Drawing.Point(0, 52);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Size = new System.Drawing.Size(129, 26);
            layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem3.TextToControlDistance = 0;
            layoutControlItem3.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            layoutControlItem4.Control = btnDataMiner;
            resources.ApplyResources(layoutControlItem4, "layoutControlItem4");
            layoutControlItem4.Location = new System.Drawing.Point(0, 78);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Size = new System.Drawing.Size(129, 26);
            layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem4.TextToControlDistance = 0;
            layoutControlItem4.TextVisible = false;
            // 
            // layoutControlItem5
            // 
            layoutControlItem5.Control = btnQuickLog;
            resources.ApplyResources(layoutControlItem5, "layoutControlItem5");
            layoutControlItem5.Location = new System.Drawing.Point(0, 104);
            layoutControlItem5.Name = "layoutControlItem5";
            layoutControlItem5.Size = new System.Drawing.Size(129, 36);
            layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem5.TextToControlDistance = 0;
            layoutControlItem5.TextVisible = false;
            // 
            // listViewLogs
            // 
            listViewLogs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                columnHeaderName,
                columnHeaderStatus,
                columnHeaderType,
                columnHeaderDuration,
                columnHeaderWaitChan,
                columnHeaderFile});
            resources.ApplyResources(listViewLogs, "listViewLogs");
            listViewLogs.FullRowSelect = true;
            listViewLogs.HideSelection = false;
            listViewLogs.MultiSelect = false;
            listViewLogs.Name = "listViewLogs";
            listViewLogs.Sorting = System.Windows.Forms.SortOrder.Ascending;
            listViewLogs.UseCompatibleStateImageBehavior = false;
            listViewLogs.View = System.Windows.Forms.View.Details;
            listViewLogs.SelectedIndexChanged += new System.EventHandler(listViewLogs_SelectedIndexChanged);
            // 
            // columnHeaderName
            // 
            resources.ApplyResources(columnHeaderName, "columnHeaderName");
            // 
            // columnHeaderStatus
            // 
            resources.ApplyResources(columnHeaderStatus, "columnHeaderStatus");
            // 
            // columnHeaderType
            // 
            resources.ApplyResources(columnHeaderType, "columnHeaderType");
            // 
            // columnHeaderDuration
            // 
            resources.ApplyResources(columnHeaderDuration, "columnHeaderDuration");
            // 
            // columnHeaderWaitChan
            // 
            resources.ApplyResources(columnHeaderWaitChan, "columnHeaderWaitChan");
            // 
            // columnHeaderFile
            // 
            resources.ApplyResources(columnHeaderFile, "columnHeaderFile");
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(tableLayoutPanel4, "tableLayoutPanel4");
            tableLayoutPanel4.Controls.Add(labelControl3, 1, 0);
            tableLayoutPanel4.Controls.Add(pictureBox1, 0, 0);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // labelControl3
            // 
            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            labelControl3.Name = "labelControl3";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(tableLayoutPanel5, "tableLayoutPanel5");
            tableLayoutPanel5.Controls.Add(labelControl2, 0, 0);
            tableLayoutPanel5.Controls.Add(flowLayoutPanel1, 1, 0);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl2.Appearance.Font")));
            labelControl2.Name = "labelControl2";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(simpleButton1);
            flowLayoutPanel1.Controls.Add(labelProjectFolder);
            flowLayoutPanel1.Controls.Add(labelControl4);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // simpleButton1
            // 
            resources.ApplyResources(simpleButton1, "simpleButton1");
            simpleButton1.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("simpleButton1.Appearance.BackColor")));
            simpleButton1.Appearance.BackColor2 = ((System.Drawing.Color)(resources.GetObject("simpleButton1.Appearance.BackColor2")));
            simpleButton1.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("simpleButton1.Appearance.BorderColor")));
            simpleButton1.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("simpleButton1.Appearance.ForeColor")));
            simpleButton1.Appearance.Options.UseBackColor = true;
            simpleButton1.Appearance.Options.UseBorderColor = true;
            simpleButton1.Appearance.Options.UseForeColor = true;
            simpleButton1.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton1.Image")));
            simpleButton1.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            simpleButton1.Name = "simpleButton1";
            simpleButton1.Click += new System.EventHandler(simpleButton1_Click);
            // 
            // labelProjectFolder
            // 
            resources.ApplyResources(labelProjectFolder, "labelProjectFolder");
            labelProjectFolder.Name = "labelProjectFolder";
            // 
            // labelControl4
            // 
            resources.ApplyResources(labelControl4, "labelControl4");
            labelControl4.Name = "labelControl4";
            // 
            // DataLogStatusPanel
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(tableLayoutPanel1);
            Name = "DataLogStatusPanel";
            resources.ApplyResources(this, "$this");
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(listBoxEvents)).EndInit();
            tableLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(layoutControl1)).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem5)).EndInit();
            tableLayoutPanel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
