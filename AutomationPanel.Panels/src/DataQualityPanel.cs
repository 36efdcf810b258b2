/*
 * Shows a grid of per-channel data quality, fed either from live RDB channels or from a
 * tab-delimited log file. In live mode LoadRDB builds DQChannelLive rows, and OnUpdateUI polls
 * them every tenth call, counts BAD rows and keeps the active-only list in step. In file mode
 * LoadDataFile reads the header lines to build DQChannelFile rows and their column indexes, and
 * remembers where the data starts. ReadFileValues then replays the data lines from that position,
 * and OnUpdateUI calls it again only when the file's write time changes. The status editor
 * rewrites one data row of the file through a temporary copy and mirrors the new status and
 * comment into RDB. Column widths are cached by caption for undo and stored in XML as a comma list
 * in column order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using Console.Shared;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace Console
{
    [DisplayNameLocalized(typeof(PanelsResources), "DATA_QUALITY_PANEL")]
    [ConsolePanel]
    [SingleInstance(true)]
    public class DataQualityPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport
    {
        /// <summary>
        /// Undo entry for a grid column width change. It holds both widths and the column caption,
        /// and reapplies one of them through SetColumnWidth, which also refreshes the width cache.
        /// </summary>
        public class UndoDataQualityColumnWidthChanged : IUndoItem
        {
            private DataQualityPanel _panel;
            private string _FieldName;
            private int _OldWidth;
            private int _NewWidth;
            public UndoDataQualityColumnWidthChanged(DataQualityPanel panel, string FieldName, int OldWidth, int NewWidth)
            {
                _panel = panel;
                _FieldName = FieldName;
                _OldWidth = OldWidth;
                _NewWidth = NewWidth;
            }
            #region IUndoItem Members

            /// <summary>
            /// Undo applies the old width and redo the new one; the result is always true.
            /// </summary>
            public bool UndoRedo(bool Undo)
            {
                int w = Undo ? _OldWidth : _NewWidth;
                _panel.SetColumnWidth(_FieldName, w);
                return true;
            }

            #endregion
        }
        /// <summary>
        /// Read once in the constructor from the INI key DQstatusThreeColor; chooses between the
        /// two-colour and three-colour schemes in gridView1_RowCellStyle.
        /// </summary>
        private bool _TriColor;

        /// <summary>
        /// Replaced by a new list on every LoadRDB or LoadDataFile call, so the grid must be bound
        /// again after each reload.
        /// </summary>
        private List<DQChannelBase> _Channels;
        // Channels that are currently active (not inactive)
        private List<DQChannelBase> _ChannelsActive;

        /// <summary>
        /// Position from sr.GetPosition just after the last PARAMS line LoadDataFile saw; while it
        /// is -1, UpdateFromFile and ReadFileValues do nothing.
        /// </summary>
        private long _posDataStart = -1;

        /// <summary>
        /// Status channel name taken from the INI key DQStatusChannels; an empty name makes
        /// HasChannels false.
        /// </summary>
        private string _DQStatusChan = "";
        /// <summary>
        /// Field index of the status channel in the PARAMS line, or -1 when that line does not name
        /// it.
        /// </summary>
        private int _idxDQStatusChan = -1;
        /// <summary>
        /// One status string per data line, newest first, because ReadFileValues inserts each value
        /// at index 0.
        /// </summary>
        private List<string> _DQStatusValues = new List<string>();
        /// <summary>
        /// Indexed by the previous-point spin value, so spin 0 reads the newest row. With 3 stored
        /// rows, a spin value of 3 or more gets "" and a set is ignored.
        /// </summary>
        private string _DQStatus
        {
            get
            {
                int previndex = (int)spinEditPrevPoint.Value;
                if (previndex < 0 || previndex >= _DQStatusValues.Count)
                    return "";
                return _DQStatusValues[previndex];
            }
            set
            {
                int previndex = (int)spinEditPrevPoint.Value;
                if (previndex < 0 || previndex >= _DQStatusValues.Count)
                    return;
                _DQStatusValues[previndex] = value;
            }
        }

        private string _DQCommentChan = "";
        private int _idxDQCommentChan = -1;
        private List<string> _DQCommentValues = new List<string>();
        /// <summary>
        /// Same indexing rules as _DQStatus, applied to the comment values.
        /// </summary>
        private string _DQComment
        {
            get
            {
                int previndex = (int)spinEditPrevPoint.Value;
                if (previndex < 0 || previndex >= _DQCommentValues.Count)
                    return "";
                return _DQCommentValues[previndex];
            }
            set
            {
                int previndex = (int)spinEditPrevPoint.Value;
                if (previndex < 0 || previndex >= _DQCommentValues.Count)
                    return;
                _DQCommentValues[previndex] = value;
            }
        }

        /// <summary>
        /// Only the status channel name counts here; the comment channel is checked separately in
        /// UpdateControls.
        /// </summary>
        private bool HasChannels { get { return !string.IsNullOrEmpty(_DQStatusChan); } }

        // Data file date
        private DateTime _dtFile = DateTime.Now;

        // Have to persist this since the grid column doesn't remember the value
        private Dictionary<string, int> _ColumnWidths = new Dictionary<string,int>();
        /// <summary>
        /// The width snapshot is taken before ColumnWidthChanged is hooked, so the first user
        /// resize finds its old width in the cache. ApplyDataSource runs in live mode here because
        /// the designer leaves radioButtonLive checked.
        /// </summary>
        public DataQualityPanel()
        {
            InitializeComponent();
            _TriColor = INI.ReadBOOL("DQstatusThreeColor", false, "");
            // Install our own event handler to color the cells
            gridView1.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(gridView1_RowCellStyle);
            string s = INI.Read("DQStatusChannels", "", "");
            if (!string.IsNullOrEmpty(s))
            {
                // Expects exactly two names, "status,comment", e.g. "DQ_STAT,DQ_COMM". Any other
                // count leaves both names empty, and the panel then runs without status and
                // comment channels.
                string[] a = s.Split(new char[] { ',', });
                if (a.Length == 2)
                {
                    _DQStatusChan = a[0];
                    _DQCommentChan = a[1];
                }

            }
            // Registration with AutomatedProperties follows the window handle, so the panel is
            // registered only while it has one.
            HandleCreated += new EventHandler(DataQualityPanel_HandleCreated);
            HandleDestroyed += new EventHandler(DataQualityPanel_HandleDestroyed);
            ApplyDataSource();
            UpdateControls();
            // Save column widths for undo
            foreach (DevExpress.XtraGrid.Columns.GridColumn c in gridView1.Columns)
                _ColumnWidths[c.Caption] = c.Width;

            gridView1.ColumnWidthChanged += new DevExpress.XtraGrid.Views.Base.ColumnEventHandler(GridView1_ColumnWidthChanged);
        }
        private void DataQualityPanel_HandleDestroyed(object sender, EventArgs e)
        {

            AutomatedProperties.Remove(this);
        }

        private void DataQualityPanel_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);
        }

        #region Color code data quality cells
        /// <summary>
        /// Marks the middle half of the range. For low 0 and high 100 the delta is 25, so values
        /// from 25 to 75 inclusive return true. All three strings must parse as doubles in the
        /// current culture, or double.Parse throws.
        /// </summary>
        private bool IsMiddleRange(string sVal, string sLow, string sHigh)
        {
            double dLow = double.Parse(sLow);
            double dHigh = double.Parse(sHigh);
            double dCur = double.Parse(sVal);
            // In the middle 1/2 of the range?
            double dDelta = (0.25 * (dHigh - dLow));
            return dCur <= (dHigh - dDelta) && dCur >= (dLow + dDelta);
        }
        /// <summary>
        /// Colours only the status and previous-value columns. The status column uses DQStatus with
        /// the current value and limits, and the previous column uses PreviousState with the
        /// previous value and limits.
        /// </summary>
        private void gridView1_RowCellStyle(object sender,
             DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            bool bIsStatus = e.Column.Name == "gridColDQStatus";
            bool bIsPrev = e.Column.Name == "gridColPrev";
            if (bIsStatus || bIsPrev)
            {
                DQChannelBase c = this.gridView1.GetRow(e.RowHandle) as DQChannelBase;
                if (c != null)
                {
                    Color bc = e.Appearance.BackColor;
                    Color fc = e.Appearance.ForeColor;
                    DQChannelBase.DQ_STATE ds = bIsStatus ? c.DQStatus : c.PreviousState;
                    // With no status channels configured, a file row's status colour comes from
                    // its violation count: one or more gives BAD, zero gives GOOD.
                    if(bIsStatus && !HasChannels)
                    {
                        DQChannelFile cf = c as DQChannelFile;
                        if (cf != null)
                            ds = cf._iNumViolations > 0 ? DQChannelBase.DQ_STATE.BAD : DQChannelBase.DQ_STATE.GOOD;
                    }
                    string sCurrent = bIsStatus ? c.CurrentValueF : c.PreviousValueF;
                    string sLow     = bIsStatus ? c.DQLowF : c.PreviousDQLowF;
                    string sHigh    = bIsStatus ? c.DQHighF : c.PreviousDQHighF;
                    // Two-colour scheme: BAD is yellow, GOOD is green and INACTIVE is grey. Any
                    // other state keeps the row's existing colours.
                    if (!_TriColor)
                    {
                        switch (ds)
                        {
                            case DQChannelBase.DQ_STATE.BAD:
                                bc = Color.Yellow;
                                fc = Color.Black;
                                break;
                            case DQChannelBase.DQ_STATE.GOOD:
                                bc = Color.Green;
                                fc = Color.White;
                                break;
                            case DQChannelBase.DQ_STATE.INACTIVE:
                                bc = Color.LightGray;
                                fc = Color.Black;
                                break;
                        }
                    }
                    else
                    {
                        // Three-colour scheme: BAD is red, and GOOD is split into green or yellow
                        // by IsMiddleRange.
                        switch (ds)
                        {
                            case DQChannelBase.DQ_STATE.BAD:
                                bc = Color.Red;
                                fc = Color.White;
                                break;
                            case DQChannelBase.DQ_STATE.GOOD:
                                // With limits 10 and 50 the delta is 10, so a current value of 30
                                // gives green and 45 gives yellow.
                                bool bMiddleRange = IsMiddleRange(sCurrent, sLow, sHigh);
                                bc = bMiddleRange ? Color.Green : Color.Yellow;
                                fc = bMiddleRange ? Color.White : Color.Black;
                                break;
                            case DQChannelBase.DQ_STATE.INACTIVE:
                                bc = Color.LightGray;
                                fc = Color.Black;
                                break;
                        }
                    }
                    e.Appearance.BackColor = bc;
                    e.Appearance.ForeColor = fc;
                }
            }
        }
        #endregion

        // We only update from the file if the date has changed (since we're not live)
        private void UpdateFromFile()
        {
            // Rereads only when the file's UTC write time differs from the one stored after the
            // last read; -1 means no PARAMS line has been found yet.
            if (-1 == _posDataStart)
                return;
            DateTime dt = File.GetLastWriteTimeUtc(_FilePath);
            if (dt == _dtFile)
                return;
            _dtFile = dt;
            StreamReader sr;
            try
            {
                sr = new StreamReader(_FilePath, Encoding.Default);
            }
            catch (IOException)
            {
                // Someone else has the file
                return;
            }
            // ReadFileValues returns false when a new PARAMS line shows up in the data.
            // LoadDataFile then rebuilds all channels with its own reader.
            if (!ReadFileValues(sr))
                LoadDataFile();
            sr.Close();
        }
        /// <summary>
        /// In live mode the body runs on every tenth call only, as _skipcnt counts 1 to 9 and
        /// returns. File mode runs on every call, but UpdateFromFile stops early unless the file
        /// has changed.
        /// </summary>
        public void OnUpdateUI()
        {
            if(radioButtonLive.Checked)
            {
                _skipcnt++;
                if (_skipcnt < 10)
                    return;
                _skipcnt = 0;
            }
            if(radioButtonFile.Checked)
                UpdateFromFile();
            else if(radioButtonLive.Checked)
            {
                foreach (DQChannelBase c in _Channels)
                {
                    c.Update();
                }
            }
            
            // We have to update the data in the grid control (live or from file)

            bool bHasChannels = this.HasChannels;
            int cntError = 0;
            foreach (DQChannelBase c in _Channels)
            {
                if (bHasChannels || radioButtonLive.Checked)
                {
                    if (c.DQStatus == DQChannelBase.DQ_STATE.BAD)
                        cntError++;
                    if (DQChannelBase.DQ_STATE.INACTIVE == c.DQStatus && _ChannelsActive.Contains(c))
                        _ChannelsActive.Remove(c);
                    else if (DQChannelBase.DQ_STATE.INACTIVE != c.DQStatus && !_ChannelsActive.Contains(c))
                        _ChannelsActive.Add(c);
                }
                else
                {
                    DQChannelFile cf = c as DQChannelFile;
                    if (cf != null)
                        cntError += cf.NumViolations;
                }
            }
            // The channel count comes from the grid's current data source. When it is bound to
            // _ChannelsActive, the label shows the displayed rows rather than all channels.
            IList<DQChannelBase> dsnew = this.gridView1.DataSource as IList<DQChannelBase>;
            this.labelChannelCount.Text = dsnew.Count.ToString();
            this.labelViolationCount.Text = cntError.ToString();
            gridView1.RefreshData();
        }
        public void OnUpdateData()
        {
        }
        /// <summary>
        /// The sender is the whole message string. The prefix is cut off by length and the rest
        /// trimmed, e.g. "$DATAQUALITYFILE; run.log" becomes "run.log", and setting FilePath
        /// reloads the panel.
        /// </summary>
        private void OnDataQualityFile(object sender, EventArgs e)
        {
            string s=(sender as string).Substring("$DATAQUALITYFILE;".Length);
            this.FilePath = s.Trim();
        }
        /// <summary>
        /// Label and unit changes are pushed to every loaded channel. The file message matches its
        /// prefix without regard to case and is handled on the UI thread.
        /// </summary>
        public void OnMessage(string Message)
        {
            if (Message == "DisplayLabelTypeChanged")
            {
                foreach (DQChannelBase c in _Channels)
                {
                    c.LabelField = this.LabelField;
                }

            }
            else if (Message == "DisplayUnitsTypeChanged")
            {
                foreach (DQChannelBase c in _Channels)
                {
                    c.UnitSystem = this.Units;
                }
            }
            else if(Message.StartsWith("$DATAQUALITYFILE;",StringComparison.OrdinalIgnoreCase))
            {
                // BeginInvoke runs the reload on the control's thread and passes the message as
                // the sender.
                BeginInvoke(new EventHandler(OnDataQualityFile), Message, EventArgs.Empty);
            }
        }

        public int CircuitIndex { set { } }

        public bool IsDirty { get; set; }

        public PopupMenu Actions { get { return null; } }        

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Case-insensitive match on caption, not on FieldName; null when no caption matches.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn LookupColumn(string Name)
        {
            return gridView1.Columns.FirstOrDefault(x => string.Compare(Name, x.Caption, true) == 0);
        }
        /// <summary>
        /// The cache entry is written even when no column matched, so undo can still record later
        /// changes under that name.
        /// </summary>
        public void SetColumnWidth(string Name, int Width)
        {
            DevExpress.XtraGrid.Columns.GridColumn c=this.LookupColumn(Name);
            if (c != null)
                c.Width = Width;
            _ColumnWidths[Name] = Width;
        }
        /// <summary>
        /// The old width comes from the caption cache, and an undo entry is added only in design
        /// mode when the cache holds that caption. The cache is updated last, so the next change
        /// sees this width as its old value.
        /// </summary>
        private void GridView1_ColumnWidthChanged(object sender, DevExpress.XtraGrid.Views.Base.ColumnEventArgs e)
        {
            IsDirty = true;
            // Only track column width changes in design mode so they are not recorded in the undo stream in run mode.
            if (AppInfo.DesignMode && UndoManager != null)
            {
                int oldW = -1;
                if(_ColumnWidths.TryGetValue(e.Column.Caption, out oldW))
                    UndoManager.Add(new UndoDataQualityColumnWidthChanged(this, e.Column.Caption, oldW, e.Column.Width));
            }
            _ColumnWidths[e.Column.Caption] = e.Column.Width;
        }
        /// <summary>
        /// Widths are stored by column position. "120,80" sets the first two columns; a field that
        /// is not a number leaves its column unchanged but still moves on to the next index.
        /// Reading stops at the column count, and an empty value reapplies the cached widths.
        /// </summary>
        private void ReadWriteColumnWidths(bool Read, XmlNode node)
        {
            if (Read)
            {
                string s = Xml.ReadChildElement<string>(node, "ColumnWidths", "");
                if (!string.IsNullOrEmpty(s))
                {
                    string [] colWs = s.Split(new char[]{','});
                    int cnt = 0;
                    foreach (string sw in colWs)
                    {
                        int w = 0;
                        if (int.TryParse(sw, out w))
                        {
                            DevExpress.XtraGrid.Columns.GridColumn c = gridView1.Columns[cnt];
                            c.Width = w;
                            if(!string.IsNullOrEmpty(c.Caption))
                                _ColumnWidths[c.Caption] = w;
                        }
                        cnt++;
                        if(cnt>=gridView1.Columns.Count)
                            break;
                    }
                }
                // Restore the saved column widths
                else
                {
                    foreach (DevExpress.XtraGrid.Columns.GridColumn c in gridView1.Columns)
                        c.Width = _ColumnWidths[c.Caption];
                }
            }
            else
            {
                // Written in Columns order, hidden columns included, so the read side maps each
                // value back to the same position.
                string ws="";
                foreach (DevExpress.XtraGrid.Columns.GridColumn c in gridView1.Columns)
                {
                    if (!string.IsNullOrEmpty(ws))
                        ws += ",";
                    ws += c.Width.ToString();
                }
                XmlElement el = node.OwnerDocument.CreateElement("ColumnWidths");
                Xml.WriteChildElement<string>(node, "ColumnWidths", ws);
            }
        }
        /// <summary>
        /// Each property element is read into, or written from, the named public property, with the
        /// given default. Column widths go last, so a Font read earlier does not overwrite them.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            Xml.ReadWritePropertyElement<Color>(Read, node, this, "GridEvenRowColor", gridView1.Appearance.EvenRow.BackColor);
            Xml.ReadWritePropertyElement<Color>(Read, node, this, "GridOddRowColor", gridView1.Appearance.OddRow.BackColor);
            Xml.ReadWritePropertyElement<Color>(Read, node, this, "GridHighlightRowColor", gridView1.Appearance.FocusedRow.BackColor);
            Xml.ReadWritePropertyElement<Color>(Read, node, this, "GridTextColor", gridView1.Appearance.Row.ForeColor);
            Xml.ReadWritePropertyElement<Font>(Read, node, this, "Font", gridView1.Appearance.Row.Font);

            Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement<bool>(Read, node, this, "VisibleEx", true);
            Xml.ReadWritePropertyElement<bool>(Read, node, this, "ShowInactive", true);
            ReadWriteColumnWidths(Read, node);
        }

        /// <summary>
        /// The previous-point controls need file mode, both channel names and a file path. The
        /// three previous columns get positions 7 to 9 when a status channel is configured and -1
        /// when not.
        /// </summary>
        private void UpdateControls()
        {
            // Prev column is only visible if it is a local file
            bool bLocalFile = this.radioButtonFile.Checked && !string.IsNullOrEmpty(_DQStatusChan)
                    && !string.IsNullOrEmpty(_DQCommentChan) && _FilePath != null;
            this.labelPrevPoint.Visible = bLocalFile;
            this.spinEditPrevPoint.Visible = bLocalFile;
            this.labelPrevPointCount.Visible = bLocalFile;
            this.tableEditStatus.Visible = bLocalFile;
            // Note the 3 columns are consecutive
            this.gridColPrevLow.Visible = bLocalFile;
            this.gridColPrevLow.VisibleIndex = this.HasChannels?7:-1;
            this.gridColPrev.Visible = bLocalFile;
            this.gridColPrev.VisibleIndex = this.HasChannels ? 8 : -1;
            this.gridColPrevHigh.Visible = bLocalFile;
            this.gridColPrevHigh.VisibleIndex = this.HasChannels ? 9 : -1;
        }
        #region Loading and showing live data
        /// <summary>
        /// Both lists are made new and the grid is bound to one of them before it is filled;
        /// ApplyDataSource wraps this in Begin/EndUpdate so the grid shows the filled list.
        /// </summary>
        private void LoadRDB()
        {
            _Channels = new List<DQChannelBase>();
            _ChannelsActive = new List<DQChannelBase>();
            this.gridData.DataSource = (!_ShowInactive && !AppInfo.DesignMode) ? _ChannelsActive : _Channels;
            // Check which Data Quality Active are active and add to our list
            foreach (string chname in RDB.ChannelNames)
            {
                float val = 0;
                short status = RDB.RDBGetHandleRead(chname, "Data Quality Active", ref val);
                // A channel is listed only when the read returns status 0 and its "Data Quality
                // Active" value is above 0.5.
                if (0 == status && val > 0.5)
                {
                    DQChannelLive c = new DQChannelLive();
                    c.Init(chname, this.HasChannels);
                    _Channels.Add(c);
                    // When inactive rows are hidden, a channel starts in the active list only if
                    // its status is not INACTIVE. Otherwise every channel is added, so OnUpdateUI
                    // starts its sync from the full set.
                    if (!_ShowInactive && !AppInfo.DesignMode)
                    {
                        short s = -1;
                        RDB.RDBGetHandleRead(chname, "Data Quality Status", ref s);
                        if (DQChannelBase.DQ_STATE.INACTIVE != DQChannelLive.GetDQState(s))
                            _ChannelsActive.Add(c);
                    }
                    else
                        _ChannelsActive.Add(c);
                }
            }
        }
        #endregion
        /// <summary>
        /// Counts live-mode OnUpdateUI calls between refreshes; reset to 0 on each refresh.
        /// </summary>
        int _skipcnt;
        #region Loading and showing logged data

        /// <summary>
        /// Set by ApplyDataSource: the result of LoadDataFile in file mode, false in live mode.
        /// </summary>
        private bool bValidFile = false;
        /// <summary>
        /// Header and data lines are told apart by a tab-delimited keyword somewhere in the line.
        /// </summary>
        private bool IsParamsLine(string sLine)
        {
            return (-1 != sLine.IndexOf("\tPARAMS\t"));
        }
        private bool IsDataLine(string sLine)
        {
            return (-1 != sLine.IndexOf("\tDATA\t"));
        }
        // Read just the values not the headers (assumes file remains intact)
        // Once the parms line changes we need to reload the file.
        private bool ReadFileValues(StreamReader sr)
        {
            // Replays every data line after the PARAMS line into the file channels. Returns false
            // when there is no data start or a new PARAMS line appears, and true otherwise,
            // including when there is no data at all.
            if (-1 == _posDataStart)
                return false;
            // Moves back to the first line after PARAMS, so each call reads all the data lines
            // again from the start.
            sr.BaseStream.Position = _posDataStart;
            if (sr.EndOfStream)
                return true;   // No data, nothing changed
            // Reset the channels since we are file based
            foreach (DQChannelBase c in _Channels)
            {
                DQChannelFile cf = c as DQChannelFile;
                if(cf!=null)
                    cf.Reset();
            }
            this._DQCommentValues.Clear();
            this._DQStatusValues.Clear();
            bool bHasChannels = this.HasChannels;

            while(!sr.EndOfStream)
            {
                string sLine = sr.ReadLine();
                // Check if parms line changed so we can load the new data / channels
                if (IsParamsLine(sLine))
                    return false;
                if (IsDataLine(sLine))
                {
                    // Each channel reads its own fields by the indexes LoadDataFile found, so
                    // every data line needs at least as many fields as the PARAMS line.
                    string[] sParts = sLine.Split(new char[] { '\t', });
                    int cnt = 0;
                    foreach (DQChannelBase c in _Channels)
                    {
                        if(c.Name=="DYNO_SPEED")
                            cnt++;
                        DQChannelFile cf=c as DQChannelFile;
                        if (cf != null)
                            cf.SetValues(sParts[cf.idxCurrentValue], sParts[cf.idxDQLow], sParts[cf.idxDQHigh]);
                    }
                    // Insert at index 0 keeps the newest line first: data lines A, B, C give the
                    // list [C, B, A].
                    if (-1 != _idxDQCommentChan)
                        _DQCommentValues.Insert(0,sParts[_idxDQCommentChan]);
                    if (-1 != _idxDQStatusChan)
                        _DQStatusValues.Insert(0, sParts[_idxDQStatusChan]);
                }
            }
            // We have to get ready to see if the file changes and the file has to change with the text box which might be reloaded
            _dtFile = File.GetLastWriteTimeUtc(_FilePath);

            // The button shows the status for the current spin value. Setting the spin to 0 below
            // raises EditValueChanged when the value changes, which updates the button and the
            // channel indexes again.
            this.buttonEditStatus.Text = _DQStatus;
            this.buttonEditStatus.Size = this.buttonEditStatus.CalcBestSize();
            FixFontSizeBug();

            // Binding _Channels again makes the grid pick up the replayed values; in file mode the
            // inactive filter is not applied.
            this.gridData.BeginUpdate();
            this.gridData.DataSource = _Channels; // refresh
            this.gridData.EndUpdate();
            // Range runs from 0 to count-1: a count of 12 allows 0 to 11. With no channels the
            // count is 0 and the maximum becomes -1.
            this.spinEditPrevPoint.Properties.MaxValue = GetPreviousCount() - 1;
            this.spinEditPrevPoint.Value = 0M;
            return true;
        }
        /// <summary>
        /// Opens the file, scans every line for header rows and keeps the last one of each kind. It
        /// then builds the channels from the PARAMS fields and replays the data. Returns false only
        /// when there is no path or the file cannot be opened.
        /// </summary>
        private bool LoadDataFile()
        {
            _Channels = new List<DQChannelBase>();
            if (_FilePath == null)
                return false;

            StringBuilder sb = new StringBuilder(RDB.MaxStrLength + 1);
            StreamReader sr;

            try
            {
                sr = new StreamReader(_FilePath, Encoding.Default);
            }
            catch (IOException)
            {
                // Someone else has the file exclusively
                return false;
            }

            string sParams = "";
            string sAlias = "";
            string sCustomers = "";
            string sModuleNames = "";
            string sChannelUnits = "";
            // A PARAMS line records the data start position and clears the status and comment
            // state, so a later PARAMS block replaces an earlier one.
            while (!sr.EndOfStream)
            {
                string sLine = sr.ReadLine();
                if (-1 != sLine.IndexOf("\tPARAMS\t"))
                {
                    sParams = sLine;
                    _posDataStart = sr.GetPosition();
                    // Do all the file specific stuff now
                    _DQStatusValues.Clear();
                    _idxDQStatusChan = -1;
                    _DQCommentValues.Clear();
                    _idxDQCommentChan = -1;
                }
                else if (-1 != sLine.IndexOf("\tAlias\t"))
                {
                    sAlias = sLine;
                }
                else if (-1 != sLine.IndexOf("\tCustomer Name\t"))
                {
                    sCustomers = sLine;
                }
                else if (-1 != sLine.IndexOf("\tModule Name\t"))
                {
                    sModuleNames = sLine;
                }
                else if (-1 != sLine.IndexOf("\tUNITS\t"))
                {
                    sChannelUnits = sLine;
                }
            }

            string[] pparts = sParams.Split(new char[] { '\t', });
            string[] aparts = sAlias.Split(new char[] { '\t', });
            string[] cparts = sCustomers.Split(new char[] { '\t', });
            string[] mparts = sModuleNames.Split(new char[] { '\t', });
            string[] uparts = sChannelUnits.Split(new char[] { '\t', });
            List<string> chwithvalues=new List<string>();
            // Lets setup the channels using the header information
            // The PARAMS line is all that we really should need
            for(int i=5; i < pparts.Length; i++)
            {
                string sCh = pparts[i];
                if(chwithvalues.Contains(sCh))
                    continue;
                int idxLow=-1;
                int idxHigh=-1;
                if (i < pparts.Length - 1 && pparts[i + 1] == sCh + "_DQLow")
                    idxLow = i + 1;
                if (idxLow != -1 && i < pparts.Length - 2 && pparts[i + 2] == sCh + "_DQHigh")
                    idxHigh = i + 2;
                if (-1 != idxLow && -1 != idxHigh)
                {
                    DQChannelFile dqc = new DQChannelFile();
                    dqc.Init(sCh, this.HasChannels);
                    // Header rows are aligned with PARAMS by field index. A missing header row
                    // splits into a single empty field, so units fall back to "" and alias,
                    // customer and module fall back to the channel name.
                    dqc.sUnits = i < uparts.Length ? uparts[i] : "";
                    dqc.sAlias = i < aparts.Length ? aparts[i] : sCh;
                    dqc.sCustName = i < cparts.Length ? cparts[i] : sCh;
                    dqc.sModName = i < mparts.Length ? mparts[i] : sCh;
                    dqc.idxCurrentValue = i;
                    dqc.idxDQHigh = idxHigh;
                    dqc.idxDQLow = idxLow;
                    _Channels.Add(dqc);
                    // Adding 2 here plus the loop's own increment moves past both limit fields to
                    // the next channel name.
                    i += 2;  // We've added the DQ vars so skip those names (assumes values go with)
                }
                else if(sCh.Equals(this._DQCommentChan, StringComparison.CurrentCultureIgnoreCase))
                    _idxDQCommentChan=i;
                else if(sCh.Equals(this._DQStatusChan,StringComparison.CurrentCultureIgnoreCase))
                    _idxDQStatusChan=i;
            }
            // Update from file
            ReadFileValues(sr);
            // The reader is closed only after ReadFileValues has moved it back to the data start
            // and read the data lines.
            sr.Close();

            return true;
        }
        /// <summary>
        /// The previous-row count comes from the first channel; it is 0 when no channels were
        /// built.
        /// </summary>
        private int GetPreviousCount() { return (_Channels.Count > 0) ? _Channels[0].PreviousCount : 0; }
        #endregion

        /// <summary>
        /// Clears both channel indexes and reloads from the source the radio buttons select. In
        /// file mode the count label is formatted after loading, so it shows the new count.
        /// </summary>
        private void ApplyDataSource()
        {
            _idxDQStatusChan = -1;
            _idxDQCommentChan = -1;
            if (radioButtonLive.Checked)
            {
                bValidFile = false;
                this.labelPrevPointCount.Text = "0";
                this.gridData.BeginUpdate();
                LoadRDB();
                this.gridData.EndUpdate();
            }
            else
            {
                this.gridData.BeginUpdate();
                bValidFile = LoadDataFile();
                this.gridData.EndUpdate();
                this.labelPrevPointCount.Text = string.Format(PanelsResources.DATA_QUALITY_PREV_COUNT_FMT, GetPreviousCount());
            }
        }

        /// <summary>
        /// Acts only when this button becomes checked, so switching between the two buttons reloads
        /// once, not once per button.
        /// </summary>
        private void radioButtonLive_CheckedChanged(object sender, EventArgs e)
        {
            if(radioButtonLive.Checked)
            {
                ApplyDataSource();
                UpdateControls();
            }
        }

        private void radioButtonFile_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonFile.Checked)
            {
                ApplyDataSource();
                UpdateControls();
            }
        }

        #region Appearance
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CELL_TEXT_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_TEXT_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridTextColor
        {
            // Setting the text colour applies one colour to every row appearance state, so focused
            // or selected rows keep the same text colour.
            get { return this.gridView1.Appearance.Row.ForeColor; }
            set
            {
                this.gridView1.Appearance.Row.ForeColor = value;
                this.gridView1.Appearance.OddRow.ForeColor = value;
                this.gridView1.Appearance.EvenRow.ForeColor = value;
                this.gridView1.Appearance.FocusedRow.ForeColor = value;
                this.gridView1.Appearance.SelectedRow.ForeColor = value;
                this.gridView1.Appearance.HideSelectionRow.ForeColor = value;
                IsDirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "EVEN_ROW_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_EVEN_ROW_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridEvenRowColor
        {
            get { return this.gridView1.Appearance.EvenRow.BackColor; }
            set
            {
                this.gridView1.Appearance.EvenRow.BackColor = value;
                IsDirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "ODD_ROW_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_ODD_ROW_COLOR_DESCRIPTION")] 
        [ConsoleBrowsable(true, false)]
        public Color GridOddRowColor
        {
            get { return this.gridView1.Appearance.OddRow.BackColor; }
            set
            {
                this.gridView1.Appearance.OddRow.BackColor = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// The highlight colour is applied to the focused, selected and hide-selection appearances
        /// together.
        /// </summary>
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "HIGHLIGHT_ROW_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_HIGHLIGHT_ROW_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridHighlightRowColor
        {
            get { return this.gridView1.Appearance.FocusedRow.BackColor; }
            set
            {
                this.gridView1.Appearance.FocusedRow.BackColor = value;
                this.gridView1.Appearance.SelectedRow.BackColor = value;
                this.gridView1.Appearance.HideSelectionRow.BackColor = value;
                IsDirty = true;
            }
        }
        #endregion

        #region Data
        private RealtimeValue.UNIT_SYSTEM_TYPE _Units = RealtimeValue.UNIT_SYSTEM_TYPE.DEFAULT;
        private RealtimeValue.LABEL_FIELD_TYPE _LabelField = RealtimeValue.LABEL_FIELD_TYPE.DEFAULT;

        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_UNITS")]
        [ConsoleBrowsable(true, false)]
        public RealtimeValue.UNIT_SYSTEM_TYPE Units
        {
            get { return _Units; }
            set 
            { 
                _Units = value;
                // Pushes the new unit system to every channel already loaded; _Channels must have
                // been created before this runs.
                foreach (DQChannelBase c in _Channels)
                {
                    c.UnitSystem = value;
                }
                IsDirty = true; 
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_LABEL")]
        [DisplayNameLocalized(typeof(PanelsResources), "GAUGE_PANEL_LABEL_FIELD")]
        [ConsoleBrowsable(true, false)]
        public RealtimeValue.LABEL_FIELD_TYPE LabelField
        {
            get { return _LabelField; }
            set 
            { 
                _LabelField = value;
                foreach (DQChannelBase c in _Channels)
                {
                    c.LabelField = value;
                }
                IsDirty = true; 
            }
        }
        #endregion
        #region IUpdateHandles Members
        /// <summary>
        /// Rebuilding the data source makes new channel objects for the current mode.
        /// </summary>
        public void UpdateHandles()
        {
            ApplyDataSource();
        }

        #endregion

        #region General
        /// <summary>
        /// Kept apart from the control's base Font so that the Font setter can apply it to the
        /// grid, the labels and the editors together.
        /// </summary>
        internal System.Drawing.Font _Font = Defaults.DefaultFont;

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_FONT_DESC")]
        [ConsoleBrowsable(true, false)]
        public new Font Font
        {
            get { return _Font; }
            set
            {
                _Font = value;
                gridView1.Appearance.Row.Font = _Font;
                gridView1.Appearance.OddRow.Font = _Font;
                gridView1.Appearance.EvenRow.Font = _Font;
                gridView1.Appearance.FocusedRow.Font = _Font;
                gridView1.Appearance.SelectedRow.Font = _Font;
                gridView1.Appearance.HideSelectionRow.Font = _Font;
                gridView1.Appearance.HeaderPanel.Font = _Font;
                this.labelChannelCount.Font = _Font;
                this.labelChannels.Font = _Font;
                this.labelViolations.Font = _Font;
                this.labelViolationCount.Font = _Font;
                this.labelDataSource.Font = _Font;
                this.buttonEditLogFile.Font = _Font;
                this.buttonEditStatus.Font = _Font;
                this.labelEditStatus.Font = _Font;
                this.labelPrevPoint.Font = _Font;
                this.spinEditPrevPoint.Font = _Font;
                this.labelPrevPointCount.Font = _Font;
                // The buttons are resized by the nudge below after the font change.
                base.Font = _Font;
                FixFontSizeBug();
                IsDirty = true;
            }
        }
        /// <summary>
        /// Adding one pixel of width and taking it away again forces both buttons to lay out once
        /// more, leaving their widths unchanged.
        /// </summary>
        private void FixFontSizeBug()
        {
            // Have to kick the size of the button for the initial file as well
            // becasue the Refresh within the file edit dlg leaves the button too small
            this.buttonEditLogFile.Width += 1;
            this.buttonEditLogFile.Width -= 1;
            this.buttonEditStatus.Width += 1;
            this.buttonEditStatus.Width -= 1;
        }
        public Color PanelBackground
        {
            set
            {
                // Colours only the empty area of the grid below the rows.
                gridView1.Appearance.Empty.Options.UseBackColor = true;
                gridView1.Appearance.Empty.BackColor = value;
            }
        }
        // Prevent VSDesigner from getting confused 
        // Also if this is blank then use runtime RDB vars
        private string _FilePath;
        /// <summary>
        /// Empty or null switches to live mode and clears the editor; anything else switches to
        /// file mode. ApplyDataSource is called explicitly so the panel reloads even when the mode
        /// does not change, for example when the same file is picked again.
        /// </summary>
        private string FilePath
        {
            get { return _FilePath; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _FilePath = null;
                    this.buttonEditLogFile.EditValue = null;
                    buttonEditLogFile.ResetText();
                    radioButtonLive.Checked = true;
                    radioButtonFile.Checked = false;
                }
                else
                {
                    _FilePath = value;
                    this.buttonEditLogFile.Text = _FilePath;
                    radioButtonFile.Checked = true;
                    radioButtonLive.Checked = false;
                }
                ApplyDataSource();
                UpdateControls();
            }
        }
        private bool _ShowInactive =  true;
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "DQ_PANEL_SHOW_INACTIVE")]
        [DescriptionLocalized(typeof(PanelsResources), "DQ_PANEL_SHOW_INACTIVE_DESC")]
        public bool ShowInactive
        {
            get { return _ShowInactive; }
            set
            {
                // Reloads only when the value changes. LoadRDB reads it in live mode, and
                // ReadFileValues binds all channels in file mode.
                if (_ShowInactive != value)
                {
                    _ShowInactive = value;
                    ApplyDataSource();
                    IsDirty = true;
                }
            }
        }

        private string _ID = "";
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            set
            {
                // The panel is removed under its old ID before the change and added back under the
                // new one.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        #endregion
        #region IAutomationSupport Members
        IAutomationSupport IAutomationSupport.AutomationParent{get;set;}
        #endregion
        #region File browsing
        /// <summary>
        /// Opens a single-file dialog starting in the directory from the INI key
        /// DRHoldForReviewDir; choosing a file goes through FilePath and reloads the panel.
        /// </summary>
        private void btnFileBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dotrnew = new OpenFileDialog();
            dotrnew.InitialDirectory = INI.Read("DRHoldForReviewDir", "", "");
            dotrnew.Filter = PanelsResources.DATALOG_FILTER;
            dotrnew.Multiselect = false;
            dotrnew.CheckFileExists = true;
            if (dotrnew.ShowDialog() == DialogResult.OK)
            {
                // Ensure we fire changed event even if setting same value as before
                FilePath = dotrnew.FileName;
            }
        }
        #endregion

        #region DataQuality File
        /// <summary>
        /// Points every file channel at the chosen previous row and shows that row's status. The
        /// grid is then refreshed so the previous columns and their colours follow.
        /// </summary>
        private void spinEditPrevPoint_EditValueChanged(object sender, EventArgs e)
        {
            // We have to load the data which is specific to the previous point set the index for each channel
            foreach (DQChannelBase c in _Channels)
            {
                DQChannelFile cf = c as DQChannelFile;
                if(cf!=null)
                    cf.PreviousIndex = (int)this.spinEditPrevPoint.Value;
            }
            this.buttonEditStatus.Text = _DQStatus;

            gridData.BeginUpdate();
            gridData.RefreshDataSource();
            gridData.EndUpdate();
        }
        private void spinEditPrevPoint_FormatEditValue(object sender, DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e)
        {
            string s = ((decimal)e.Value).ToString("0");
        }
        private void buttonEditLogFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            OpenFileDialog dotrnew = new OpenFileDialog();
            dotrnew.InitialDirectory = INI.Read("DRHoldForReviewDir", "", "");
            dotrnew.Filter = PanelsResources.DATALOG_FILTER;
            dotrnew.Multiselect = false;
            dotrnew.CheckFileExists = true;
            if (dotrnew.ShowDialog() == DialogResult.OK)
            {
                // Ensure we fire changed event even if setting same value as before
                FilePath = dotrnew.FileName;
            }
        }
        /// <summary>
        /// On OK, the chosen data row of the file is rewritten with the new status and comment.
        /// This is done only when both channel columns were found in PARAMS, and RDB is updated
        /// only when the file was saved.
        /// </summary>
        private void buttonEditStatus_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DataQualityEditDlg dlg = new DataQualityEditDlg();
            if (!string.IsNullOrEmpty(_DQStatus))
            {
                // Preselects the stored status in the list; a status not in the list gives index
                // -1.
                dlg.cbStatus.SelectedIndex = dlg.cbStatus.Properties.Items.IndexOf(_DQStatus);
            }
            dlg.editComment.Text = _DQComment;
            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                string sStatus = dlg.cbStatus.Text;
                string sComment = dlg.editComment.Text;
                bool save = false;
                if (_idxDQStatusChan != -1 && _idxDQCommentChan != -1)
                {
                    StreamReader sr = new StreamReader(_FilePath, Encoding.Default);
                    string sNewFile = _FilePath + ".dq";
                    StreamWriter sw = new StreamWriter(sNewFile, false, Encoding.Default);
                    // We remove the last occurence as the "previous" not the first because its most likely we are live
                    long pos = _posDataStart;
                    int cnt = -1;
                    int wanted = GetPreviousCount() - (int)spinEditPrevPoint.Value - 1;
                    // I need to go line by line since there is some other processing besides the Status value
                    while (!sr.EndOfStream)
                    {
                        // The first read that starts at or past the saved data start begins the count.
                        // Lines before it, including older PARAMS blocks, are copied unchanged.
                        if (pos > 0 && sr.GetPosition() >= pos)
                        {
                            // Setting pos to -1 marks that counting has started; cnt is the index
                            // of the next data line.
                            pos = -1;
                            cnt = 0;
                        }
                        string sLine = sr.ReadLine();
                        bool bIsDataLine = IsDataLine(sLine);
                        // A PARAMS line after the data start sets wanted to -1, so no row is
                        // changed and counting stops.
                        if (-1 == pos && !bIsDataLine)
                            if (IsParamsLine(sLine))
                                wanted = -1;    // File has changed so it is not the row we are looking for
                        if (bIsDataLine && wanted >= 0 && wanted == cnt)
                        {
                            string[] sparts = sLine.Split(new char[] { '\t', });
                            // Only the status and comment fields are replaced; the row is joined
                            // again with tabs, so the other fields stay as they were.
                            sparts[this._idxDQStatusChan] = sStatus;
                            sparts[this._idxDQCommentChan] = sComment;
                            sLine = string.Join("\t", sparts);
                            sw.WriteLine(sLine);
                        }
                        else
                            sw.WriteLine(sLine);
                        // Only data lines count, and only after the data start and while a row is
                        // still wanted.
                        if (bIsDataLine && wanted >= 0 && cnt >= 0)
                            cnt++;
                    }
                    sr.Close();
                    sw.Close();
                    // The temporary "<path>.dq" copy overwrites the original. If that copy throws,
                    // save stays false, the original file is left as it was and the user gets a
                    // failure message.
                    try
                    {
                        System.IO.File.Copy(sNewFile, _FilePath, true);
                        save = true;
                    }
                    catch (Exception)
                    {
                    }
                    // The temporary copy is removed whether or not the overwrite succeeded.
                    if (File.Exists(sNewFile))
                        File.Delete(sNewFile);
                    if(!save)
                        DevExpress.XtraEditors.XtraMessageBox.Show(PanelsResources.DQ_UPDATE_FAILED);
                }
                // The new values go into the lists at the current spin index and are written to
                // the two RDB channels as strings, so the file, the lists and RDB agree.
                if(save)
                {
                    // Also save to RDB
                    this._DQStatus = sStatus;
                    this._DQComment = sComment;
                    RDB.RDBGetHandleWriteStr(_DQStatusChan, _DQStatus);
                    RDB.RDBGetHandleWriteStr(_DQCommentChan, _DQComment);
                    this.buttonEditStatus.Text = _DQStatus;
                    this.buttonEditStatus.Size = this.buttonEditStatus.CalcBestSize();
                    FixFontSizeBug();
                }
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Disposes the designer container only when disposing and the container exists, then
        /// defers to the base control.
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
        /// Builds the layout, the radio buttons, the previous-point spin editor and the grid. The
        /// order of Columns.AddRange sets the positions ReadWriteColumnWidths uses, and the nominal
        /// column is left hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelDataSource = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.labelChannels = new DevExpress.XtraEditors.LabelControl();
            this.labelViolations = new DevExpress.XtraEditors.LabelControl();
            this.labelChannelCount = new DevExpress.XtraEditors.LabelControl();
            this.labelViolationCount = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.radioButtonLive = new System.Windows.Forms.RadioButton();
            this.radioButtonFile = new System.Windows.Forms.RadioButton();
            this.tablePrevPoint = new System.Windows.Forms.TableLayoutPanel();
            this.labelPrevPoint = new DevExpress.XtraEditors.LabelControl();
            this.spinEditPrevPoint = new DevExpress.XtraEditors.SpinEdit();
            this.labelPrevPointCount = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditLogFile = new DevExpress.XtraEditors.ButtonEdit();
            this.tableEditStatus = new System.Windows.Forms.TableLayoutPanel();
            this.labelEditStatus = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditStatus = new DevExpress.XtraEditors.ButtonEdit();
            this.gridData = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColNominal = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColDQLow = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColCurrent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColDQHigh = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColUnits = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColDQStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColPrevLow = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColPrev = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColPrevHigh = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tablePrevPoint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPrevPoint.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditLogFile.Properties)).BeginInit();
            this.tableEditStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gridData, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(834, 283);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.labelDataSource, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel4, 2, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(828, 55);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // labelDataSource
            // 
            this.labelDataSource.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelDataSource.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelDataSource.Location = new System.Drawing.Point(91, 21);
            this.labelDataSource.Name = "labelDataSource";
            this.labelDataSource.Size = new System.Drawing.Size(63, 13);
            this.labelDataSource.TabIndex = 0;
            this.labelDataSource.Text = PanelsResources.DATA_SOURCE_LABEL;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.labelChannels, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.labelViolations, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.labelChannelCount, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.labelViolationCount, 1, 1);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 8);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(82, 38);
            this.tableLayoutPanel3.TabIndex = 2;
            // 
            // labelChannels
            // 
            this.labelChannels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelChannels.Location = new System.Drawing.Point(3, 3);
            this.labelChannels.Name = "labelChannels";
            this.labelChannels.Size = new System.Drawing.Size(48, 13);
            this.labelChannels.TabIndex = 0;
            this.labelChannels.Text = PanelsResources.CHANNELS_LABEL;
            // 
            // labelViolations
            // 
            this.labelViolations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelViolations.Location = new System.Drawing.Point(3, 22);
            this.labelViolations.Name = "labelViolations";
            this.labelViolations.Size = new System.Drawing.Size(49, 13);
            this.labelViolations.TabIndex = 1;
            this.labelViolations.Text = PanelsResources.VIOLATIONS_LABEL;
            // 
            // labelChannelCount
            // 
            this.labelChannelCount.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelChannelCount.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelChannelCount.Location = new System.Drawing.Point(58, 3);
            this.labelChannelCount.Name = "labelChannelCount";
            this.labelChannelCount.Size = new System.Drawing.Size(21, 13);
            this.labelChannelCount.TabIndex = 2;
            this.labelChannelCount.Text = "100";
            // 
            // labelViolationCount
            // 
            this.labelViolationCount.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelViolationCount.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelViolationCount.Location = new System.Drawing.Point(58, 22);
            this.labelViolationCount.Name = "labelViolationCount";
            this.labelViolationCount.Size = new System.Drawing.Size(21, 13);
            this.labelViolationCount.TabIndex = 3;
            this.labelViolationCount.Text = "100";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.Controls.Add(this.radioButtonLive, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.radioButtonFile, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.tablePrevPoint, 2, 1);
            this.tableLayoutPanel4.Controls.Add(this.buttonEditLogFile, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.tableEditStatus, 2, 0);
            this.tableLayoutPanel4.Location = new System.Drawing.Point(160, 3);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.Size = new System.Drawing.Size(665, 49);
            this.tableLayoutPanel4.TabIndex = 3;
            // 
            // radioButtonLive
            // 
            this.radioButtonLive.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.radioButtonLive.AutoSize = true;
            this.radioButtonLive.Checked = true;
            this.radioButtonLive.Location = new System.Drawing.Point(3, 3);
            this.radioButtonLive.Name = "radioButtonLive";
            this.radioButtonLive.Size = new System.Drawing.Size(44, 17);
            this.radioButtonLive.TabIndex = 1;
            this.radioButtonLive.TabStop = true;
            this.radioButtonLive.Text = PanelsResources.LIVE_LABEL;
            this.radioButtonLive.UseVisualStyleBackColor = true;
            this.radioButtonLive.CheckedChanged += new System.EventHandler(this.radioButtonLive_CheckedChanged);
            // 
            // radioButtonFile
            // 
            this.radioButtonFile.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.radioButtonFile.AutoSize = true;
            this.radioButtonFile.Location = new System.Drawing.Point(3, 27);
            this.radioButtonFile.Name = "radioButtonFile";
            this.radioButtonFile.Size = new System.Drawing.Size(41, 17);
            this.radioButtonFile.TabIndex = 2;
            this.radioButtonFile.Text = PanelsResources.FILE_LABEL;
            this.radioButtonFile.UseVisualStyleBackColor = true;
            this.radioButtonFile.CheckedChanged += new System.EventHandler(this.radioButtonFile_CheckedChanged);
            // 
            // tablePrevPoint
            // 
            this.tablePrevPoint.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tablePrevPoint.AutoSize = true;
            this.tablePrevPoint.ColumnCount = 3;
            this.tablePrevPoint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tablePrevPoint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tablePrevPoint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tablePrevPoint.Controls.Add(this.labelPrevPoint, 0, 0);
            this.tablePrevPoint.Controls.Add(this.spinEditPrevPoint, 1, 0);
            this.tablePrevPoint.Controls.Add(this.labelPrevPointCount, 2, 0);
            this.tablePrevPoint.Location = new System.Drawing.Point(461, 26);
            this.tablePrevPoint.Margin = new System.Windows.Forms.Padding(0);
            this.tablePrevPoint.Name = "tablePrevPoint";
            this.tablePrevPoint.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tablePrevPoint.Size = new System.Drawing.Size(153, 20);
            this.tablePrevPoint.TabIndex = 5;
            // 
            // labelPrevPoint
            // 
            this.labelPrevPoint.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelPrevPoint.Location = new System.Drawing.Point(3, 3);
            this.labelPrevPoint.Name = "labelPrevPoint";
            this.labelPrevPoint.Size = new System.Drawing.Size(72, 13);
            this.labelPrevPoint.TabIndex = 0;
            this.labelPrevPoint.Text = PanelsResources.PREVIOUS_POINT_LABEL;
            // 
            // spinEditPrevPoint
            // 
            this.spinEditPrevPoint.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.spinEditPrevPoint.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinEditPrevPoint.Location = new System.Drawing.Point(81, 0);
            this.spinEditPrevPoint.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.spinEditPrevPoint.MinimumSize = new System.Drawing.Size(40, 20);
            this.spinEditPrevPoint.Name = "spinEditPrevPoint";
            this.spinEditPrevPoint.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditPrevPoint.Properties.IsFloatValue = false;
            this.spinEditPrevPoint.Properties.Mask.EditMask = "N00";
            this.spinEditPrevPoint.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinEditPrevPoint.Size = new System.Drawing.Size(40, 20);
            this.spinEditPrevPoint.TabIndex = 4;
            this.spinEditPrevPoint.EditValueChanged += new System.EventHandler(this.spinEditPrevPoint_EditValueChanged);
            this.spinEditPrevPoint.FormatEditValue += new DevExpress.XtraEditors.Controls.ConvertEditValueEventHandler(this.spinEditPrevPoint_FormatEditValue);
            // 
            // labelPrevPointCount
            // 
            this.labelPrevPointCount.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelPrevPointCount.Location = new System.Drawing.Point(124, 3);
            this.labelPrevPointCount.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.labelPrevPointCount.Name = "labelPrevPointCount";
            this.labelPrevPointCount.Size = new System.Drawing.Size(29, 13);
            this.labelPrevPointCount.TabIndex = 5;
            this.labelPrevPointCount.Text = PanelsResources.OF_LABEL;
            // 
            // buttonEditLogFile
            // 
            this.buttonEditLogFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEditLogFile.Location = new System.Drawing.Point(53, 26);
            this.buttonEditLogFile.Name = "buttonEditLogFile";
            this.buttonEditLogFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditLogFile.Properties.NullText = "(Select a log file)";
            this.buttonEditLogFile.Properties.ReadOnly = true;
            this.buttonEditLogFile.Size = new System.Drawing.Size(405, 20);
            this.buttonEditLogFile.TabIndex = 7;
            this.buttonEditLogFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditLogFile_ButtonClick);
            // 
            // tableEditStatus
            // 
            this.tableEditStatus.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableEditStatus.AutoSize = true;
            this.tableEditStatus.ColumnCount = 2;
            this.tableEditStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableEditStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableEditStatus.Controls.Add(this.labelEditStatus, 0, 0);
            this.tableEditStatus.Controls.Add(this.buttonEditStatus, 1, 0);
            this.tableEditStatus.Location = new System.Drawing.Point(461, 1);
            this.tableEditStatus.Margin = new System.Windows.Forms.Padding(0);
            this.tableEditStatus.Name = "tableEditStatus";
            this.tableEditStatus.RowCount = 1;
            this.tableEditStatus.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableEditStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableEditStatus.Size = new System.Drawing.Size(204, 20);
            this.tableEditStatus.TabIndex = 6;
            // 
            // labelEditStatus
            // 
            this.labelEditStatus.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelEditStatus.Location = new System.Drawing.Point(3, 3);
            this.labelEditStatus.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.labelEditStatus.Name = "labelEditStatus";
            this.labelEditStatus.Size = new System.Drawing.Size(98, 13);
            this.labelEditStatus.TabIndex = 1;
            this.labelEditStatus.Text = PanelsResources.DATA_QUALITY_STATUS_LABEL;
            // 
            // buttonEditStatus
            // 
            this.buttonEditStatus.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonEditStatus.Location = new System.Drawing.Point(104, 0);
            this.buttonEditStatus.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.buttonEditStatus.MinimumSize = new System.Drawing.Size(100, 20);
            this.buttonEditStatus.Name = "buttonEditStatus";
            this.buttonEditStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditStatus.Properties.ReadOnly = true;
            this.buttonEditStatus.Size = new System.Drawing.Size(100, 20);
            this.buttonEditStatus.TabIndex = 0;
            this.buttonEditStatus.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditStatus_ButtonClick);
            // 
            // gridData
            // 
            this.gridData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridData.Location = new System.Drawing.Point(3, 64);
            this.gridData.LookAndFeel.SkinName = "VS2010";
            this.gridData.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridData.MainView = this.gridView1;
            this.gridData.Name = "gridData";
            this.gridData.Size = new System.Drawing.Size(828, 216);
            this.gridData.TabIndex = 0;
            this.gridData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView1.Appearance.EvenRow.Options.UseForeColor = true;
            this.gridView1.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridView1.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridView1.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView1.Appearance.OddRow.Options.UseForeColor = true;
            this.gridView1.Appearance.Row.Options.UseBackColor = true;
            this.gridView1.Appearance.Row.Options.UseForeColor = true;
            this.gridView1.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridView1.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColName,
            this.gridColNominal,
            this.gridColDQLow,
            this.gridColCurrent,
            this.gridColDQHigh,
            this.gridColUnits,
            this.gridColDQStatus,
            this.gridColPrevLow,
            this.gridColPrev,
            this.gridColPrevHigh});
            this.gridView1.GridControl = this.gridData;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.AllowFixedGroups = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsBehavior.ReadOnly = true;
            this.gridView1.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.ShowDetailButtons = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // gridColName
            // 
            this.gridColName.Caption = PanelsResources.CHANNEL_CAPTION;
            this.gridColName.FieldName = "DisplayName";
            this.gridColName.Name = "gridColName";
            this.gridColName.Visible = true;
            this.gridColName.VisibleIndex = 0;
            // 
            // gridColNominal
            // 
            this.gridColNominal.Caption = PanelsResources.NOMINAL_VALUE_CAPTION;
            this.gridColNominal.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColNominal.FieldName = "NominalValueF";
            this.gridColNominal.Name = "gridColNominal";
            // 
            // gridColDQLow
            // 
            this.gridColDQLow.Caption = PanelsResources.DQ_LOW_CAPTION;
            this.gridColDQLow.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColDQLow.FieldName = "DQLowF";
            this.gridColDQLow.Name = "gridColDQLow";
            this.gridColDQLow.Visible = true;
            this.gridColDQLow.VisibleIndex = 1;
            // 
            // gridColCurrent
            // 
            this.gridColCurrent.Caption = PanelsResources.CURRENT_VALUE_CAPTION;
            this.gridColCurrent.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColCurrent.FieldName = "CurrentValueF";
            this.gridColCurrent.Name = "gridColCurrent";
            this.gridColCurrent.Visible = true;
            this.gridColCurrent.VisibleIndex = 2;
            // 
            // gridColDQHigh
            // 
            this.gridColDQHigh.Caption = PanelsResources.DQ_HIGH_CAPTION;
            this.gridColDQHigh.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColDQHigh.FieldName = "DQHighF";
            this.gridColDQHigh.Name = "gridColDQHigh";
            this.gridColDQHigh.Visible = true;
            this.gridColDQHigh.VisibleIndex = 3;
            // 
            // gridColUnits
            // 
            this.gridColUnits.Caption = PanelsResources.UNITS_CAPTION;
            this.gridColUnits.FieldName = "Units";
            this.gridColUnits.Name = "gridColUnits";
            this.gridColUnits.Visible = true;
            this.gridColUnits.VisibleIndex = 4;
            // 
            // gridColDQStatus
            // 
            this.gridColDQStatus.Caption = PanelsResources.DQ_STATUS_CAPTION;
            this.gridColDQStatus.FieldName = "DQStatusF";
            this.gridColDQStatus.Name = "gridColDQStatus";
            this.gridColDQStatus.Visible = true;
            this.gridColDQStatus.VisibleIndex = 5;
            // 
            // gridColPrevLow
            // 
            this.gridColPrevLow.Caption = PanelsResources.PREV_LOW_CAPTION;
            this.gridColPrevLow.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColPrevLow.FieldName = "PreviousDQLowF";
            this.gridColPrevLow.Name = "gridColPrevLow";
            this.gridColPrevLow.Visible = true;
            this.gridColPrevLow.VisibleIndex = 6;
            // 
            // gridColPrev
            // 
            this.gridColPrev.Caption = PanelsResources.PREV_VALUE_CAPTION;
            this.gridColPrev.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColPrev.FieldName = "PreviousValueF";
            this.gridColPrev.Name = "gridColPrev";
            this.gridColPrev.Visible = true;
            this.gridColPrev.VisibleIndex = 7;
            // 
            // gridColPrevHigh
            // 
            this.gridColPrevHigh.Caption = PanelsResources.PREV_HIGH_CAPTION;
            this.gridColPrevHigh.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColPrevHigh.FieldName = "PreviousDQHighF";
            this.gridColPrevHigh.Name = "gridColPrevHigh";
            this.gridColPrevHigh.Visible = true;
            this.gridColPrevHigh.VisibleIndex = 8;
            // 
            // DataQualityPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DataQualityPanel";
            this.Size = new System.Drawing.Size(834, 283);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tablePrevPoint.ResumeLayout(false);
            this.tablePrevPoint.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPrevPoint.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditLogFile.Properties)).EndInit();
            this.tableEditStatus.ResumeLayout(false);
            this.tableEditStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Stays null unless the designer adds components, in which case Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.GridControl gridData;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColNominal;
        private DevExpress.XtraGrid.Columns.GridColumn gridColDQLow;
        private DevExpress.XtraGrid.Columns.GridColumn gridColCurrent;
        private DevExpress.XtraGrid.Columns.GridColumn gridColDQHigh;
        private DevExpress.XtraGrid.Columns.GridColumn gridColUnits;
        private DevExpress.XtraGrid.Columns.GridColumn gridColDQStatus;
        private DevExpress.XtraGrid.Columns.GridColumn gridColPrevLow;
        private DevExpress.XtraGrid.Columns.GridColumn gridColPrev;
        private DevExpress.XtraGrid.Columns.GridColumn gridColPrevHigh;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private DevExpress.XtraEditors.LabelControl labelChannels;
        private DevExpress.XtraEditors.LabelControl labelViolations;
        private DevExpress.XtraEditors.LabelControl labelChannelCount;
        private DevExpress.XtraEditors.LabelControl labelViolationCount;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.RadioButton radioButtonLive;
        private System.Windows.Forms.RadioButton radioButtonFile;
        private DevExpress.XtraEditors.ButtonEdit buttonEditLogFile;
        private System.Windows.Forms.TableLayoutPanel tablePrevPoint;
        private DevExpress.XtraEditors.LabelControl labelPrevPoint;
        private DevExpress.XtraEditors.SpinEdit spinEditPrevPoint;
        private DevExpress.XtraEditors.LabelControl labelPrevPointCount;
        private System.Windows.Forms.TableLayoutPanel tableEditStatus;
        private DevExpress.XtraEditors.LabelControl labelEditStatus;
        private DevExpress.XtraEditors.ButtonEdit buttonEditStatus;
        private DevExpress.XtraEditors.LabelControl labelDataSource;
    }
}
