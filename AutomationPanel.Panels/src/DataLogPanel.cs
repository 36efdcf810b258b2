/*
 * Shows a data log file as a read-only, virtual-mode DataGridView, with an optional checkbox
 * column, red-tinted invalid rows and an optional name/value header grid in a splitter above it.
 * Assigning FilePath drives everything: it resets the shared DataLog, reads rows on a
 * BackgroundWorker and posts CreateGrid back to the UI thread, which rebuilds the grid and arms a
 * FileSystemWatcher. Watcher events only record a change type; a 2-second timer started in Load
 * turns that into an incremental or full read. Two background threads feed the UI through
 * BeginInvoke: one polls a circuit's data-file name and switches files, the other polls a mailslot
 * to decide whether the refresh button is shown. Disposed sets m_bDisposing and joins both
 * threads.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.Linq;
using System.IO;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Console.Shared;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using System.Xml;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows;
using DevExpress.XtraBars;
using System.Runtime.InteropServices;

namespace Console {
    [ConsolePanel]
    [SingleInstance(true)]
    [DisplayNameLocalized(typeof(PanelsResources), "DataLog")]
    public partial class DataLogPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IAutomationSupport {

        /// <summary>
        /// Signature used to marshal a changed circuit file name from the monitor thread to
        /// CircuitFileNameChanged on the UI thread.
        /// </summary>
        public delegate void CircuitFileNameChangedDelegate(string FileName);

        /// <summary>
        /// The one DataLog behind the grid; background workers read into it and UI-thread callbacks
        /// query it, and it is reset whenever a new file or a setting that affects reading is
        /// applied.
        /// </summary>
        DataLog m_Log = new DataLog();
        /// <summary>
        /// Watches only the current log file; its events run on the UI thread because
        /// SynchronizingObject is set to the panel in the constructor.
        /// </summary>
        FileSystemWatcher m_Change;
        List<string> m_Files = new List<string>();
        Font m_DefaultGridFont = new Font("Tahoma", 9);
        Font m_DefaultControlsFont = new Font("Tahoma", 8.25f);
        /// <summary>
        /// Monitor thread running CircuitFileNameThread; it exists only when Load starts it.
        /// </summary>
        Thread m_Monitor;
        /// <summary>
        /// Wakes the monitor thread early, when CircuitIndex changes or on dispose, instead of
        /// waiting out its one-second interval.
        /// </summary>
        AutoResetEvent m_MonitorEvent;
        /// <summary>
        /// Buffer for the circuit file name lookup, guarded by lock in GetCircuitFileName.
        /// </summary>
        StringBuilder m_sbCircuitFileName;
        /// <summary>
        /// Stop flag polled by the monitor and mailslot loops; set first in DataLogPanel_Disposed
        /// so both loops end before they are joined.
        /// </summary>
        bool m_bDisposing;
        MailslotHelper _Mailslot;
        Thread _MailslotThread;

        /// <summary>
        /// Shared output buffer for column names and cell values read from the log; its capacity is
        /// passed to the read calls as the buffer size.
        /// </summary>
        StringBuilder m_sb = new StringBuilder(256);
        /// <summary>
        /// Set when a cell read reports that the log changed underneath; while set, no cell is
        /// read, and the FilePath setter clears it on reload.
        /// </summary>
        bool m_bDataChanged;
        System.Windows.Forms.Timer m_Timer;
        /// <summary>
        /// Top visible row saved before a reload so CreateGrid can scroll back to it; -1 means
        /// nothing to restore.
        /// </summary>
        int m_iPrevTopRow = -1;
        DataGridView m_grid;
        /// <summary>
        /// Null unless InvalidColumn is set; maps a display row index to its invalid flag, filled
        /// in RowPrePaint and read in CellPainting.
        /// </summary>
        Dictionary<int, bool> _InvalidRows;
        /// <summary>
        /// Row height in pixels computed by UpdateAppearance; -1 until then, and while not positive
        /// the grid keeps its default height.
        /// </summary>
        int _RowHeight = -1;
        /// <summary>
        /// Designer text of label1, captured so RefreshLabel1 can restore it after the
        /// "initializing" text.
        /// </summary>
        string _NoFileText;
        /// <summary>
        /// Zero-based data set row indexes of checked rows, so checks stay with the underlying row
        /// rather than the display position.
        /// </summary>
        HashSet<int> _CheckedRows = new HashSet<int>();
        DataGridView m_header;
        /// <summary>
        /// Rows bound to the header grid; RefreshHeaders reuses these objects and trims any
        /// surplus.
        /// </summary>
        List<Header> m_Headers = new List<Header>();
        StringBuilder sbHeaderName;
        StringBuilder sbHeaderValue;
        SplitContainerControl m_splitter;
        /// <summary>
        /// True while ReadWrite runs, so setters it calls (HiddenColumns, ShowHeaders) do not start
        /// a read in ReadInitialRows.
        /// </summary>
        bool _InReadWrite;

        /// <summary>
        /// Circuit whose data file is monitored; a negative value disables the lookup in
        /// GetCircuitFileName.
        /// </summary>
        internal int _CircuitIndex = -1;
		internal Font _GridFont;
		internal Color _GridTextColor;
		internal Color _GridEvenRowColor;
		internal Color _GridOddRowColor;
		internal Color _GridHighlightRowColor;
        /// <summary>
        /// Value of HiddenColumns before its last change, used by CreateGrid to carry column widths
        /// over to the shifted column set.
        /// </summary>
        internal int _OldHiddenColumns;
		/// <summary>
		/// Number of leading log columns left out of the grid, clamped to 0 to 5 by the
		/// HiddenColumns setter.
		/// </summary>
		internal int _HiddenColumns;
		internal bool _ShowCircuitFile = true;
		internal string _FilePath = "";
		internal string _Filter = "";
		string _ID = "";
		bool _Checkboxes = false;
        string _ColumnHeaderFields = "";
        string _InvalidColumn = "";
		Color _InvalidColor = Color.Red;
        SolidBrush _InvalidBrush;
        int _CheckboxHeight = -1;
		Font _ControlsFont;
		bool _ShowSelectFile = true;
        bool _ShowHeaders = false;
        /// <summary>
        /// Case-insensitive names parsed from HeaderFilter; empty means every header is shown.
        /// </summary>
        HashSet<string> _HeaderFilterSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		string _HeaderFilter = "";
		string _HeaderField = "";
        /// <summary>
        /// Set while saved widths are applied, because setting widths raises ColumnWidthChanged,
        /// which would otherwise write them straight back.
        /// </summary>
        bool _IgnoreWriteSettings;
        
        /// <summary>
        /// Sets up controls and handlers; no file is read here, since reading starts only when
        /// FilePath is assigned.
        /// </summary>
        public DataLogPanel() {
			_ControlsFont = m_DefaultControlsFont;
            InitializeComponent();
            // Taken before anything replaces the label text, so RefreshLabel1 can put it back.
            _NoFileText = label1.Text;
            labelFile.Appearance.Options.UseTextOptions = true;
            labelFile.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            labelFile.AppearanceDisabled.Options.UseTextOptions = true;
            labelFile.AppearanceDisabled.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            // Loads settings through the property setters while _InReadWrite is set, so setters
            // that would read the log return early; the button and watcher handlers are attached
            // only afterwards.
            ReadWrite(true, null);
            btnSelectFile.Click += new EventHandler(btnSelectFile_Click);
            checkShowLast.CheckedChanged += CheckShowLast_CheckedChanged;
            btnRefresh.Click += btnRefresh_Click;
            // One watcher is created for the panel's lifetime; CreateGrid only changes its path
            // and filter and switches raising on.
            m_Change = new FileSystemWatcher();
            m_Change.SynchronizingObject = this;
            m_Change.Changed += Handle_FileChanged;
            m_Change.Deleted += Handle_FileChanged;
            m_Change.Renamed += Handle_FileRenamed;
            // Load starts the timer and monitor thread, Disposed stops them, and handle creation
            // and destruction add and remove the panel from AutomatedProperties.
            Load += new System.EventHandler(DataLogPanel_Load);
            Disposed += new System.EventHandler(DataLogPanel_Disposed);
            HandleDestroyed += new System.EventHandler(Control_HandleDestroyed);
            HandleCreated += new EventHandler(Control_HandleCreated);
        }

        /// <summary>
        /// Opens a local mailslot with a random numeric suffix and, on success, starts the polling
        /// thread; if all 100 attempts fail, _Mailslot stays null and the refresh features stay
        /// off. Returns at once when a mailslot is already open, so repeated FilePath assignments
        /// reuse it.
        /// </summary>
        void OpenMailslot() {
            if (_Mailslot != null) {
                return;
            }
            for (int retry = 0; retry < 100; retry++) {
                Random random = new Random();
                var Mailslot = new MailslotHelper(@"\\.\mailslot\DataLogViewer" + random.Next(0, 999999).ToString(), 0);
                if (true == Mailslot.Open()) {
                    _Mailslot = Mailslot;
                    _MailslotThread = new System.Threading.Thread(MailslotThread);
                    _MailslotThread.IsBackground = true;
                    _MailslotThread.Start();
                    break;
                }
                // Short pause before trying another random name.
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Background loop that checks the mailslot every 100 ms until disposal. Only messages
        /// starting with CanRefreshFile (any case) are acted on, and they are handed to the UI
        /// thread; InvalidOperationException, raised by BeginInvoke when the window handle is gone,
        /// is ignored.
        /// </summary>
        void MailslotThread() {
            while (!m_bDisposing) {
                string Sender = "";
                string Message = "";
                if (_Mailslot.Check(ref Sender, ref Message)) {
                    if (Message.StartsWith("CanRefreshFile", StringComparison.OrdinalIgnoreCase)) {
                        try {
                            BeginInvoke(new Action<string>(HandleCanRefreshFile), Message);
                        } catch (InvalidOperationException) {
                        }
                    }
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Shows the refresh button only when the reply carries a non-empty Name other than the
        /// exact, case-sensitive value *NOTFOUND*; the FilePath setter hides the button until such
        /// a reply arrives.
        /// </summary>
        void HandleCanRefreshFile(string Message) {
            var Args = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Mailbox.ParseMessageFields(Message, ref Args);
            string Name = "";
            Args.TryGetValue("Name", out Name);
            bool isVisible = !string.IsNullOrEmpty(Name) && 0 != string.Compare("*NOTFOUND*", Name);
            btnRefresh.Visible = isVisible;
        }

        /// <summary>
        /// Asks the data-reduction mailslot to start a new log file for the current path.
        /// CircuitIndex is included only when greater than zero, so index 2 with file C:\a.dat
        /// sends LogStartNewFile;CircuitIndex=2;File=C:\a.dat, while index 0 or -1 sends just the
        /// file.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e) {
            if (_Mailslot != null) {
                if (!string.IsNullOrEmpty(_FilePath)) {
                    string buf = "LogStartNewFile;";
                    if (CircuitIndex > 0) {
                        buf += $"CircuitIndex={CircuitIndex};";
                    }
                    buf += $"File={_FilePath}";
                    _Mailslot.Send(@"\\.\mailslot\DataReduction", buf);
                }
            }
        }

        /// <summary>
        /// When "show last" is checked, pins the grid so its last row is the first one scrolled to;
        /// called after every grid rebuild and incremental refresh.
        /// </summary>
        private void UpdateScroll() {
            if (checkShowLast.Checked && m_grid != null) {
                int iBottomRow = m_grid.RowCount - 1;
                if (m_grid.FirstDisplayedScrollingRowIndex != iBottomRow) {
                    m_grid.FirstDisplayedScrollingRowIndex = iBottomRow;
                }
            }
        }

        private void CheckShowLast_CheckedChanged(object sender, EventArgs e) {
            UpdateScroll();
        }

        /// <summary>
        /// Registration is tied to the window handle, so the panel is findable for automation only
        /// while it has one.
        /// </summary>
        private void Control_HandleCreated(object sender, EventArgs e) {
            AutomatedProperties.Add(this);
        }

        private void Control_HandleDestroyed(object sender, EventArgs e) {
            AutomatedProperties.Remove(this);
        }

        /// <summary>
        /// Teardown order matters: the flag is set first, then the monitor event is signalled so
        /// its WaitOne returns at once; both threads are joined before the mailslot they use is
        /// closed, and the log is reset last. Joining the mailslot thread can wait up to one 100 ms
        /// sleep.
        /// </summary>
        private void DataLogPanel_Disposed(object sender, EventArgs e) {
            m_bDisposing = true;
            if (m_Timer != null) {
                m_Timer.Stop();
            }
            btnSelectFile.Click -= btnSelectFile_Click;
            Load -= new System.EventHandler(DataLogPanel_Load);
            m_Change.EnableRaisingEvents = false;
            m_Change.Changed -= Handle_FileChanged;
            m_Change.Deleted -= Handle_FileChanged;
            m_Change.Renamed -= Handle_FileRenamed;
            if (m_Monitor != null) {
                m_MonitorEvent.Set();
                m_Monitor.Join();
                m_Monitor = null;
            }
            if (_MailslotThread != null) {
                _MailslotThread.Join();
                _MailslotThread = null;
            }
            if (_Mailslot != null) {
                _Mailslot.Close();
                _Mailslot = null;
            }
            m_Log.Reset();
        }

        /// <summary>
        /// The circuit-file monitor runs only when INI.IsSolutionBcTS is true and not at design
        /// time. The 2-second timer is the only path from watcher events to reads, through
        /// OnFileChanged.
        /// </summary>
        void DataLogPanel_Load(object sender, EventArgs e) {
            if (INI.IsSolutionBcTS() && !AppInfo.DesignMode) {
                m_MonitorEvent = new AutoResetEvent(false);
                m_sbCircuitFileName = new StringBuilder(256);
                m_Monitor = new Thread(CircuitFileNameThread);
                m_Monitor.Start();
            }
            m_Timer = new System.Windows.Forms.Timer();
            m_Timer.Enabled = true;
            m_Timer.Tick += new System.EventHandler(OnFileChanged);
            m_Timer.Interval = 2000;
            checkShowLast.Checked = ShowLastRowDefault;
        }

        /// <summary>
        /// Applies the colour and font properties to the given grid, or to m_grid when none is
        /// given, and returns without a grid. The same text colour is used for normal and selected
        /// cells in both even and odd row styles, so only the background marks the selection.
        /// </summary>
        void UpdateAppearance(DataGridView grid = null) {
            if (grid == null) {
                if (m_grid == null) {
                    return;
                }
                grid = m_grid;
            }
            grid.DefaultCellStyle.BackColor = GridEvenRowColor;
            grid.AlternatingRowsDefaultCellStyle.BackColor = GridOddRowColor;
            grid.DefaultCellStyle.ForeColor = GridTextColor;
            grid.DefaultCellStyle.SelectionForeColor = GridTextColor;
            grid.AlternatingRowsDefaultCellStyle.ForeColor = GridTextColor;
            grid.AlternatingRowsDefaultCellStyle.SelectionForeColor = GridTextColor;
            grid.DefaultCellStyle.Font = GridFont;
            grid.AlternatingRowsDefaultCellStyle.Font = GridFont;
            grid.DefaultCellStyle.SelectionBackColor = GridHighlightRowColor;
            grid.AlternatingRowsDefaultCellStyle.SelectionBackColor = GridHighlightRowColor;
            // Measured once from a temporary CheckBox, plus one pixel, and kept for the panel's
            // lifetime.
            if (_CheckboxHeight < 0) {
                CheckBox temp = new CheckBox();
                _CheckboxHeight = temp.Bounds.Height;
                _CheckboxHeight++;
                temp.Dispose();
            }
            using (var graphics = this.CreateGraphics()) {
                var size = graphics.MeasureString("Agy", GridFont);
                // Row height is 1.4 times the measured text height, which gives room for
                // descenders (Mono draws no cell text in a row without room for the whole line).
                // Example: text 15 px high gives 21 px rows.
                _RowHeight = (int)(1.4 * size.Height);
                // With checkboxes the row also has to fit the box; for example, 21 px text rows
                // and a 17 px checkbox keep 21.
                if (Checkboxes) {
                    _RowHeight = Math.Max(_RowHeight, _CheckboxHeight);
                }
            }
        }

        /// <summary>
        /// Picks one existing file, starting in the DRHoldForReviewDir folder; assigning FilePath
        /// then triggers the reset and read.
        /// </summary>
        void btnSelectFile_Click(object sender, EventArgs e) {
            OpenFileDialog OpenDlg = new OpenFileDialog();
            OpenDlg.InitialDirectory = INI.Read("DRHoldForReviewDir", "", "");
            OpenDlg.Filter = PanelsResources.DATALOG_FILTER;
            OpenDlg.Multiselect = false;
            OpenDlg.CheckFileExists = true;
            if (OpenDlg.ShowDialog() == DialogResult.OK) {
                FilePath = OpenDlg.FileName;
            }
        }

        /// <summary>
        /// A log with no columns yet gets a full read that builds the grid; otherwise only rows
        /// appended since the last read are fetched.
        /// </summary>
        private void UpdateDataGridView() {
            if (0 == m_Log.NumCols) {
                ReadInitialRows();
            } else {
                ReadNewRows();
            }
        }

        /// <summary>
        /// Builds the header grid and splitter once, on first use with ShowHeaders on. The two
        /// columns bind to the Name and Value properties of the Header objects in m_Headers; the
        /// splitter is sized to label1's area on every call.
        /// </summary>
        void CreateHeaders() {
            if (ShowHeaders) {
                if (m_splitter == null) {
                    m_header = new DataGridView();
                    InitGrid(m_header);
                    UpdateAppearance(m_header);
                    m_header.Dock = DockStyle.Fill;
                    var col = new DataGridViewTextBoxColumn();
                    col.HeaderText = Shared.Resources.Name;
                    col.DataPropertyName = "Name";
                    col.ReadOnly = true;
                    m_header.Columns.Add(col);
                    col = new DataGridViewTextBoxColumn();
                    col.HeaderText = PanelsResources.CHANLIST_VALUE;
                    col.DataPropertyName = "Value";
                    col.ReadOnly = true;
                    m_header.Columns.Add(col);
                    m_header.RowHeightInfoNeeded += Grid_RowHeightInfoNeeded;
                    m_header.ColumnWidthChanged += Grid_ColumnWidthChanged;
                    m_splitter = new SplitContainerControl();
                    m_splitter.Horizontal = false;
                    m_splitter.Panel1.Controls.Add(m_header);
                    m_splitter.Visible = true;
                    m_splitter.SplitterPositionChanged += Splitter_SplitterPositionChanged;
                }
                m_splitter.Bounds = label1.Bounds;
                m_splitter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            }
        }

        /// <summary>
        /// Common settings for the data and header grids; the grid itself stays editable so the
        /// checkbox column can be toggled, while every data column is made read-only on its own.
        /// </summary>
        void InitGrid(DataGridView grid) {
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.ReadOnly = false;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            grid.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            grid.ColumnHeadersDefaultCellStyle.Font = m_DefaultGridFont;
            grid.RowHeadersDefaultCellStyle.Font = m_DefaultGridFont;
            grid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(218, 223, 231);
            grid.RowHeadersDefaultCellStyle.BackColor = Color.FromArgb(218, 223, 231);
            grid.ColumnHeadersDefaultCellStyle.ForeColor = Color.DarkSlateGray;
            grid.RowHeadersDefaultCellStyle.ForeColor = Color.DarkSlateGray;
            grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            grid.RowHeadersWidth = 24;
        }

        /// <summary>
        /// Rebuilds the data grid on the UI thread from what m_Log currently holds. With no
        /// columns, the old grid is removed and label1 is shown instead. ReadData true also points
        /// the watcher at the file and restarts the timer; ReadInitialRows passes false when only
        /// HiddenColumns changed and the log need not be reread.
        /// </summary>
        void CreateGrid(bool ReadData, string DataLogFilePath) {
            DataGridView grid = null;
            Dictionary<int, int> OldWidths = null;
            if (m_Log.NumCols != 0) {
                CreateHeaders();
                // Keeps widths across a HiddenColumns change by shifting indexes by the
                // difference. Example: going from 0 to 2 hidden gives cols = -2, so old column 5
                // (log column 5) is stored under new index 3, which shows log column 3 + 2 = 5.
                if (m_grid != null && _HiddenColumns != _OldHiddenColumns) {
                    int cols = _OldHiddenColumns - _HiddenColumns;
                    OldWidths = new Dictionary<int, int>();
                    for (int iCol = 0; iCol < m_grid.Columns.Count; iCol++) {
                        if (0 == iCol && Checkboxes) {
                            continue;
                        }
                        var col = m_grid.Columns[iCol];
                        if (col.Visible) {
                            int ioldindex = iCol + cols;
                            OldWidths.Add(ioldindex, col.Width);
                        }
                    }
                }
                // Virtual mode: cells are not stored in the grid but fetched on demand through
                // grid_CellValueNeeded.
                grid = new DataGridView();
                grid.VirtualMode = true;
                if (ShowHeaders) {
                    grid.Dock = DockStyle.Fill;
                } else {
                    grid.Bounds = label1.Bounds;
                    grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                }
                InitGrid(grid);
                UpdateAppearance(grid);
                UpdateGridPosition(grid);
                grid.RowPrePaint += Grid_RowPrePaint;
                grid.CellPainting += Grid_CellPainting;
                grid.RowHeightInfoNeeded += Grid_RowHeightInfoNeeded;
                grid.CellValuePushed += Grid_CellValuePushed;
                grid.CellValueNeeded += grid_CellValueNeeded;
                int i;
                // One grid column per visible log column, starting after the hidden ones; a name
                // the log can't supply becomes "???". Columns.Add takes a name and a header text,
                // so the underscore form lands in the header text until the loop further down
                // resets it to the name.
                for (i = 0; i < (m_Log.NumCols - _HiddenColumns); i++) {
                    string name = "???";
                    string binding = name;
                    if (0 == ConsoleNativeUtil.DataLog_GetColumn(m_Log.hDataLog, (i + _HiddenColumns), m_sb, m_sb.Capacity)) {
                        name = m_sb.ToString();
                        binding = name.Replace(' ', '_');
                    }
                    grid.Columns.Add(name, binding);
                    var col = grid.Columns[i];
                    col.ReadOnly = true;
                    col.FillWeight = 1;
                }
                // Row count alone sizes the virtual grid; RefreshGrid updates it after incremental
                // reads.
                grid.RowCount = m_Log.NumRows;
                // The saved top row is used only when it still exists in the new data, and is
                // cleared in both cases.
                if (m_iPrevTopRow >= 0) {
                    if (m_iPrevTopRow < grid.RowCount) {
                        grid.FirstDisplayedScrollingRowIndex = m_iPrevTopRow;
                    }
                    m_iPrevTopRow = -1;
                }
                // With headers, the grid sits in the splitter's lower panel; without them, a
                // leftover splitter is detached and the grid goes straight onto the panel.
                if (ShowHeaders) {
                    if (m_splitter.Parent == null) {
                        Controls.Add(m_splitter);
                    }
                    m_splitter.Panel2.Controls.Add(grid);
                } else {
                    if (m_splitter != null && m_splitter.Parent != null) {
                        m_splitter.Parent.Controls.Remove(m_splitter);
                    }
                    Controls.Add(grid);
                }
                // Checks are dropped on every rebuild, because row indexes may no longer refer to
                // the same data.
                _CheckedRows.Clear();
            }
            // The old grid is detached and its handlers removed before disposal so it raises
            // nothing into this panel afterwards.
            if (m_grid != null) {
                m_grid.Parent.Controls.Remove(m_grid);
                m_grid.RowPrePaint -= Grid_RowPrePaint;
                m_grid.CellPainting -= Grid_CellPainting;
                m_grid.ColumnWidthChanged -= Grid_ColumnWidthChanged;
                m_grid.RowHeightInfoNeeded -= Grid_RowHeightInfoNeeded;
                m_grid.CellValuePushed -= Grid_CellValuePushed;
                m_grid.CellValueNeeded -= grid_CellValueNeeded;
                m_grid.Dispose();
            }
            m_grid = grid;
            if (m_grid != null) {
                // Columns are first sized to their headers, then the first up to three columns
                // after index 0 to their content. With ten columns that is 1 to 3; with two
                // columns only 1. This runs before the checkbox column is inserted.
                m_grid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomLeft;
                m_grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.ColumnHeader);
                for (int i = 1; i <= Math.Min(3, m_grid.Columns.Count - 1); i++) {
                    m_grid.AutoResizeColumn(i);
                }
                // Width sources apply in order: sizing above, then saved settings, then widths
                // carried from before a HiddenColumns change; columns new to the view are sized to
                // content.
                AddRemoveCheckboxes(Checkboxes);
                ReadWriteSettings(true);
                if (OldWidths != null) {
                    for (int i = 0; i < m_grid.Columns.Count; i++) {
                        if (0 == i && Checkboxes) {
                            continue;
                        }
                        var col = m_grid.Columns[i];
                        if (OldWidths.ContainsKey(i)) {                            
                            int width = OldWidths[i];
                            if (width > 0) {
                                col.Width = width;
                            }
                        } else {
                            m_grid.AutoResizeColumn(i);
                        }
                    }
                }
                for (int i = 0; i < m_grid.Columns.Count; i++) {
                    var col = m_grid.Columns[i];
                    if (col.HeaderText != col.Name) {
                        col.HeaderText = col.Name;
                    }
                }
                // Attached only after all sizing, so building the grid does not write settings.
                m_grid.ColumnWidthChanged += Grid_ColumnWidthChanged;
            }
            // The label shows only when there is no grid; RefreshLabel1 replaces any
            // "initializing" text with the no-file text.
            label1.Visible = (grid == null);
            RefreshLabel1();
            UpdateScroll();
            if (ReadData) {
                try {
                    // The watcher covers name and last-write changes to just this file. Any
                    // exception, such as FileSystemWatcher rejecting an empty or missing
                    // directory, is swallowed, leaving the grid shown without watching or a
                    // restarted timer.
                    string LogFilePath = INI.Read(null, DataLogFilePath, "");
                    m_Change.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite;
                    m_Change.Path = Path.GetDirectoryName(LogFilePath);
                    m_Change.Filter = Path.GetFileName(LogFilePath);
                    m_Change.EnableRaisingEvents = true;
                    m_Timer.Start();
                } catch (Exception) {
                }
            }
            RefreshHeaders();
        }

        /// <summary>
        /// Fills the background of cells in invalid rows with _InvalidBrush, then lets the grid
        /// paint everything else. It depends on RowPrePaint having already stored the row's flag,
        /// and on the brush created by the InvalidColor setter, which ReadWrite calls when reading.
        /// </summary>
        private void Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e) {
            if (_InvalidRows == null) {
                return;
            }
            if (e.PaintParts.HasFlag(DataGridViewPaintParts.Background) && e.ColumnIndex >= 0) {
                bool isInvalid = false;
                if (_InvalidRows.TryGetValue(e.RowIndex, out isInvalid) && isInvalid) {
                    e.Graphics.FillRectangle(_InvalidBrush, e.CellBounds);
                    e.Paint(e.CellBounds, e.PaintParts & ~DataGridViewPaintParts.Background);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Asks the log for each row's invalid state just before the row is painted, so the flag
        /// follows the data currently shown.
        /// </summary>
        void Grid_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e) {
            if (_InvalidRows != null) {
                bool isinvalid = m_Log.IsRowInvalid(e.RowIndex);
                _InvalidRows[e.RowIndex] = isinvalid;
            }
        }

        /// <summary>
        /// Records checkbox edits in column 0 under the data set row from m_Log.GetDataSetRow,
        /// adding or removing that index only when the state actually changes.
        /// </summary>
        private void Grid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e) {
            if (!Checkboxes) {
                return;
            }
            if (0 != e.ColumnIndex) {
                return;
            }
            bool value = (bool)e.Value;
            int index = m_Log.GetDataSetRow(e.RowIndex);
            bool present = _CheckedRows.Contains(index);
            if (value && !present) {
                _CheckedRows.Add(index);
            } else if (!value && present) {
                _CheckedRows.Remove(index);
            }
        }

        /// <summary>
        /// Any user or code resize of a data grid or header grid column is saved, unless
        /// _IgnoreWriteSettings is set.
        /// </summary>
        private void Grid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e) {
            ReadWriteSettings(false);
        }

        /// <summary>
        /// Every row gets the height computed in UpdateAppearance.
        /// </summary>
        private void Grid_RowHeightInfoNeeded(object sender, DataGridViewRowHeightInfoNeededEventArgs e) {
            if (_RowHeight > 0) {
                e.Height = _RowHeight;
            }
        }

        private void Splitter_SplitterPositionChanged(object sender, EventArgs e) {
            ReadWriteSettings(false);
        }

        /// <summary>
        /// Loads or saves column widths and header height in AutomationPanel.xml in the support
        /// directory, under Console/Dialogs/DataLogPanel. The whole document is loaded and, when
        /// writing, saved on every call. Errors such as a missing file are swallowed, so widths
        /// simply stay as they are.
        /// </summary>
        void ReadWriteSettings(bool Read) {
            if (m_grid == null) {
                return;
            }
            if (m_grid.Columns.Count == 0) {
                return;
            }
            try {
                XmlDocument doc = new XmlDocument();
                string PanelSettingsPath = INI.Read(null, @"$SUPPORTDIR\AutomationPanel.xml", "");
                doc.Load(PanelSettingsPath);
                XmlNode node = Xml.CreateSelectNode(Read, doc, @"Console/Dialogs/DataLogPanel");
                if (Read) {
                    // Applying widths raises ColumnWidthChanged, which calls back into this
                    // method; the flag makes those nested calls skip writing.
                    _IgnoreWriteSettings = true;
                    // read
                    string WidthInfo = Xml.ReadChildElement<string>(node, "ColumnWidths", "");
                    SetColumnWidths(m_grid, WidthInfo);
                    if (ShowHeaders) {
                        WidthInfo = Xml.ReadChildElement<string>(node, "HeaderWidths", "");
                        SetColumnWidths(m_header, WidthInfo);
                        int Height = Xml.ReadChildElement<int>(node, "HeaderHeight", 0);
                        if (Height > 0) {
                            m_splitter.SplitterPosition = Height;
                        }
                    }
                    _IgnoreWriteSettings = false;
                } else if (!_IgnoreWriteSettings) {
                    // write
                    StringBuilder sb = new StringBuilder(1024);
                    // Main grid widths are stored without the checkbox column, so saved values
                    // stay valid whether checkboxes are on or off.
                    if (GetColumnWidths(m_grid, sb)) {
                        Xml.WriteChildElement<string>(node, "ColumnWidths", sb.ToString());
                    }
                    if (ShowHeaders) {
                        sb.Clear();
                        if (GetColumnWidths(m_header, sb)) {
                            Xml.WriteChildElement<string>(node, "HeaderWidths", sb.ToString());
                        }
                        if (m_splitter != null) {
                            int Height = m_splitter.SplitterPosition;
                            Xml.WriteChildElement<int>(node, "HeaderHeight", Height);
                        }
                    }
                    doc.Save(PanelSettingsPath);
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Appends column widths as a comma-separated list, skipping the checkbox column of the
        /// main grid, and returns false for a missing or empty grid. Example: widths 36, 80 and 120
        /// with checkboxes give "80,120".
        /// </summary>
        bool GetColumnWidths(DataGridView grid, StringBuilder sb) {
            if (grid == null) {
                return false;
            }
            if (grid.Columns.Count == 0) {
                return false;
            }
            int iStartColumn = 0;
            if (grid == m_grid && Checkboxes) {
                iStartColumn = 1;
            }
            for (int i = iStartColumn; i < grid.Columns.Count; i++) {
                DataGridViewColumn col = grid.Columns[i];
                if (i > iStartColumn) {
                    sb.Append(",");
                }
                sb.Append(col.Width.ToString());
            }
            return true;
        }

        /// <summary>
        /// Applies a list made by GetColumnWidths. For the main grid with checkboxes, a "0" is put
        /// in front so entries line up with columns again, and because zero or unparsable entries
        /// are skipped, the checkbox column keeps its fixed width. Example: "80,120" becomes
        /// 0,80,120 and sets columns 1 and 2. Extra entries are ignored; missing ones leave widths
        /// alone.
        /// </summary>
        void SetColumnWidths(DataGridView grid, string ColumnWidths) {
            if (grid == null) {
                return;
            }
            if (grid.Columns.Count == 0) {
                return;
            }
            if (string.IsNullOrEmpty(ColumnWidths)) {
                return;
            }
            var list = ColumnWidths.Split(',').ToList();
            if (grid == m_grid && Checkboxes) {
                list.Insert(0, "0");
            }
            for (int i = 0; i < grid.Columns.Count; i++) {
                if (i >= list.Count) {
                    break;
                }
                DataGridViewColumn col = grid.Columns[i];
                int Width = -1;
                if (int.TryParse(list[i], out Width)) {
                    if (Width > 0) {
                        col.Width = Width;
                    }
                }
            }
        }

        /// <summary>
        /// Makes column 0 a checkbox column or removes it, doing nothing when it is already in the
        /// asked-for state, so calling it again is harmless.
        /// </summary>
        void AddRemoveCheckboxes(bool Add) {
            if (m_grid == null) {
                return;
            }
            bool bfirstcolcheckbox = false;
            if (m_grid.Columns.Count > 0) {
                bfirstcolcheckbox = m_grid.Columns[0] is DataGridViewCheckBoxColumn;
            }
            if (Add == bfirstcolcheckbox) {
                return;
            }
            if (Add) {
                DataGridViewCheckBoxColumn col = new DataGridViewCheckBoxColumn();
                col.Resizable = DataGridViewTriState.False;
                col.ReadOnly = false;
                col.Width = 36;
                m_grid.Columns.Insert(0, col);
            } else {
                m_grid.Columns.RemoveAt(0);
            }
        }

        /// <summary>
        /// Full reload. Does nothing while ReadWrite runs. With ReadData it hides the grid, shows
        /// the "initializing" text, stops the timer, and on a worker thread disables the watcher,
        /// copies the current settings into the log, resets it and reads all rows. CreateGrid is
        /// posted only if ReadCurrentRows returns true; otherwise the initializing text stays and
        /// the timer stays stopped.
        /// </summary>
        void ReadInitialRows(bool ReadData = true) {
            if (_InReadWrite) {
                return;
            }
            string DataLogFilePath = _FilePath;
            if (ReadData) {
                if (m_grid != null) {
                    m_grid.Visible = false;
                }
                label1.Visible = true;
                label1.Text = PanelsResources.INITIALIZING_GRID;
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += (object sender, DoWorkEventArgs args) => {
					m_Change.EnableRaisingEvents = false;
					m_Log.FilePath = DataLogFilePath;
					m_Log.Filter = Filter;
                    m_Log.ColumnHeaderFields = ColumnHeaderFields;
                    m_Log.InvalidColumn = InvalidColumn;
                    m_Log.Reset();
					if (m_Log.ReadCurrentRows()) {
						BeginInvoke(new Action<bool, string>(CreateGrid), ReadData, DataLogFilePath);
					}
				};
				if (m_Timer != null) {
					m_Timer.Stop();
				}
				worker.RunWorkerAsync();
            } else {
                // No read needed: the grid is rebuilt at once from data already in the log, as
                // when only the hidden column count changed.
                CreateGrid(ReadData, DataLogFilePath);
            }
        }

        void RefreshLabel1() {
            label1.Text = _NoFileText;
        }

        /// <summary>
        /// Rebuilds the header list from the log, index by index, until GetHeader returns false.
        /// Names not in a non-empty HeaderFilter are skipped; example: headers A, B and C with
        /// filter "a,c" give rows A and C. When HeaderField is set, a non-empty value read through
        /// RDB.RDBGetHandleRead for that field replaces the displayed name.
        /// </summary>
        void RefreshHeaders() {
            if (!ShowHeaders) {
                return;
            }
            if (m_Log == null) {
                return;
            }
            if (sbHeaderName == null) {
                sbHeaderName = new StringBuilder(1024);
            }
            if (sbHeaderValue == null) {
                sbHeaderValue = new StringBuilder(1024);
            }
            int index = 0;
            int cur = 0;
            string field = HeaderField.Trim();
            while (m_Log.GetHeader(index, sbHeaderName, sbHeaderValue)) {
                string name = sbHeaderName.ToString();
                if (_HeaderFilterSet.Count == 0 || _HeaderFilterSet.Contains(name)) {
                    Header h;
                    if (cur >= m_Headers.Count) {
                        h = new Header();
                        m_Headers.Add(h);
                    } else {
                        h = m_Headers[cur];
                    }
                    if (!string.IsNullOrEmpty(field)) {
                        // sbHeaderName is reused as the output buffer here; the original name was
                        // already copied into name, so nothing is lost.
                        if (0 == RDB.RDBGetHandleRead(name, field, sbHeaderName)) {
                            string altname = sbHeaderName.ToString().Trim();
                            if (!string.IsNullOrEmpty(altname)) {
                                name = altname;
                            }
                        }
                    }
                    h.Name = name;
                    h.Value = sbHeaderValue.ToString();
                    cur++;
                }
                index++;
            }
            // Drops rows left from a longer earlier header list.
            if (cur < m_Headers.Count) {
                m_Headers.RemoveRange(cur, m_Headers.Count - cur);
            }
            // The list raises no change events, so the data source is cleared and set again to
            // make the grid rebind.
            if (m_header != null) {
                m_header.DataSource = null;
                m_header.DataSource = m_Headers;
            }
        }

        /// <summary>
        /// Runs on the UI thread after an incremental read: grows the virtual row count, keeps the
        /// last row in view if asked, repaints and refreshes the headers.
        /// </summary>
        void RefreshGrid() {
            if (m_grid != null) {
                m_grid.RowCount = m_Log.NumRows;
                UpdateScroll();
                m_grid.Refresh();
                RefreshHeaders();
            }
        }

        /// <summary>
        /// Incremental read on a worker thread; the UI refresh is posted only when ReadNewRows
        /// returns true.
        /// </summary>
        void ReadNewRows() {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (object sender, DoWorkEventArgs args) => {
				if (m_Log.ReadNewRows()) {
					BeginInvoke(new Action(RefreshGrid));
				}
			};
			worker.RunWorkerAsync();
		}

		/// <summary>
		/// Reassigns the same path so the full FilePath setter runs again: log reset, data-changed
		/// flag cleared, reread and refresh query.
		/// </summary>
		void Reload() {
			FilePath = _FilePath;
		}

        /// <summary>
        /// Supplies each virtual cell. Column 0 with checkboxes reports whether the row's data set
        /// index is checked. Other columns map to log columns by adding the hidden count and
        /// subtracting one for the checkbox column; example: 2 hidden with checkboxes, display
        /// column 1 reads log column 2.
        /// </summary>
        void grid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e) {
            int retcd = -1;
            if (Checkboxes && e.ColumnIndex == 0) {
                int index = m_Log.GetDataSetRow(e.RowIndex);
                e.Value = _CheckedRows.Contains(index);
                return;
            }
            if (!m_bDataChanged) {
                int ColumnIndex = e.ColumnIndex + _HiddenColumns;
                if (Checkboxes) {
                    ColumnIndex--;
                }
                retcd = m_Log.GetValue(e.RowIndex, ColumnIndex, m_sb);
            }
            // Code -6 from GetValue means the data changed: the flag stops further reads, so cells
            // show "???", the scroll position is kept, and a reload is posted. Code 0 returns the
            // text; anything else shows "???".
            if (-6 == retcd) {
                m_bDataChanged = true;
                m_iPrevTopRow = m_grid.FirstDisplayedScrollingRowIndex;
                BeginInvoke(new Action(Reload));
            } else if (0 == retcd) {
                e.Value = m_sb.ToString();
            } else {
                e.Value = "???";
            }
        }

        /// <summary>
        /// Switches to the circuit's data file in the DRHoldForReviewDir folder, adding .dat unless
        /// the name already ends in it in any case. Example: "run1" becomes &lt;dir&gt;\run1.dat,
        /// and "run1.DAT" stays as is. An empty name leaves the current file open.
        /// </summary>
        void CircuitFileNameChanged(string FileName) {
            if (!string.IsNullOrEmpty(FileName)) {
                string ext = System.IO.Path.GetExtension(FileName);
                if (!ext.Equals(".dat", StringComparison.InvariantCultureIgnoreCase)) {
                    FileName += ".dat";
                }
                string Path = INI.Read("DRHoldForReviewDir", "", "");
                FilePath = System.IO.Path.Combine(Path, FileName);
            }
        }

        /// <summary>
        /// Reads the string value of vsDataFile at the current circuit index, trimmed; with a
        /// negative index it returns "". The lock guards the shared buffer.
        /// </summary>
        string GetCircuitFileName() {
            string FileName = "";
            int iCircuit = CircuitIndex;
            if (iCircuit >= 0) {
                lock (m_sbCircuitFileName) {
                    RDB.RDBGetHandleRead($"vsDataFile[{iCircuit}]", "String Value", m_sbCircuitFileName);
                    FileName = m_sbCircuitFileName.ToString().Trim();
                }
            }
            return FileName;
        }

        /// <summary>
        /// Polls the circuit file name about once a second, or sooner when m_MonitorEvent is set,
        /// and posts only real changes to the UI thread. prev starts as "", so an empty name is
        /// never posted first; it is reset while ShowCircuitFile is off, so turning it back on
        /// posts the current name again.
        /// </summary>
        void CircuitFileNameThread() {
            string prev = "";
            while (!m_bDisposing) {
                if (ShowCircuitFile) {
                    string buf = GetCircuitFileName();
                    if (buf != prev) {
                        try {
                            BeginInvoke(new CircuitFileNameChangedDelegate(CircuitFileNameChanged), buf);
                        } catch (InvalidOperationException) {
                        }
                        prev = buf;
                    }
                } else {
                    prev = "";
                }
                m_MonitorEvent.WaitOne(1000);
            }
        }

        /// <summary>
        /// Most recent change type from the watcher; several events within one timer tick collapse
        /// into one read.
        /// </summary>
        WatcherChangeTypes? FileChanged;

        /// <summary>
        /// Runs on the UI thread and only records the change; the actual read waits for the next
        /// timer tick.
        /// </summary>
        void Handle_FileChanged(object sender, FileSystemEventArgs e) {
            FileChanged = e.ChangeType;
        }

        /// <summary>
        /// Timer tick: a write leads to an incremental read (or a full one if no columns are loaded
        /// yet); a delete leads to a full reload. Read errors are swallowed, and the pending change
        /// is cleared either way.
        /// </summary>
        void OnFileChanged(object source, EventArgs e) {
            if (FileChanged.HasValue) {
                try {
                    if (FileChanged.Value == WatcherChangeTypes.Changed) {
                        UpdateDataGridView();
                    } else {
                        ReadInitialRows();
                    }
                } catch (Exception) {
                }
                FileChanged = null;
            }
        }

        /// <summary>
        /// A rename reloads at once instead of waiting for the timer.
        /// </summary>
        void Handle_FileRenamed(object sender, RenamedEventArgs e) {
            ReadInitialRows();
        }

		#region CircuitIndex

		/// <summary>
		/// Changing the index wakes the monitor thread so the new circuit's file name is read
		/// without waiting out the one-second interval.
		/// </summary>
		public int CircuitIndex {
			get {
				return _CircuitIndex;
			}
			set {
				_CircuitIndex = value;
				if (m_MonitorEvent != null) {
					m_MonitorEvent.Set();
				}
			}
		}
		#endregion

		#region Actions

		/// <summary>
		/// No popup menu is offered for this panel.
		/// </summary>
		public PopupMenu Actions {
			get {
				return null;
			}
		}
		#endregion

		#region IsDirty

		public bool IsDirty { get; set; }

        #endregion

        #region IConsolePanel Interface

        public void OnUpdateData() { }
        
        public void OnUpdateUI() { }

        public void OnMessage(string Message) {
        }
        #endregion

        #region ReadOnly

        public bool ReadOnly { get; set; }
        #endregion

        #region AutomationParent

        public IAutomationSupport AutomationParent { get; set; }
        #endregion

        #region ReadWrite

        /// <summary>
        /// Reads or writes the panel settings through their property setters. On read every
        /// property is read; on write, most optional ones are written only when they differ from
        /// their default, so a saved node lists just what was changed. Example: with Checkboxes
        /// false, no Checkboxes element is written. _InReadWrite blocks the reads the setters would
        /// otherwise start.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node) {
            _InReadWrite = true;
            Xml.ReadWritePropertyElement<Font>(Read, node, this, "GridFont", m_DefaultGridFont);
            Xml.ReadWritePropertyElement<Color>(Read, node, this, "GridTextColor", Color.Black);
            Xml.ReadWritePropertyElement<Color>(Read, node, this, "GridEvenRowColor", Color.FromArgb(220, 220, 255));
            Xml.ReadWritePropertyElement<Color>(Read, node, this, "GridOddRowColor", Color.FromArgb(240, 240, 240));
            Xml.ReadWritePropertyElement<Color>(Read, node, this, "GridHighlightRowColor", Color.FromArgb(255, 232, 166));
            Xml.ReadWritePropertyElement<bool>(Read, node, this, "ShowCircuitFile", true);
            Xml.ReadWritePropertyElement<int>(Read, node, this, "HiddenColumns", 0);
            if (Read || !string.IsNullOrEmpty(Filter)) {
                Xml.ReadWritePropertyElement<string>(Read, node, this, "Filter", "");
            }
            if (Read || !ShowSelectFile) {
                Xml.ReadWritePropertyElement<bool>(Read, node, this, "ShowSelectFile", true);
            }
            if (Read || ShowLastRowDefault) {
                Xml.ReadWritePropertyElement<bool>(Read, node, this, "ShowLastRowDefault", false);
            }
            if (Read || Checkboxes) {
                Xml.ReadWritePropertyElement<bool>(Read, node, this, "Checkboxes", false);
            }
            if (Read || !string.IsNullOrEmpty(ColumnHeaderFields)) {
                Xml.ReadWritePropertyElement<string>(Read, node, this, "ColumnHeaderFields", "");
            }
            if (Read || !string.IsNullOrEmpty(InvalidColumn)) {
                Xml.ReadWritePropertyElement<string>(Read, node, this, "InvalidColumn", "");
            }
            Color DefaultInvalidColor = Color.Red;
            if (Read || DefaultInvalidColor != InvalidColor) {
                Xml.ReadWritePropertyElement<Color>(Read, node, this, "InvalidColor", DefaultInvalidColor);
            }
            if (Read || _ControlsFont != m_DefaultControlsFont) {
                Xml.ReadWritePropertyElement<Font>(Read, node, this, "ControlsFont", m_DefaultControlsFont);                
            }
            if (Read || ShowHeaders) {
                Xml.ReadWritePropertyElement<bool>(Read, node, this, "ShowHeaders", false);
            }
            if (Read || !string.IsNullOrEmpty(HeaderFilter)) {
                Xml.ReadWritePropertyElement<string>(Read, node, this, "HeaderFilter", "");
            }
            if (Read || !string.IsNullOrEmpty(HeaderField)) {
                Xml.ReadWritePropertyElement<string>(Read, node, this, "HeaderField", "");
            }
            Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");
            _InReadWrite = false;
        }
        #endregion

        #region GridFont

        /// <summary>
        /// Restyles the main grid and, unlike the colour setters, the header grid too.
        /// </summary>
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CELL_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_FONT_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Font GridFont {
            get {
                return _GridFont;
            }
            set {
                _GridFont = value;
                UpdateAppearance();
                if (m_header != null) {
                    UpdateAppearance(m_header);
                }
                IsDirty = true;
            }
        }
        #endregion

        #region GridTextColor

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CELL_TEXT_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_TEXT_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridTextColor {
            get {
                return _GridTextColor;
            }
            set {
                _GridTextColor = value;
                UpdateAppearance();
                IsDirty = true;
            }
        }
        #endregion

        #region GridEvenRowColor

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "EVEN_ROW_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_EVEN_ROW_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridEvenRowColor {
            get {
                return _GridEvenRowColor;
            }
            set {
                _GridEvenRowColor = value;
                UpdateAppearance();
                IsDirty = true;
            }
        }
        #endregion

        #region GridOddRowColor

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "ODD_ROW_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_ODD_ROW_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridOddRowColor {
            get {
                return _GridOddRowColor;
            }
            set {
                _GridOddRowColor = value;
                UpdateAppearance();
                IsDirty = true;
            }
        }
        #endregion

        #region GridHighlightRowColor

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "HIGHLIGHT_ROW_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "GRID_HIGHLIGHT_ROW_COLOR_DESCRIPTION")]
        [ConsoleBrowsable(true, false)]
        public Color GridHighlightRowColor {
            get {
                return _GridHighlightRowColor;
            }
            set {
                _GridHighlightRowColor = value;
                UpdateAppearance();
                IsDirty = true;
            }
        }
        #endregion

        /// <summary>
        /// The monitor thread reads this on each pass; turning it off stops file switching without
        /// stopping the thread.
        /// </summary>
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "DATALOG_SHOW_CIRCUITFILE")]
        [DescriptionLocalized(typeof(PanelsResources), "DATALOG_SHOW_CIRCUITFILE_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool ShowCircuitFile {
            get {
                return _ShowCircuitFile;
            }
            set {
                _ShowCircuitFile = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Clamped to 0 to 5, so 7 becomes 5 and -1 becomes 0. The old value is kept so CreateGrid
        /// can carry widths over, and the grid is rebuilt from data already loaded without
        /// rereading the file.
        /// </summary>
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "DATALOG_HIDDEN_COLUMNS")]
        [DescriptionLocalized(typeof(PanelsResources), "DATALOG_HIDDEN_COLUMNS_DESC")]
        [ConsoleBrowsable(true, false)]
        public int HiddenColumns {
            get {
                return _HiddenColumns;
            }
            set {
                _OldHiddenColumns = _HiddenColumns;
                if (value < 0) {
                    _HiddenColumns = 0;
                } else if (value > 5) {
                    _HiddenColumns = 5;
                } else {
                    _HiddenColumns = value;
                }
                IsDirty = true;
                ReadInitialRows(false);
            }
        }

        #region FilePath

        /// <summary>
        /// Accepts a path from the UI, the circuit monitor or automation; every assignment, even of
        /// the same value, resets the log and rereads it.
        /// </summary>
        [AutomationEnabled]
        public string FilePath {
            get {
                return _FilePath;
            }
            set {
                _FilePath = value;
                _FilePath = _FilePath.Replace("/", @"\");
                // Separators are normalised so the $DATADIR prefix test below matches. Doubled
                // backslashes after the first character are collapsed, so a leading UNC prefix is kept.
                while (_FilePath.Length > 0 && _FilePath.IndexOf(@"\\", 1) >= 0) {
                    _FilePath = _FilePath.Substring(0, 1) + _FilePath.Substring(1).Replace(@"\\", @"\");
                }
                // The label shows the path relative to $DATADIR with leading backslashes removed;
                // example: with D:\Data, the file D:\Data\run\x.dat is shown as run\x.dat. Other
                // paths are shown in full.
                string path = INI.Read(null, "$DATADIR", "");
                string name = "";
                if (_FilePath.StartsWith(path)) {
                    name = _FilePath.Substring(path.Length);
                    while (name.Length > 0 && '\\' == name[0]) {
                        name = name.Substring(1);
                    }
                } else {
                    name = _FilePath;
                }
                labelFile.Text = name;
                // The log is reset and the data-changed flag cleared before reading, so no stale
                // "changed" state blocks cell reads of the new file.
                m_Log.Reset();
                m_bDataChanged = false;
                UpdateDataGridView();
                // The refresh button stays hidden until a CanRefreshFile reply with a usable Name
                // comes back through the mailslot.
                btnRefresh.Visible = false;
                if (!string.IsNullOrEmpty(_FilePath)) {
                    OpenMailslot();
                    if (_Mailslot != null) {
                        // Asks the data-reduction mailslot, with this panel's mailslot as sender,
                        // whether the file can be refreshed; CircuitIndex is added only when
                        // greater than zero.
                        string buf = $"CanRefreshFile;File={_FilePath}";
                        if (CircuitIndex > 0) {
                            buf += $";CircuitIndex={CircuitIndex}";
                        }
                        Mailbox.Send(_Mailslot.Name, @"\\.\mailslot\DataReduction", buf);
                    }
                }
            }
        }
        #endregion

        #region Filter

        /// <summary>
        /// The filter is copied into the log at the next full read; the reload happens only when a
        /// grid exists already.
        /// </summary>
        [AutomationEnabled]
        [ConsoleBrowsable(true, false)]
        [Editor(typeof(Shared.FilePathEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [FilterStringLocalized(typeof(PanelsResources), "DATALOG_FILE_FILTER")]
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "FILTER")]
        [DescriptionLocalized(typeof(PanelsResources), "FILTER_DESC")]
        public string Filter {
            get {
                return _Filter;
            }
            set {
                _Filter = value;
                IsDirty = true;
                if (m_grid != null) {
                    Reload();
                }
            }
        }
        #endregion

        #region APID

        /// <summary>
        /// The panel is removed and added again so the automation registration picks up the new ID.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Shared.Resources), "APID")]
        [DescriptionLocalized(typeof(Shared.Resources), "APID_DESC")]
        public string APID {
            get {
                return _ID;
            }
            set {
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }
        #endregion
        
        #region ShowSelectFile

        /// <summary>
        /// Only the button's visibility changes; FilePath can still be set by other means.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "SHOWSELECTFILE")]
        [DescriptionLocalized(typeof(PanelsResources), "SHOWSELECTFILE_DESC")]
        public bool ShowSelectFile {
            get {
                return _ShowSelectFile;
            }
            set {
                _ShowSelectFile = value;
                btnSelectFile.Visible = _ShowSelectFile;
            }
        }
        #endregion

        #region ShowLastRowDefault

        /// <summary>
        /// Read in Load to set the initial state of the "show last" checkbox.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "SHOWLASTROWDEFAULT")]
        [DescriptionLocalized(typeof(PanelsResources), "SHOWLASTROWDEFAULT_DESC")]
        public bool ShowLastRowDefault { get; set; }
        #endregion

        #region Checkboxes

        /// <summary>
        /// Changes the existing grid in place and recomputes the row height so rows fit the
        /// checkbox.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled]
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHECKBOXES")]
        [DescriptionLocalized(typeof(PanelsResources), "CHECKBOXES_DESC")]
        public bool Checkboxes {
            get {
                return _Checkboxes;
            }
            set {
                _Checkboxes = value;
                AddRemoveCheckboxes(_Checkboxes);
                UpdateAppearance();
            }
        }
        #endregion

        #region CheckedRows

        /// <summary>
        /// Checked rows as sorted, one-based, comma-separated data set indexes; example: stored {4,
        /// 0, 2} gives "1,3,5". Returns "" when checkboxes are off or nothing is checked.
        /// </summary>
        [AutomationEnabled]
        public string CheckedRows {
            get {
                if (!Checkboxes || _CheckedRows.Count == 0) {
                    return "";
                }
                StringBuilder sb = new StringBuilder(256);
                List<int> indexes = new List<int>(_CheckedRows);
                indexes.Sort();
                for (int i = 0; i < indexes.Count; i++) {
                    int index = indexes[i] + 1;
                    if (i > 0) {
                        sb.Append(",");
                    }
                    sb.Append(index);
                }
                return sb.ToString();
            }
            // Replaces all checks: entries that are not numbers or are below 1 are skipped and
            // duplicates collapse, so "3, x,0,3" stores {2}. A null value throws inside the try
            // and leaves the set empty.
            set {
                _CheckedRows.Clear();
                try {
                    foreach (var svalue in value.Split(',')) {
                        int index = 0;
                        if (int.TryParse(svalue.Trim(), out index)) {
                            if (index >= 1) {
                                index--;
                                if (!_CheckedRows.Contains(index)) {
                                    _CheckedRows.Add(index);
                                }
                            }
                        }
                    }
                } catch (Exception) {
                }
                if (m_grid != null) {
                    m_grid.Invalidate();
                    m_grid.RefreshEdit(); // update the current cell if editing
                }
            }
        }
        #endregion

        #region ColumnHeaderFields

        /// <summary>
        /// Copied into the log at once only when a grid exists, followed by a reload; otherwise
        /// ReadInitialRows copies it at the next read.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "COLUMNHEADERFIELDS")]
        [DescriptionLocalized(typeof(PanelsResources), "COLUMNHEADERFIELDS_DESC")]
        public string ColumnHeaderFields {
            get {
                return _ColumnHeaderFields;
            }
            set {
                _ColumnHeaderFields = value;
                if (m_grid != null) {
                    m_Log.ColumnHeaderFields = _ColumnHeaderFields;
                    Reload();
                }
            }
        }
        #endregion

        #region InvalidColumn

        /// <summary>
        /// The value is trimmed; an empty one turns highlighting off by dropping the row
        /// dictionary, and a set one creates the dictionary if needed. A reload follows only when a
        /// grid exists.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled]
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "INVALIDCOLUMN")]
        [DescriptionLocalized(typeof(PanelsResources), "INVALIDCOLUMN_DESC")]
        public string InvalidColumn {
            get {
                return _InvalidColumn;
            }
            set {
                _InvalidColumn = value.Trim();
                if (string.IsNullOrEmpty(InvalidColumn)) {
                    _InvalidRows = null;
                } else if (_InvalidRows == null) {
                    _InvalidRows = new Dictionary<int, bool>();
                }
                if (m_grid != null) {
                    m_Log.InvalidColumn = _InvalidColumn;
                    Reload();
                }
            }
        }
        #endregion

        #region InvalidColor

        /// <summary>
        /// The brush is replaced only when the colour actually differs, then the grid repaints so
        /// invalid rows use it.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [AutomationEnabled]
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "INVALIDCOLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "INVALIDCOLOR_DESC")]
        public Color InvalidColor {
            get {
                return _InvalidColor;
            }
            set {
                _InvalidColor = value;
                if (_InvalidBrush != null && _InvalidBrush.Color != _InvalidColor) {
                    _InvalidBrush.Dispose();
                    _InvalidBrush = null;
                }
                if (_InvalidBrush == null) {
                    _InvalidBrush = new SolidBrush(_InvalidColor);
                }
                if (m_grid != null) {
                    m_grid.Invalidate();
                }
            }
        }
        #endregion

        #region ControlsFont

        /// <summary>
        /// Applies to the button row and moves the grid's top edge, since a new font can change the
        /// height of the button row.
        /// </summary>
        [ConsoleBrowsable(true, false)]
		[CategoryLocalized(typeof(Shared.Resources), "CATEGORY_APPEARANCE")]
		[DisplayNameLocalized(typeof(PanelsResources), "CONTROLSFONT")]
		[DescriptionLocalized(typeof(PanelsResources), "CONTROLSFONT_DESC")]
		public Font ControlsFont {
			get {
				return _ControlsFont;
			}
			set {
				_ControlsFont = value;
                btnSelectFile.Font = _ControlsFont;
                btnRefresh.Font = _ControlsFont;
                labelFile.Font = _ControlsFont;
                UpdateGridPosition(m_grid);
			}
		}
		#endregion

		#region ShowHeaders

		/// <summary>
		/// A change requires a full reload, because CreateGrid decides there whether the grid goes
		/// into the splitter or straight onto the panel.
		/// </summary>
		[ConsoleBrowsable(true, false)]
		[CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
		[DisplayNameLocalized(typeof(PanelsResources), "DATALOG_SHOWHEADERS")]
		[DescriptionLocalized(typeof(PanelsResources), "DATALOG_SHOWHEADERS_DESC")]
		public bool ShowHeaders {
			get {
				return _ShowHeaders;
			}
			set {
				if (_ShowHeaders != value) {
					_ShowHeaders = value;
					ReadInitialRows();
				}
			}
		}
		#endregion

		#region HeaderFilter

		/// <summary>
		/// Parses the comma list into a trimmed, duplicate-free, case-insensitive set; example: "
		/// a, B ,a" gives {a, B}. An empty or null value clears the set so every header shows, and
		/// the header grid is refreshed at once.
		/// </summary>
		[ConsoleBrowsable(true, false)]
		[CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
		[DisplayNameLocalized(typeof(PanelsResources), "DATALOG_HEADERFILTER")]
		[DescriptionLocalized(typeof(PanelsResources), "DATALOG_HEADERFILTER_DESC")]
		public string HeaderFilter {
			get {
				return _HeaderFilter;
			}
			set {
				_HeaderFilter = string.IsNullOrEmpty(value) ? "" : value;
                _HeaderFilterSet.Clear();
				foreach (var key in _HeaderFilter.Split(',')) {
					string temp = key.Trim();
                    if (!string.IsNullOrEmpty(temp)) {
                        if (!_HeaderFilterSet.Contains(temp)) {
                            _HeaderFilterSet.Add(temp);
                        }
                    }
				}
                RefreshHeaders();
			}
		}
        #endregion

        #region HeaderField

        /// <summary>
        /// Names the RDB field used to look up alternate header names in RefreshHeaders; it is
        /// trimmed there, and an empty value means no lookup.
        /// </summary>
        [TypeConverterAttribute(typeof(HeaderFieldValues))]
		[ConsoleBrowsable(true, false)]
		[CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
		[DisplayNameLocalized(typeof(PanelsResources), "DATALOG_HEADERFIELD")]
		[DescriptionLocalized(typeof(PanelsResources), "DATALOG_HEADERFIELD_DESC")]
		public string HeaderField {
			get {
				return _HeaderField;
			}
			set {
				_HeaderField = value;
                RefreshHeaders();
                IsDirty = true;
            }
		}

        /// <summary>
        /// Choices offered in the property grid for HeaderField; the empty entry means no alternate
        /// name lookup.
        /// </summary>
        private class HeaderFieldValues : BaseStringConverter {
            private HeaderFieldValues() : base(true) {
                Exclusive = false;
                AddValue("", null); // empty means unset
                AddValue("Alias", null);
                AddValue("Description", null);
                AddValue("Customer Name", null);
                AddValue("Module Name", null);
            }
        }


        #endregion

        /// <summary>
        /// Moves the top edge of the grid, or of the splitter when headers are shown, to 4 px below
        /// the button row while keeping its bottom edge. Example: bounds Y 30 and height 200
        /// (bottom 230) with the button row ending at 40 become Y 44 and height 186.
        /// </summary>
        void UpdateGridPosition(DataGridView grid) {
            Control target;
            if (ShowHeaders) {
                target = m_splitter;
            } else {
                target = grid;
            }
            if (target != null) {
                var rect = target.Bounds;
                int iheight = rect.Bottom;
                rect.Y = tableLayoutPanel1.Bounds.Bottom + 4;
                rect.Height = iheight - rect.Y;
                target.Bounds = rect;
            }
        }
    }
}
