/*
 * Shows one schedule as a tabbed panel, with header grids and an optional run-control toolbar kept
 * in step with live channel values. A single ScheduleData instance loads the file, and
 * LoadSchedule rebuilds every tab from its pages: matrix grid, keyword/value list, fail-condition
 * grid or read-only note. Property setters, persisted XML, console messages, the test combo box
 * and a file-system watcher all feed schedule names in, and the schedule-changing paths call
 * LoadSchedule. Periodic OnUpdateUI calls read the step channel, move the current-step highlight
 * and refresh the header grids and toolbar; they are skipped while _IsLoading is set. Toolbar
 * buttons, remote $ScheduleAction commands and form closing send mailbox messages to other
 * processes. dataGridView always refers to the first matrix view built, which tooltips, step
 * highlighting and saved column widths all depend on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Linq;
using System.Text.RegularExpressions;
using Console.Shared;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;

namespace Console
{
    [ConsolePanel]
    [SingleInstance(true)]
    [DisplayNameLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER")]
    public partial class ScheduleViewerPanel : ConsoleGridBase, IConsolePanel, IXmlNodeSerialize, IAutomationSupport
    {
        #region Private Members

        /// <summary>
        /// Holds the schedule name exactly as it was assigned, which can include a folder prefix
        /// taken from a combo item such as "Sub\Cycle". Comparisons with other names go through
        /// schdata.GetScheduleName rather than using this text directly.
        /// </summary>
        private string _ScheduleFile = "";                          // schedule file name
        /// <summary>
        /// Stays null when the schedule directory does not exist, and every use checks for null
        /// first. When present it watches *.sc2 files so the combo list and the loaded schedule can
        /// be refreshed after changes on disk.
        /// </summary>
        private FileSystemWatcher m_SchFileWatcher;                 // schedule file directory watcher 

        // Schedule Control Toobar
        private string _CtrlBarFileFilter = "";
        /// <summary>
        /// These header appearance values are applied in two places: SetGridViewProperties and
        /// SetGridColumnProperties use them when the header views are built, and the public setters
        /// push new values into the existing views.
        /// </summary>
        private Color _HeaderGridForeColor = Color.Black;
        private Color _HeaderGridBackColor = Color.White;
        private Font _HeaderGridFont = Defaults.DefaultFont;
        private bool _ShowSchCtrlToolbar;
        /// <summary>
        /// Read once at construction time. It decides whether ShowCircuitTest can be true, whether
        /// the ScheduleFile setter accepts values, and which captions the second and third columns
        /// of the info header grid receive.
        /// </summary>
        bool bBcTS = Shared.INI.IsSolutionBcTS();
        /// <summary>
        /// Defaults to true. On a BcTS solution this makes the ScheduleFile setter ignore
        /// assignments until ShowCircuitTest is turned off; elsewhere the setter forces the flag
        /// back to false.
        /// </summary>
        private bool _ShowCircuitTest = true;
        private Font _NoteTabFont = Defaults.DefaultFont;
        private bool _ShowPauseResumeButtons = true;
        private bool _ShowNextGotoButtons = true;
        private bool _ShowStartStopButtons = true;
        private bool _ShowTestSelection = true;

        // data grid view
        GridView dataGridView = null;
        /// <summary>
        /// Refers to the most recently built LIST page view, because CreateListPage overwrites it
        /// each time. It is used only when grid property changes are propagated.
        /// </summary>
        GridView hdrGridView = null;
        GridView schInfoGridView = null;
        GridView schStepGridView = null;
        /// <summary>
        /// Refers to the memo built by the most recent NOTE page, so NoteTabFont only restyles that
        /// one memo.
        /// </summary>
        MemoEdit noteTabEditor = null;
        /// <summary>
        /// Set when a $HideSchedule message closes the form and cleared again by the FormClosing
        /// handler. It skips the still-running prompt for that one close only.
        /// </summary>
        private bool bCloseNoPrompt = false;
        /// <summary>
        /// Must be filled before FillTestComboBox runs, because IsExcludedSc2File walks this array
        /// without a null check.
        /// </summary>
        private string[] lstExcludedSch;

        /// <summary>
        /// One instance is reused for the panel's lifetime; each load calls CleanUp and then
        /// LoadSchedule on it, and the tabs are rebuilt from its aryPages.
        /// </summary>
        ScheduleData schdata = new ScheduleData();

        /// <summary>
        /// Holds the step number last read from the step channel, with -1 meaning none has been
        /// read. Row 0 of a matrix grid is the units row, so step N sits at row handle N, and
        /// values of 0 or below are never highlighted.
        /// </summary>
        private int iCurrentStep = -1;
        private int iCurrentStepPrev = -1;
        /// <summary>
        /// Left empty until a console message sets it, then holds "Test" or the fourth
        /// $ShowSchedule token. "Battery" hides the header table and the toolbar, and it also
        /// switches list pages to show column descriptions as keywords.
        /// </summary>
        private string ViewType = "";

        // column width
        Dictionary<string, int> mapColWidth = new Dictionary<string, int>();
        /// <summary>
        /// Set from the page being selected whenever the tab selection changes. The tooltip handler
        /// looks the matrix page up by this name, so while it matches no page name no tooltip is
        /// produced.
        /// </summary>
        string strCurTabName = "";

        /// <summary>
        /// Used as the sender name in every Mailbox.Send call this panel makes.
        /// </summary>
        string strMailslotSentBy = "Schedule Viewer";

        /// <summary>
        /// Receives the read handle for MasterScheduleStatus/dEU in OnCreateControl and stays -1
        /// until then. UpdateScheduleCtrlBar reads the master schedule state through it.
        /// </summary>
        int m_MSStatusHandle = -1;
        /// <summary>
        /// Stores the write time of the file the panel last loaded, so repeated watcher Changed
        /// events for an unchanged file can be ignored.
        /// </summary>
        DateTime lastRead = DateTime.MinValue;

        private string _ID = "";
        /// <summary>
        /// -1 selects system-wide channels such as vsSysSchMID. A circuit number n selects indexed
        /// channels such as vsBattID[n] and is passed to schdata and BcTS helpers.
        /// </summary>
        private int _CircuitIndex = -1;
        private bool _DisableEditSchedule = false;

        #endregion

        #region Constructor
        /// <summary>
        /// Builds the designer layout first, then the watcher, header grids and exclusion list, and
        /// only then fills the combo box. The header grids must exist before any header colour or
        /// font setter runs, and the exclusion list before FillTestComboBox.
        /// </summary>
        public ScheduleViewerPanel()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // initialize file system watcher
            if (Directory.Exists(Shared.INI.Read("TableFilePath", "$SUPPORTDIR\\Schedules\\")))
            {
                // Watcher events are wired only in HandleCreated, so no event can arrive before
                // the control has a window handle.
                m_SchFileWatcher = new FileSystemWatcher();
                // Setting the panel as SynchronizingObject makes the watcher raise its events on
                // the UI thread. This is why ReloadSchList can touch controls directly, and also
                // why its sleeps block the UI.
                m_SchFileWatcher.SynchronizingObject = this;
                m_SchFileWatcher.Path = Shared.INI.Read("TableFilePath", "$SUPPORTDIR\\Schedules\\");
                // Subfolders are included so that the file set matches the recursive search
                // FillTestComboBox performs for the combo list.
                m_SchFileWatcher.IncludeSubdirectories = true;
                m_SchFileWatcher.Filter = "*.sc2";
            }
            // With the designer layout, SchTabCtrl spans y=93 to 93+139=232, so the panel height
            // becomes 235.
            Height = SchTabCtrl.Bottom + 3;
            // _ShowSchCtrlToolbar is still false here, so the toolbar starts hidden until
            // ShowSchCtrlToolbar is set, for example from persisted XML.
            toolStripSchedulePanel.Visible = _ShowSchCtrlToolbar;

            // The info grid goes into the left cell of tableLayout and the step grid into the
            // right cell, each with a single data row that UpdateHeaderGrids later fills in.
            CreateHeaderSchInfoGrid();
            CreateHeaderSchStepGrid();
            lstExcludedSch = GetExcludedScheduleFiles();
            FillTestComboBox();
            HandleDestroyed += new EventHandler(ScheduleViewerPanel_HandleDestroyed);
            HandleCreated += new EventHandler(ScheduleViewerPanel_HandleCreated);
        }

        /// <summary>
        /// Editing needs both the "Modify Schedule Rows" security permission and
        /// DisableEditSchedule being off. Both the toolbar Edit button and the context-menu Edit
        /// item are gated on this.
        /// </summary>
        private bool CanEdit
        {
            get { return Shared.SecurityHelper.CheckMenu("Modify Schedule Rows", false) && !_DisableEditSchedule; }
        }

        /// <summary>
        /// All four change kinds are routed to ReloadSchList, which tells Changed apart from the
        /// others. The panel is also registered with AutomatedProperties for as long as it has a
        /// handle.
        /// </summary>
        private void ScheduleViewerPanel_HandleCreated(object sender, EventArgs e)
        {
            if (m_SchFileWatcher != null)
            {
                m_SchFileWatcher.Changed += new FileSystemEventHandler(ReloadSchList);
                m_SchFileWatcher.Deleted += new FileSystemEventHandler(ReloadSchList);
                m_SchFileWatcher.Renamed += new RenamedEventHandler(ReloadSchList);
                m_SchFileWatcher.Created += new FileSystemEventHandler(ReloadSchList);
                m_SchFileWatcher.EnableRaisingEvents = true;
            }
            AutomatedProperties.Add(this);
        }

        private void ScheduleViewerPanel_HandleDestroyed(object sender, EventArgs e)
        {
            // Matches the Add in HandleCreated, so a destroyed panel leaves the automation
            // registry.
            AutomatedProperties.Remove(this);
        }

        /// <summary>
        /// ParentForm must already be set when the control is created, because closing the form is
        /// what triggers the $SCHEXIT message and the still-running prompt.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // need parent form to clean up before closing
            ParentForm.FormClosing += new FormClosingEventHandler(ParentForm_FormClosing);

            short sTmp = 0;
            // Only the handle is kept; the short output is discarded.
            RDB.RDBGetHandle("MasterScheduleStatus", "dEU", ref sTmp, ref m_MSStatusHandle);
        }
        #endregion

        #region Properties
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public String APID
        {
            get { return _ID; }
            // The panel is removed from AutomatedProperties before the ID changes and added back
            // afterwards, so the registration is made under the new value. The change also marks
            // the layout dirty.
            set
            {
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        #region IAutomationSupport Implementation

        /// <summary>
        /// Part of IAutomationSupport; the panel only stores whatever parent is assigned to it.
        /// </summary>
        public IAutomationSupport AutomationParent { get; set; }

        #endregion

        #region Data Properties
        // Schedule Data
        [AutomationEnabled]
        [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_FILE")]
        [DescriptionLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_FILE_DESC")]
        [Editor(typeof(ScheduleFileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [ConsoleBrowsable(true, false)]
        public string ScheduleFile
        {
            get { return _ScheduleFile; }
            // Assignments are ignored entirely while circuit tests are shown on a BcTS solution,
            // because there the file comes from BcTS.GetCircuitTest. The value must not be null,
            // since IndexOf is called on it.
            set
            {
                // don't allow changing this property when we are displaying schedules for circuit tests.
                if (_ShowCircuitTest == false || bBcTS == false)
                {                    
                    // Only a value that begins with "%<" and also contains ">%" is passed through
                    // RDB.ReplaceChannelValues with those delimiters. Any other text, including
                    // text with "%<" further in, is stored as given.
                    if (value.IndexOf("%<") == 0 && value.IndexOf(">%") != -1)
                    {
                        _ScheduleFile = RDB.ReplaceChannelValues(value, "%<", ">%");
                    }
                    else
                    {
                        _ScheduleFile = value;
                    }

                    

                    _Dirty = true;

                    // Every accepted assignment reloads the schedule, even when the name is
                    // unchanged, using the current ViewType and _CircuitIndex.
                    LoadSchedule(ViewType);
                }
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_HEADERGRID_BACKCOLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_HEADERGRID_BACKCOLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public Color HeaderGridBackColor
        {
            get { return _HeaderGridBackColor; }
            // Only the odd-row appearance of the two header grids changes. Each has a single row,
            // and row handle 0 uses the OddRow appearance that SetGridViewProperties sets for
            // header grids.
            set
            {
                
                _HeaderGridBackColor = value;
                _Dirty = true;
                
                // change the color in the header grids
                schInfoGridView.Appearance.OddRow.BackColor = value;
                schStepGridView.Appearance.OddRow.BackColor = value;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_HEADERGRID_FORECOLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_HEADERGRID_FORECOLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public Color HeaderGridForeColor
        {
            get { return _HeaderGridForeColor; }
            // Mirrors HeaderGridBackColor: only the odd-row appearance of both header views is
            // updated, and both views must already exist.
            set
            {
                
                _HeaderGridForeColor = value;
                _Dirty = true;
                
                // change the color in the header grids
                schInfoGridView.Appearance.OddRow.ForeColor = value;
                schStepGridView.Appearance.OddRow.ForeColor = value;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_HEADERGRID_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_HEADERGRID_FONT_DESC")]
        [ConsoleBrowsable(true, false)]
        public Font HeaderGridFont
        {
            get { return _HeaderGridFont; }
            set
            {
                // Existing header columns are updated here, while columns created later pick the
                // font up from SetGridColumnProperties through _HeaderGridFont.
                _HeaderGridFont = value;
                _Dirty = true;
                
                // change the font in the header grids
                foreach (GridColumn col in schInfoGridView.Columns)
                {
                    col.AppearanceCell.Font = value;
                }
                foreach (GridColumn col in schStepGridView.Columns)
                {
                    col.AppearanceCell.Font = value;
                }
            }
        }

        // Note tab
        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_NOTETAB_FONT")]
        [DescriptionLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_NOTETAB_FONT_DESC")]
        [ConsoleBrowsable(true, false)]
        public Font NoteTabFont
        {
            get { return _NoteTabFont; }
            // The font is stored for later NOTE pages, and also applied to the memo from the most
            // recent NOTE page if one exists.
            set
            {
                _NoteTabFont = value;
                _Dirty = true;
                if (noteTabEditor != null)
                {
                    noteTabEditor.Font = value;
                }
            }
        }
        #endregion

        #region Schedule Control Toolbar Properties
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_SHOW_CIRCUITTEST")]
        [DescriptionLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_SHOW_CIRCUITTEST_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool ShowCircuitTest
        {
            get { return _ShowCircuitTest; }
            // Can only become true on a BcTS solution. When it turns on, the file for
            // _CircuitIndex is loaded unless BcTS returns an empty name; in either case
            // _ScheduleFile takes that result. The test combo box is disabled whenever the flag is
            // true.
            set
            {
                if (bBcTS)
                {
                     _ShowCircuitTest = value;

                    if (_ShowCircuitTest)
                    {
                        // The backing field is set directly because the ScheduleFile setter would
                        // ignore the value once _ShowCircuitTest is true.
                        _ScheduleFile = BcTS.GetCircuitTest(_CircuitIndex);
                        if (_ScheduleFile != "")
                        {
                            LoadSchedule(ViewType);
                        }                        
                    }
                    
                    _Dirty = true;
                }
                else
                {
                    _ShowCircuitTest = false;
                }

                // This runs on every path, so a non-BcTS solution always ends with the combo box
                // enabled.
                toolStripCboTests.Enabled = !_ShowCircuitTest;
            }
        }

        [DisplayNameLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_SHOW_CTRLBAR")]
        [DescriptionLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_SHOW_CTRLBAR_DESC")]
        [AutomationEnabled]
        [CategoryLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_CTRLBAR_PROP")]
        [ConsoleBrowsable(true, false)]
        public bool ShowSchCtrlToolbar
        {
            get { return _ShowSchCtrlToolbar; }
            set
            {
                // Once the toolbar visibility changes, the header table and the tab control are
                // restacked by PositionPanelControls.
                _ShowSchCtrlToolbar = value;
                _Dirty = true;
                toolStripSchedulePanel.Visible = value;
                
                // position controls to accomodate both schedule control toolbar being shown or not.
                PositionPanelControls();
            }
        }

        [DisplayNameLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_SHOW_TESTS")]
        [DescriptionLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_SHOW_TESTS_DESC")]
        [AutomationEnabled]
        [CategoryLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_CTRLBAR_PROP")]
        [ConsoleBrowsable(true, false)]
        public bool ShowTestSelection
        {
            get { return _ShowTestSelection; }
            set
            {
                // Only the "Test:" label and the combo box are hidden; the combo list itself is
                // still filled and kept in sync with the loaded schedule.
                _ShowTestSelection = value;
                _Dirty = true;
                toolStripLabelTest.Visible = value;
                toolStripCboTests.Visible = value;
            }
        }

        [AutomationEnabled]
        [DisplayNameLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_CTRLBAR_FILE_FILTER")]
        [DescriptionLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_CTRLBAR_FILE_FILTER_DESC")]
        [CategoryLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_CTRLBAR_PROP")]
        [ConsoleBrowsable(true, false)]
        public string CtrlBarFileFilter
        {
            get { return _CtrlBarFileFilter; }
            // The value is passed to Shared.INI.Read and the result is checked for a drive-style
            // root. For example, "C:\Tests\*" has the root "C:", which is rejected by throwing,
            // while "\Sub*\Cyc*" has the root "\", which trims to empty and is accepted.
            set
            {
                string strFilter = Shared.INI.Read("", value, "");

                if (Path.IsPathRooted(strFilter))
                {
                    String sRoot = Path.GetPathRoot(strFilter).Trim(new Char[] { '\\', '/' });
                    if (!String.IsNullOrEmpty(sRoot))
                    {
                        throw new InvalidOperationException(PanelsResources.SCHEDULE_VIEWER_FILE_FILTER_ERR); 
                    }
                }

                // The unresolved value is stored and the combo list is refilled at once. Unlike
                // the other setters, this one does not mark the panel dirty.
                _CtrlBarFileFilter = value;
                
                // FillTestComboBox splits the filter at its last backslash into a folder pattern
                // and a name pattern, then lists only the files that match both.
                FillTestComboBox();
            }
        }

        [DisplayNameLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_SHOW_STARTSTOP")]
        [DescriptionLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_SHOW_STARTSTOP_DESC")]
        [AutomationEnabled]
        [CategoryLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_CTRLBAR_PROP")]
        [ConsoleBrowsable(true, false)]
        public bool ShowStartStopButtons
        {
            get { return _ShowStartStopButtons; }
            set
            {
                // Only visibility changes here; whether the buttons are enabled is still decided
                // by UpdateScheduleCtrlBar from the schedule state.
                _ShowStartStopButtons = value;
                _Dirty = true;
                toolStripBtnStart.Visible = value;
                toolStripBtnStop.Visible = value;
            }
        }

        [DisplayNameLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_SHOW_PAUSERESUME")]
        [DescriptionLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_SHOW_PAUSERESUME_DESC")]
        [AutomationEnabled]
        [CategoryLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_CTRLBAR_PROP")]
        [ConsoleBrowsable(true, false)]
        public bool ShowPauseResumeButtons
        {
            get { return _ShowPauseResumeButtons; }
            set
            {
                // Visibility only; enabled states come from UpdateScheduleCtrlBar.
                _ShowPauseResumeButtons = value;
                _Dirty = true;
                toolStripBtnPause.Visible = value;
                toolStripBtnResume.Visible = value;
            }
        }

        [DisplayNameLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_SHOW_NEXTGOTO")]
        [DescriptionLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_SHOW_NEXTGOTO_DESC")]
        [AutomationEnabled]
        [CategoryLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_CTRLBAR_PROP")]
        [ConsoleBrowsable(true, false)]
        public bool ShowNextGotoButtons
        {
            get { return _ShowNextGotoButtons; }
            set
            {
                // Visibility only; enabled states come from UpdateScheduleCtrlBar.
                _ShowNextGotoButtons = value;
                _Dirty = true;
                toolStripBtnNextStep.Visible = value;
                toolStripBtnGotoStep.Visible = value;
            }
        }

        [DisplayNameLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_DISABLE_EDIT_SCHEDULE")]
        [DescriptionLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_DISABLE_EDIT_SCHEDULE_DESC")]
        [CategoryLocalized(typeof(PanelsResources), "SCHEDULE_VIEWER_CTRLBAR_PROP")]
        [ConsoleBrowsable(true, false)]
        public bool DisableEditSchedule
        {
            get { return _DisableEditSchedule; }
            set 
            {
                // CanEdit reads this flag as well, so the toolbar Edit button is also disabled on
                // the next control-bar update, and Edit() refuses to run.
                _DisableEditSchedule = value;
                _Dirty = true;
                menuEdit.Enabled = !_DisableEditSchedule;
            }
        }
        #endregion
        #endregion

        #region IConsolePanel Members

        PopupMenu IConsolePanel.Actions
        {
            // The panel offers no actions menu to the host console.
            get { return null; }
        }

        public int CircuitIndex
        {
            // Write-only. When ShowCircuitTest is on, the file for the new circuit is fetched and
            // loaded. In every case schdata remaps its channel names to the circuit and the header
            // grids are refreshed, so -1 switches back to the system channels.
            set 
            { 
                _CircuitIndex = value;
                if (ShowCircuitTest)
                {                    
                    // The backing field is written directly, which skips the ScheduleFile setter's
                    // circuit-test guard.
                    _ScheduleFile = BcTS.GetCircuitTest(_CircuitIndex);

                    LoadSchedule(ViewType);
                }

                schdata.UpdateCircuitChannelNames(_CircuitIndex);
                UpdateHeaderGrids();
            }
        }

        /// <summary>
        /// Set by nearly every persisted property setter; the host reads and clears it through
        /// IsDirty.
        /// </summary>
        private bool _Dirty = false;				// dirty memory bit flag

        public bool IsDirty
        {
            get { return _Dirty; }
            set { _Dirty = value; }
        }


        #region Properties
        /// <summary>
        /// True only for the duration of LoadSchedule; OnUpdateUI checks it so that no channel
        /// update touches tabs that are being rebuilt.
        /// </summary>
        bool _IsLoading = false;
        public bool IsLoading
        {
            get { return _IsLoading; }
        }
        #endregion

        /// <summary>
        /// Override this method if you want custom handling
        /// of each grid property change when in design mode
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // set propagation properties
            SetGridProperty(e, ref dataGridView);
            // Grid property changes reach only the first matrix view and the most recent list
            // view, because those are the only views held in fields. The header grids and the
            // other pages keep the settings they were built with.
            SetGridProperty(e, ref hdrGridView);
            _Dirty = true;
        }

        /// <summary>
        /// Override this method to handle external messages.
        /// Message handling in this control superceeds normal panel controls
        /// </summary>
        /// <param name="Message"></param>
        void IConsolePanel.OnMessage(string Message)
        {
            // The offset 14 is the length of "$ShowSchedule;", and the rest is split on commas.
            // One token selects a plain test view, and four tokens select a circuit view: for
            // example "$ShowSchedule;Cyc.sc2,Circuit,3,Battery" gives file "Cyc.sc2", circuit 3
            // and ViewType "Battery". Any other count clears the view.
            if (Message.StartsWith("$ShowSchedule;"))
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // Format: $ShowSchedule;<schedulefile>
                //         $ShowSchedule;<schedulefile>,Circuit,#,Battery
                string[] strArgTokens = Message.Substring(14).Split(new char[] { ',' });
                int iStep = strArgTokens.Length;

                if (iStep == 1)
                {
                    // This assignment goes through the CircuitIndex property, so the header grids
                    // switch to the system channels. If ShowCircuitTest is on it also loads a
                    // circuit test before the explicit load below replaces it.
                    CircuitIndex = -1;
                    ViewType = "Test";
                    _ScheduleFile = strArgTokens[0];
                    LoadSchedule(ViewType);
                }
                else if (iStep == 4)
                {
                    // The field is written directly so that no intermediate reload happens. Token
                    // 1 is not used, and a non-numeric token 2 makes Convert.ToInt32 throw.
                    _CircuitIndex = Convert.ToInt32(strArgTokens[2]);
                    ViewType = strArgTokens[3];
                    _ScheduleFile = strArgTokens[0];
                    LoadSchedule(ViewType);
                }
                else
                {
                    // With an unrecognised token count, the circuit index is reset and an empty
                    // schedule is loaded, so the panel shows no pages, and the rejected message is
                    // reported to Softpanel.
                    CircuitIndex = -1;
                    ViewType = "Test";
                    _ScheduleFile = "";
                    LoadSchedule(ViewType);
                    String strTemp = "$NOTIFY;TEXT=Error: unrecognized format: " + Message;
                    Mailbox.Send(strMailslotSentBy, "Softpanel", strTemp);
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            else if (Message.StartsWith("SETCELL "))
            {
                // (string ScheduleType, string PageName, int Row, int Col, string value);
                // SetCell Peaks;Channel1: Capacity;-2;12;1.9
                // SetCell Peaks;Channel1: Capacity;-1;12;0.2
                // SetCell Peaks;Channel1: Capacity; 1;3;1.9

                string[] strArgTokens = Message.Substring(8).Split(new char[] { ';' });
                // Tokens after "SETCELL " are, in order: schedule, page, row, column, value and
                // circuit index. Fewer than six tokens are ignored silently.
                if (strArgTokens.Length < 6)
                    return;

                string strTmpMsgFilename = schdata.GetScheduleName(strArgTokens[0].Trim());
                string strFilename = schdata.GetScheduleName(_ScheduleFile);

                // The cell is updated only when the message names the loaded schedule (compared
                // without case), and either the circuit index matches or circuit tests are not
                // being shown.
                if ((string.Compare(strTmpMsgFilename, strFilename, true) == 0) && ((Convert.ToInt32(strArgTokens[5]) == _CircuitIndex) || (ShowCircuitTest == false)))
                {
                    // For example, tokens "Peaks;Channel1: Capacity;1;3;1.9;-1" set column 3 of
                    // step 1 on page "Channel1: Capacity" to "1.9". The row, column and circuit
                    // tokens must be numeric or Convert.ToInt32 throws.
                    SetCell(strArgTokens[1].Trim(), Convert.ToInt32(strArgTokens[2]), Convert.ToInt32(strArgTokens[3]), strArgTokens[4]);
                }
            }
            else if (Message.StartsWith("$RefreshCircuitTestViewer"))
            {
                // $RefreshCircuitTestViewer;<cidx> for initialization
                // $RefreshCircuitTestViewer;<cidx>;<testfilename> if batterytype is updated

                string[] strArgTokens = Message.Substring(8).Split(new char[] { ';' });
                // Cutting at offset 8 leaves the rest of the command word as token 0, so token 1
                // is the circuit index and the optional token 2 is a new test file name.
                if (strArgTokens.Length < 2)
                    return;

                int CircuitIdx = Convert.ToInt32(strArgTokens[1]);

                // Messages meant for other circuits are ignored. For a match, the file comes from
                // token 2 when it is present, and otherwise from BcTS for that circuit.
                if (CircuitIdx == _CircuitIndex)
                {
                    if (strArgTokens.Length > 2)
                    {
                        _ScheduleFile = strArgTokens[2];
                    }      
                    else
                    {         
                        _ScheduleFile = BcTS.GetCircuitTest(CircuitIdx);
                    }
                    LoadSchedule(ViewType);

                    // The form title is rewritten from its first '[' onward. For example, "Viewer
                    // [Old.sc2]" becomes "Viewer [New.sc2]"; a title with no '[' is assigned back
                    // unchanged.
                    string strTitle = ParentForm.Text;

                    int iIdx = strTitle.IndexOf('[');
                    if (iIdx != -1)
                    {
                        strTitle = strTitle.Substring(0, iIdx + 1) + _ScheduleFile + "]";
                    }

                    ParentForm.Text = strTitle;
                }
            }
            else if (Message.StartsWith("$HideSchedule"))
            {
                // The offset 14 skips "$HideSchedule" and one separator character. The form closes
                // only when the trimmed remainder names the loaded schedule, and it closes without
                // the running-schedule prompt.
                if (String.Compare(Message.Substring(14).Trim(), schdata.GetScheduleName(ScheduleFile), true) == 0)
                {
                    bCloseNoPrompt = true;
                    ParentForm.Close();
                }
            }
            else if (Message.StartsWith("$ScheduleAction;"))
            {
                // The offset 16 is the length of "$ScheduleAction;". Exactly two comma-separated
                // tokens, a schedule and a command, are required, for example
                // "$ScheduleAction;Cycle.sc2,start".
                string[] strArgTokens = Message.Substring(16).Split(new char[] { ',' });
                if (strArgTokens.Length != 2)
                {
                    String strTemp = "$NOTIFY;TEXT=Error: unrecognized format: " + Message;
                    Mailbox.Send(strMailslotSentBy, "Softpanel", strTemp);
                    return;
                }

                string strAction = strArgTokens[0].Trim();
                string shortfilename = schdata.GetScheduleName(strAction);
                // A trailing ".sc2" is removed without regard to case, so "Cycle.SC2" becomes
                // "Cycle", which is the form in which the combo box lists files.
                if (shortfilename.Length > 4 && shortfilename.Substring(shortfilename.Length - 4).ToLower() == ".sc2")
                    shortfilename = shortfilename.Substring(0, shortfilename.Length - 4);

                string strFilename = schdata.GetScheduleName(_ScheduleFile);

                string strCmd = strArgTokens[1].Trim().ToLower();

                // "select" works whichever schedule is loaded. An empty name or "None" clears the
                // combo selection. Otherwise the first case-insensitive item match is selected,
                // which raises SelectedIndexChanged and so loads the schedule and writes its name
                // to the schedule name channel.
                if (strCmd == "select")
                {
                    if (shortfilename.Length == 0 || String.Compare(shortfilename, "None", true) == 0)
                    {
                        toolStripCboTests.SelectedIndex = -1;
                        return;
                    }

                    // The stripped name is tried first and the name as given second, so a
                    // subfolder item such as "Sub\Cycle" can still be matched when the message
                    // names it in full.
                    List<string> lstFind = new List<string>();
                    lstFind.Add(shortfilename);

                    if (String.Compare(shortfilename, strAction, true) != 0)
                    {
                        lstFind.Add(strAction);
                    }

                    bool bFind = false;
                    int i = 0;
                    foreach (String strFile in lstFind)
                    {
                        for (i = 0; i < toolStripCboTests.Items.Count; i++)
                        {
                            string item = toolStripCboTests.Items[i].ToString();
                            if (String.Compare(strFile, item, true) == 0)
                            {
                                bFind = true;
                                toolStripCboTests.SelectedIndex = i;
                                break;
                            }
                        }
                        if (bFind)
                            break;
                    }

                    // No combo item matched either candidate, so an error naming the stripped
                    // schedule name is reported to Softpanel.
                    if (!bFind)
                    {
                        String strTemp = "$NOTIFY;TEXT=Error: " + Message + " - unrecognized schedule: " + shortfilename;
                        Mailbox.Send(strMailslotSentBy, "Softpanel", strTemp);
                    }
                }
                else if (String.Compare(shortfilename, strFilename, true) == 0)
                {
                    // The remaining commands act only on the loaded schedule. Each one clicks its
                    // toolbar button only when that button is enabled, so remote control follows
                    // the same state rules that UpdateScheduleCtrlBar applies to the user.
                    string strError = "";
                    if (strCmd == "start")
                    {
                        if (toolStripBtnStart.Enabled)
                            toolStripBtnStart.PerformClick();
                        else
                            strError = "Start button is disabled.";
                    }
                    else if (strCmd == "stop")
                    {
                        if (toolStripBtnStop.Enabled)
                            toolStripBtnStop.PerformClick();
                        else
                            strError = "Stop button is disabled.";
                    }
                    else if (strCmd == "pause")
                    {
                        if (toolStripBtnPause.Enabled)
                            toolStripBtnPause.PerformClick();
                        else
                            strError = "Pause button is disabled.";
                    }
                    else if (strCmd == "resume")
                    {
                        if (toolStripBtnResume.Enabled)
                            toolStripBtnResume.PerformClick();
                        else
                            strError = "Resume button is disabled.";
                    }
                    else if (strCmd == "nextstep")
                    {
                        if (toolStripBtnNextStep.Enabled)
                            toolStripBtnNextStep.PerformClick();
                        else
                            strError = "NextStep button is disabled.";
                    }
                    else if (strCmd == "gotostep")
                    {
                        if (toolStripBtnGotoStep.Enabled)
                            toolStripBtnGotoStep.PerformClick();
                        else
                            strError = "GotoStep button is disabled.";
                    }
                    else
                    {
                        // An unknown command is reported right away as a format error, and the
                        // method returns so the generic error report below is not sent as well.
                        strError = "$NOTIFY;TEXT=Error: unrecognized format: " + Message;
                        Mailbox.Send(strMailslotSentBy, "Softpanel", strError);
                        return;
                    }

                    // A disabled button gives one error report that names both the original
                    // message and the reason.
                    if (strError.Length > 0)
                    {
                        strError = "$NOTIFY;TEXT=Error: " + Message + " - " + strError;
                        Mailbox.Send(strMailslotSentBy, "Softpanel", strError);
                    }
                }
                else
                {
                    // The named schedule is not the loaded one, so nothing is clicked and an error
                    // is reported instead.
                    String strTemp = "$NOTIFY;TEXT=Error: " + Message + " - schedule \"" + shortfilename +"\" is not loaded ";
                    Mailbox.Send(strMailslotSentBy, "Softpanel", strTemp);
                }
            }
        }

        /// <summary>
        /// Called explicitly when the RDB needs to write any data
        /// </summary>
        void IConsolePanel.OnUpdateData()
        {
            // nothing to write at this time
        }

        /// <summary>
        /// Called explicitly when the RDB panel collection has been updated.
        /// Database read or warehouse open.  The OnRDBUpdateUI override can be
        /// used if RDB specific panels need to know when the melody engine RDB
        /// is ready to share its data.
        /// </summary>
        void IConsolePanel.OnUpdateUI()
        {
            // The update is skipped while LoadSchedule is rebuilding tabs. Any exception from
            // reading channels or updating grids is swallowed, so one failed update never reaches
            // the host's update loop.
            if (!this.IsLoading)
            {
                try
                {
                    UpdateScheduleData(this, EventArgs.Empty);
                }
                catch
                {
                    // must catch all exceptions
                }
            }
        }
        #endregion


        #region IConsoleReadOnly
        /// <summary>
        /// The value is only stored; nothing in the panel reads it.
        /// </summary>
        bool _ReadOnly;
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }
        #endregion

        #region IXmlNodeSerialize Members
        /// <summary>
        /// Reading assigns public properties, so their setters run and reload or restyle the panel.
        /// Order matters: ShowCircuitTest is restored before ScheduleFile because the ScheduleFile
        /// setter ignores values while circuit tests are shown on BcTS.
        /// </summary>
        void IXmlNodeSerialize.ReadWrite(bool Read, XmlNode node)
        {
            GridBasePropertyReadWrite(Read, node);
            ColorConverter cc = new ColorConverter();
            FontConverter fc = new FontConverter();

            // APID and VisibleEx go through the shared Xml helper; everything below is handled by
            // hand as child elements.
            Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement(Read, node, this, "VisibleEx", true);

            //Read in schedule table widths
            XmlNode n;
            if (Read)
            {
                n = node.SelectSingleNode("columns");
                if (n != null)
                {
                    // Saved widths are keyed by column caption. When a caption appears more than
                    // once, only its first saved width is used; CreateDataPage applies these
                    // widths to matching captions.
                    XmlNodeList columns = node.SelectNodes("columns/column");
                    for (int ccc = 0; ccc < columns.Count; ccc++)
                    {
                        // Each column element must have both a title and a width child, and the
                        // width must be numeric, otherwise the read throws.
                        string strTitle = columns[ccc].SelectSingleNode("title").InnerText;
                        int iWidth = Convert.ToInt32(columns[ccc].SelectSingleNode("width").InnerText);

                        if (!mapColWidth.ContainsKey(strTitle))
                        {
                            mapColWidth.Add(strTitle, iWidth);
                        }
                    }
                }

                n = node.SelectSingleNode("ShowCircuitTest");
                if (n != null)
                {
                    ShowCircuitTest = Convert.ToBoolean(n.InnerText);
                }

                n = node.SelectSingleNode("ShowSchCtrlToolbar");
                if (n != null)
                {
                    ShowSchCtrlToolbar = Convert.ToBoolean(n.InnerText);
                }

                n = node.SelectSingleNode("ShowStartStopButtons");
                if (n != null)
                {
                    ShowStartStopButtons = Convert.ToBoolean(n.InnerText);
                }

                n = node.SelectSingleNode("ShowPauseResumeButtons");
                if (n != null)
                {
                    ShowPauseResumeButtons = Convert.ToBoolean(n.InnerText);
                }

                n = node.SelectSingleNode("ShowNextGotoButtons");
                if (n != null)
                {
                    ShowNextGotoButtons = Convert.ToBoolean(n.InnerText);
                }

                n = node.SelectSingleNode("ShowTestSelection");
                if (n != null)
                {
                    ShowTestSelection = Convert.ToBoolean(n.InnerText);
                }

                // Setting ScheduleFile here loads the schedule straight away. The widths,
                // circuit-test flag and toolbar flags read above are therefore already in effect
                // when the tabs are built.
                n = node.SelectSingleNode("ScheduleFile");
                if (n != null)
                {
                    ScheduleFile = n.InnerText;
                }

                n = node.SelectSingleNode("HeaderGridBackColor");
                if (n != null)
                {
                    HeaderGridBackColor = (Color)cc.ConvertFromString(n.InnerText);
                }

                n = node.SelectSingleNode("HeaderGridForeColor");
                if (n != null)
                {
                    HeaderGridForeColor = (Color)cc.ConvertFromString(n.InnerText);
                }

                n = node.SelectSingleNode("HeaderGridFont");
                if (n != null)
                {
                    // Fonts are stored as invariant strings, so a layout saved under one culture
                    // reads back under another.
                    HeaderGridFont = (Font)fc.ConvertFromInvariantString(n.InnerText);
                }

                n = node.SelectSingleNode("NoteTabFont");
                if (n != null)
                {
                    NoteTabFont = (Font)fc.ConvertFromInvariantString(n.InnerText);
                }

                n = node.SelectSingleNode("CtrlBarFileFilter");
                if (n != null)
                {
                    CtrlBarFileFilter = n.InnerText;
                }

                // A missing element means editing is allowed: the property is reset to false
                // rather than left unchanged.
                bool bTemp = false;
                n = node.SelectSingleNode("DisableEditSchedule");
                if (n != null)
                {
                    bTemp = (String.Compare("true", n.InnerText, true) == 0);
                }
                DisableEditSchedule = bTemp;
            }
            else
            {
                // Each setting is written as a child element with the same name the read branch
                // looks for, so both branches must be changed together.
                n = node.OwnerDocument.CreateElement("ShowCircuitTest");
                n.InnerText = ShowCircuitTest.ToString();
                node.AppendChild(n);

                n = node.OwnerDocument.CreateElement("ShowSchCtrlToolbar");
                n.InnerText = ShowSchCtrlToolbar.ToString();
                node.AppendChild(n);

                n = node.OwnerDocument.CreateElement("ShowStartStopButtons");
                n.InnerText = ShowStartStopButtons.ToString();
                node.AppendChild(n);

                n = node.OwnerDocument.CreateElement("ShowPauseResumeButtons");
                n.InnerText = ShowPauseResumeButtons.ToString();
                node.AppendChild(n);

                n = node.OwnerDocument.CreateElement("ShowNextGotoButtons");
                n.InnerText = ShowNextGotoButtons.ToString();
                node.AppendChild(n);

                n = node.OwnerDocument.CreateElement("ShowTestSelection");
                n.InnerText = ShowTestSelection.ToString();
                node.AppendChild(n);

                n = node.OwnerDocument.CreateElement("ScheduleFile");
                n.InnerText = ScheduleFile;
                node.AppendChild(n);

                n = node.OwnerDocument.CreateElement("HeaderGridBackColor");
                n.InnerText = cc.ConvertToString(HeaderGridBackColor);
                node.AppendChild(n);

                n = node.OwnerDocument.CreateElement("HeaderGridForeColor");
                n.InnerText = cc.ConvertToString(HeaderGridForeColor);
                node.AppendChild(n);

                n = node.OwnerDocument.CreateElement("HeaderGridFont");
                n.InnerText = fc.ConvertToInvariantString(HeaderGridFont);
                node.AppendChild(n);

                n = node.OwnerDocument.CreateElement("NoteTabFont");
                n.InnerText = fc.ConvertToInvariantString(NoteTabFont);
                node.AppendChild(n);

                n = node.OwnerDocument.CreateElement("CtrlBarFileFilter");
                n.InnerText = CtrlBarFileFilter;
                node.AppendChild(n);

                // Only a true value is written, which matches the read branch's default of false.
                if (DisableEditSchedule)
                {
                    n = node.OwnerDocument.CreateElement("DisableEditSchedule");
                    n.InnerText = "True";
                    node.AppendChild(n);
                }                

                // store columns width
                if (dataGridView != null)
                {
                    // Widths are saved from the first matrix view only, and mapColWidth is rebuilt
                    // from those same columns. A reload after saving then reuses the widths the
                    // user last had.
                    n = node.OwnerDocument.CreateElement("columns");
                    XmlElement elem = null;
                    mapColWidth.Clear();
                    foreach (GridColumn col in dataGridView.Columns)
                    {
                        XmlNode column = n.OwnerDocument.CreateElement("column");

                        elem = node.OwnerDocument.CreateElement("title");
                        elem.InnerText = col.GetCaption();
                        column.AppendChild(elem);

                        elem = node.OwnerDocument.CreateElement("width");
                        elem.InnerText = col.Width.ToString();
                        column.AppendChild(elem);

                        n.AppendChild(column);

                        if (!mapColWidth.ContainsKey(col.GetCaption()))
                        {
                            mapColWidth.Add(col.GetCaption(), col.Width);
                        }
                    }
                    node.AppendChild(n);
                }
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds every tab from the current ScheduleFile, _CircuitIndex and ViewType; the
        /// strScheduleType parameter is not read. The return value is the result of
        /// schdata.LoadSchedule, and tabs are rebuilt from schdata.aryPages even when that result
        /// is false. lastRead is updated only when the load completes without an exception.
        /// </summary>
        public bool LoadSchedule(string strScheduleType)
        {
            // OnUpdateUI checks this flag so that no channel update touches grids that are being
            // disposed and rebuilt; the finally block always clears it.
            _IsLoading = true;
            bool ret = false;
            try
            {

            schdata.CleanUp();
            ret = schdata.LoadSchedule(ScheduleFile, _CircuitIndex,ViewType);

            // clear tabs
            int cnt = SchTabCtrl.TabPages.Count;
            // The count is taken first and index 0 is disposed that many times, so the loop
            // depends on each disposed page leaving the TabPages collection.
            for (int i = 0; i < cnt; i++)
            {
                SchTabCtrl.TabPages[0].Dispose();
            }
            // Resetting the field makes the first matrix page built below the new target for
            // tooltips, step highlighting and saved column widths.
            dataGridView = null;

            // One tab is added for each page in aryPages order. SetCell relies on this, because it
            // finds a page's grid through the tab with the same index. A page of unknown type
            // still gets an empty tab.
            for (int i = 0; i < schdata.aryPages.Count; i++)
            {
                XtraTabPage tab = new XtraTabPage();
                tab.Text = schdata.aryPages[i].PageName;
                tab.ShowCloseButton = DevExpress.Utils.DefaultBoolean.False;

                SchedulePage page = schdata.aryPages[i];

                if (schdata.aryPages[i].PageType == "MATRIX")
                {
                    CreateDataPage(ref tab, ref page);
                }
                else if (schdata.aryPages[i].PageType == "LIST")
                {
                    CreateListPage(ref tab, ref page);
                }
                else if (schdata.aryPages[i].PageType == "FAILCONDITION")
                {
                    CreateFailConditionPage(ref tab, ref page);
                }
                else if (schdata.aryPages[i].PageType == "NOTE")
                {
                    CreateNotePage(ref tab, ref page);
                    tab.Show();
                }

                SchTabCtrl.TabPages.Add(tab);
            }

            // The first tab is shown when there is one. With no pages, for example after an empty
            // ScheduleFile, the tab control is left empty.
            if (SchTabCtrl.TabPages.Count > 0)
            {
                SchTabCtrl.TabPages[0].Show();
            }

            // Battery views hide both the header table and the toolbar; other views show the
            // header table again but leave the toolbar as it was.
            if (ViewType == "Battery")
            {
                tableLayout.Visible = false;
                toolStripSchedulePanel.Visible = false;
            }
            else
            {
                tableLayout.Visible = true;

                if (schInfoGridView != null)
                    schInfoGridView.SetRowCellValue(0, schInfoGridView.Columns[0], schdata.ScheduleFileName);
            }


            PositionPanelControls();

            // The combo selection is synchronised with the loaded schedule. This can set
            // ScheduleFile again through SelectedIndexChanged, but only when the selected index
            // actually changes.
            UpdateTestComboBox();
            }
            finally
            {
                _IsLoading = false;
            }

            //save the time that we just read the schedule
            if(!String.IsNullOrEmpty(schdata.ScheduleFilePathName))
                lastRead = File.GetLastWriteTime(schdata.ScheduleFilePathName);

            return ret;
        }
        #region Implementation

        /// <summary>
        /// Stacks the visible parts from the top with 5-pixel gaps: toolbar, then header table,
        /// then tabs. For example, with a 25-pixel toolbar and a 49-pixel table, the table sits at
        /// y=30 and the tabs at y=84.
        /// </summary>
        private void PositionPanelControls()
        {
            if (toolStripSchedulePanel.Visible)
            {
                if (tableLayout.Visible)
                {
                    tableLayout.Top = toolStripSchedulePanel.Bottom + 5;
                    SchTabCtrl.Top = tableLayout.Bottom + 5;
                }
                else
                {
                    SchTabCtrl.Top = toolStripSchedulePanel.Bottom + 5;
                }
            }
            else
            {
                if (tableLayout.Visible)
                {
                    tableLayout.Top = 0;
                    SchTabCtrl.Top = tableLayout.Bottom + 5;
                }
                else
                {
                    SchTabCtrl.Top = 0;
                }
            }

            // The tab control is then stretched to the panel's Bottom plus 5, measured in the
            // parent's coordinates, so it fills the rest of the panel's height.
            SchTabCtrl.Height = this.Bottom - SchTabCtrl.Top + 5;
        }

        /// <summary>
        /// Widens the row indicator according to how many digits RowCount has: for example 1500
        /// rows means 4 digits, so the width becomes 40. The width only ever grows, and it is
        /// rechecked whenever the top visible row changes.
        /// </summary>
        private void GridMatrixView_TopRowChanged(object sender, EventArgs e)
        {
            GridView gv = sender as GridView;

            int strLength = gv.RowCount.ToString().Length;
            if ((strLength > 5) && (gv.IndicatorWidth < 55))
            {
                gv.IndicatorWidth = 55;
            }
            else if ((strLength > 4) && (gv.IndicatorWidth < 48))
            {
                gv.IndicatorWidth = 48;
            }
            else if ((strLength > 3) && (gv.IndicatorWidth < 40))
            {
                gv.IndicatorWidth = 40;
            }
            else if ((strLength > 2) && (gv.IndicatorWidth < 35))
            {
                gv.IndicatorWidth = 35;
            }
        }

        /// <summary>
        /// Builds a read-only matrix grid. Row 0 holds each column's units and each following row
        /// holds one step, so step N sits at row handle N. Columns are named Column1..ColumnN, and
        /// every column is assumed to have as many values as the first one.
        /// </summary>
        private void CreateDataPage(ref XtraTabPage tab, ref SchedulePage page)
        {
            // create the grid control to hold the schedule data.
            GridControl gridControl1 = new GridControl();
            // Only matrix grids get the tooltip controller, and the tooltip handler looks
            // positions up in dataGridView, the first matrix view.
            gridControl1.ToolTipController = toolTipCtrl;
                        
            GridView gridMatrixView = new GridView();
            gridMatrixView.OptionsBehavior.Editable = false;
            gridMatrixView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(GridView_CustomDrawDataRowIndicator);
            gridMatrixView.CustomDrawCell += new RowCellCustomDrawEventHandler(GridDataView_CustomDrawCell);
            gridMatrixView.TopRowChanged += new EventHandler(GridMatrixView_TopRowChanged);

            // Only the first matrix page is kept, so later matrix pages get no step highlighting,
            // tooltip lookups or saved widths.
            if (dataGridView == null)
                dataGridView = gridMatrixView;

            gridControl1.Dock = DockStyle.Fill;
            gridControl1.ViewCollection.Add(gridMatrixView);
            gridControl1.MainView = gridMatrixView;
            gridControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            gridControl1.LookAndFeel.SkinName = "VS2010";

            // Only "Customer Name" or "Alias" are accepted as the extra header field; any other
            // INI value turns the extra caption line off.
            string additionalchannel = Shared.INI.Read("ScheduleEditorAdditionalHeader", "", "");
            if ((additionalchannel != "Customer Name") && (additionalchannel != "Alias"))
            {
                additionalchannel = "";
            }

            bool bAddedSignaturechannel = false;

            gridMatrixView.GridControl = gridControl1;
            SetGridViewProperties(ref gridMatrixView, false);

            // create Data Grid columns
            int cols = page.aryCols.Count;
            
            // With no columns the method returns before the grid is added, which leaves the tab
            // empty.
            if (cols == 0)
                return;
            
            DataTable dbtable = new DataTable();
            // add columns
            for (int i=0; i < cols; i++)
            {
                GridColumn col = gridMatrixView.Columns.Add();

                string strName = "Column" + (i + 1).ToString();
                string strCaption = page.aryCols[i].Description;

                if (additionalchannel != "")
                {
                    System.Text.StringBuilder strValue = new System.Text.StringBuilder(512);

                    // For each column the extra field is read from the column's channel. A
                    // non-empty value that differs from the channel name, ignoring case, is added
                    // as a second caption line in parentheses, and the header row is later made 50
                    // pixels tall to fit it.
                    if (Shared.RDB.RDBGetHandleRead(page.aryCols[i].Channel, additionalchannel, strValue) == 0 && strValue.ToString().Length > 0)
                    {
                        string strNameOverride = strValue.ToString();

                        if (String.Compare(page.aryCols[i].Channel, strNameOverride, true) != 0)
                        {
                            strCaption = strCaption + "\n(" + strNameOverride + ")";
                            bAddedSignaturechannel = true;
                        }
                    }
                }
                
                SetGridColumnProperties(ref col, strName, strCaption, false);
                // Widths are looked up under the untranslated caption text, while the saved widths
                // are written from col.GetCaption(), which returns the translated caption. Columns
                // with no saved width get their best-fit width instead.
                if (mapColWidth.ContainsKey(strCaption))
                {
                    col.Width = mapColWidth[strCaption];
                }
                else
                {
                    col.Width = col.GetBestWidth();
                }

                // hide Battery Speciific columns
                if ((strCaption=="EOSCondition") || (strCaption=="EOSAction") || (strCaption=="EOSGoTo") || (strCaption=="EOSIgnoreTime"))
                {
                    // These four captions are always hidden, and any column not flagged
                    // bRuntimeShow is hidden as well; the hidden columns still keep their data.
                    col.Visible = false;
                }
                if (page.aryCols[i].bRuntimeShow == false)
                {
                    col.Visible = false;
                }

                dbtable.Columns.Add(strName);
            }

            if (bAddedSignaturechannel)
            {
                gridMatrixView.ColumnPanelRowHeight = 50;
            }

            // Add Units Row
            DataRow dbrow = dbtable.NewRow();
            // The units row goes in first so that data rows start at handle 1; step highlighting,
            // tooltips and SetCell all assume this offset of 1.
            for (int i=0; i < cols; i++)
            {
                dbrow.SetField<string>(dbtable.Columns[i], page.aryCols[i].ColUnits);
            }
            dbtable.Rows.Add(dbrow);

            // Add Data Rows
            for (int row = 0; row < page.aryCols[0].values.Count; row++)
            {
                dbrow = dbtable.NewRow();

                for (int col=0; col < cols; col++)
                {
                    if (page.aryCols[col].bTimeTextCol)
                    {
                        string strTime = BcTS.GetTimeFormat(Convert.ToDouble(page.aryCols[col].values[row]), page.aryCols[col].iDecimalPoints);
                        dbrow.SetField<string>(dbtable.Columns[col], strTime);      
                    }
                    else if ((page.aryCols[col].Type == ScheduleColType.NUM) && (page.aryCols[col].iDecimalPoints != -1))
                    {
                        double val=0.0;
                        if (double.TryParse(page.aryCols[col].values[row], out val))
                        {
                            // A numeric column with a decimal count is reformatted with that many
                            // decimals; for example, "3.14159" with 2 decimals becomes "3.14".
                            // Text that does not parse is kept unchanged.
                            dbrow.SetField<string>(dbtable.Columns[col], val.ToString("F" + page.aryCols[col].iDecimalPoints.ToString()));
                        }
                        else
                        {
                            dbrow.SetField<string>(dbtable.Columns[col], page.aryCols[col].values[row]);
                        }
                    }
                    else
                    dbrow.SetField<string>(dbtable.Columns[col], page.aryCols[col].values[row]);
                }
                dbtable.Rows.Add(dbrow);
            }

            // Every cell is stored as a string, so sorting or formatting in the grid works on
            // text.
            gridControl1.DataSource = dbtable;
            gridControl1.BringToFront();
            tab.Controls.Add(gridControl1);
        }

        /// <summary>
        /// Builds a keyword/value grid with one row per runtime-visible column of the page. Rows
        /// are numbered from 1 by GridView_CustomDrawRowIndicator, and row visibility can be cut
        /// back further by GridView_CustomRowFilter.
        /// </summary>
        private void CreateListPage(ref XtraTabPage tab, ref SchedulePage page)
        {
            // create the grid control to hold the data.
            GridControl gridControl1 = new GridControl();

            GridView gridListView = new GridView();
            gridListView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(GridView_CustomDrawRowIndicator);
            // Each list page replaces the stored view, so property propagation reaches only the
            // last list page built.
            hdrGridView = gridListView;
            gridListView.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(GridView_CustomRowFilter);

            gridControl1.Dock = DockStyle.Fill;
            gridControl1.ViewCollection.Add(gridListView);
            gridControl1.MainView = gridListView;
            gridControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            gridControl1.LookAndFeel.SkinName = "VS2010";

            gridListView.GridControl = gridControl1;
            SetGridViewProperties(ref gridListView, false);


            // create columns
            GridColumn column1 = gridListView.Columns.Add();
            SetGridColumnProperties(ref column1, PanelsResources.SCHEDULE_VIEWER_KEYWORD, PanelsResources.SCHEDULE_VIEWER_KEYWORD, false);
            column1.Width = 300;

            GridColumn column2 = gridListView.Columns.Add();
            SetGridColumnProperties(ref column2, PanelsResources.SCHEDULE_VIEWER_VALUE, PanelsResources.SCHEDULE_VIEWER_VALUE, false);
            column2.Width = 300;

            DataTable dt = new DataTable();
            for (int j = 0; j < gridListView.Columns.Count; j++)
            {
                dt.Columns.Add(gridListView.Columns[j].ToString());
            }

            // Hidden columns produce no row. GridView_CustomRowFilter repeats the same counting,
            // so a row's index is the number of shown columns before its source column.
            for (int i = 0; i < page.aryCols.Count; i++)
            {
                if (page.aryCols[i].bRuntimeShow)
                {
                    DataRow dr = dt.NewRow();
                    // Battery views label rows with the column description, other views with the
                    // column title; either way the value comes from ColValue.
                    if (ViewType == "Battery")
                    {
                        dr.SetField<string>(dt.Columns[0], page.aryCols[i].Description);
                    }
                    else
                    {
                        dr.SetField<string>(dt.Columns[0], page.aryCols[i].ColTitle);
                    }
                    dr.SetField<string>(dt.Columns[1], page.aryCols[i].ColValue);
                    dt.Rows.Add(dr);
                }
            }

            gridControl1.DataSource = dt;
            gridControl1.BringToFront();
            tab.Controls.Add(gridControl1);
        }

        /// <summary>
        /// Builds a fixed-size, read-only grid with Parameter, Operator, Operand and Logic columns.
        /// The page's single stored string is split on spaces and laid out four tokens per row,
        /// across Shared.FailConditionTab.MaxRows rows.
        /// </summary>
        private void CreateFailConditionPage(ref XtraTabPage tab, ref SchedulePage page)
        {
            // create the grid control to hold the data.
            GridControl gridControl1 = new GridControl();

            GridView gridListView = new GridView();

            // The view's options are set between BeginInit and EndInit, and the columns are added
            // only after EndInit.
            gridListView.BeginInit();

            gridListView.Name = page.PageName;
            gridListView.OptionsMenu.EnableColumnMenu = false;
            gridListView.OptionsCustomization.AllowFilter = false;
            gridListView.OptionsCustomization.AllowGroup = false;
            gridListView.OptionsCustomization.AllowQuickHideColumns = false;
            gridListView.OptionsView.ShowGroupPanel = false;

            gridControl1.Dock = DockStyle.Fill;
            gridControl1.ViewCollection.Add(gridListView);
            gridControl1.MainView = gridListView;
            gridControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            gridControl1.LookAndFeel.SkinName = "VS2010";

            gridListView.GridControl = gridControl1;
            gridListView.EndInit();

            string[] strCaption = { "Parameter", "Operator", "Operand", "Logic" };

            for (int i = 0; i < strCaption.Length; i++)
            {
                GridColumn column = gridListView.Columns.Add();
                column.Name = "Col" + strCaption[i];
                column.Caption = strCaption[i];
                column.FieldName = strCaption[i];
                column.AppearanceHeader.Options.UseTextOptions = true;
                column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
                column.Visible = true;
                column.VisibleIndex = i;
                column.OptionsColumn.AllowMerge = DefaultBoolean.False;
                column.OptionsColumn.AllowMove = false;
                column.OptionsColumn.AllowSort = DefaultBoolean.False;
                column.OptionsColumn.AllowShowHide = false;
                column.OptionsFilter.AllowAutoFilter = false;
                column.OptionsFilter.AllowFilter = false;
                column.OptionsFilter.ShowBlanksFilterItems = DefaultBoolean.False;
                column.OptionsColumn.ReadOnly = true;

                // The Operator and Logic columns are given a narrow width of 50.
                if (i == 1 || i == 3)
                {
                    column.Width = 50;
                }
            }

            DataTable dt = new DataTable();
            for (int j = 0; j < gridListView.Columns.Count; j++)
            {
                dt.Columns.Add(gridListView.Columns[j].ToString(), typeof(string));
            }
            gridControl1.DataSource = dt;

            //Combine Failconditions
            string strData = "";

            // Only the first value of the first column is used. With no columns or no values the
            // data string stays empty, and splitting it yields one empty token.
            if (page.aryCols.Count > 0 && page.aryCols[0].values.Count > 0)
            {
                strData = page.aryCols[0].values[0];
            }

            string[] str = strData.Split(new char[]{' '});

            // This one token index runs across all rows and columns. For example, "V > 4.2 AND I <
            // 1" fills row 0 with V, >, 4.2, AND and row 1 with I, <, 1 and an empty Logic cell.
            int index = 0;

            //Set data in grid (using hardcoded # of rows)
            for (int i = 0; i < Shared.FailConditionTab.MaxRows; i++)
            {
                DataRow dr = dt.NewRow();

                for (int j = 0; j < (strCaption.Length); j++)
                {
                    // Cells past the last token are filled with empty strings, and tokens beyond
                    // MaxRows×4 are never shown.
                    if (index < str.Length)
                    {
                        dr.SetField<string>(dt.Columns[j], str[index]);
                    }
                    else
                    {
                        dr.SetField<string>(dt.Columns[j], "");
                    }
                    index++;
                }
                dt.Rows.Add(dr);
            }

            // refresh view of datasource
            gridListView.RefreshData();
            // Both the view and the data source are refreshed, because rows were added after the
            // data source had already been assigned.
            gridControl1.RefreshDataSource();

            gridControl1.BringToFront();
            tab.Controls.Add(gridControl1);
        }

         /// <summary>
         /// For schedules under a "\specimen\" folder, the runner, test-type and status rows of the
         /// first LIST page are hidden. Each list row is matched to the shown column of that page
         /// it was built from.
         /// </summary>
         private void GridView_CustomRowFilter(object sender, DevExpress.XtraGrid.Views.Base.RowFilterEventArgs e)
        {
            if (schdata.ScheduleFilePathName.ToLower().IndexOf("\\specimen\\") != -1)
            {
                for (int i = 0; i < schdata.aryPages.Count; i++)
                {
                    SchedulePage page = schdata.aryPages[i];
                    if (page.PageType == SchedulePageType.LIST)
                    {
                        String strChan = "";
                        int iShown = -1;
                        // A row's index is matched to the shown columns in order. For example,
                        // with bRuntimeShow flags true, false, true, row 1 maps to the third
                        // column; the && ensures iShown only counts shown columns.
                        for (int c = 0; c < page.aryCols.Count; c++)
                        {
                            if (page.aryCols[c].bRuntimeShow && ++iShown == e.ListSourceRow)
                            {
                                strChan = page.aryCols[c].Channel;
                                break;
                            }
                        }
                        // Rows for other channels, and rows with no matching shown column, keep
                        // the grid's default visibility.
                        if (strChan == "ScheduleRunner" || strChan == "TestType" || strChan == "ScheduleStatusChannel")
                        {
                            e.Visible = false;
                            e.Handled = true;
                        }
                        // Only the first LIST page is examined, even though every list grid uses
                        // this handler.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Applies shared grid settings to every view. Data grids keep their own column widths with
        /// live scrolling and a 30-pixel indicator. Header grids auto-fit their columns, hide
        /// scrollbars, the indicator and focus styling, and take the header colours on their
        /// odd-row appearance, which is what their single row 0 uses.
        /// </summary>
        private void SetGridViewProperties(ref GridView view, bool bHeader)
        {
            view.GroupPanelText = "";
            view.OptionsCustomization.AllowColumnMoving = false;

            view.OptionsFilter.AllowColumnMRUFilterList = false;
            view.OptionsFilter.AllowFilterEditor = false;
            view.OptionsFilter.AllowFilterIncrementalSearch = false;
            view.OptionsFilter.AllowMRUFilterList = false;
            view.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
            view.OptionsFilter.FilterEditorUseMenuForOperandsAndOperators = false;

            view.OptionsMenu.EnableColumnMenu = false;
            view.OptionsMenu.EnableFooterMenu = false;
            view.OptionsMenu.EnableGroupPanelMenu = false;
            view.OptionsMenu.ShowAddNewSummaryItem = DefaultBoolean.False;
            view.OptionsMenu.ShowAutoFilterRowItem = false;
            view.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            view.OptionsMenu.ShowGroupSortSummaryItems = false;
            view.OptionsMenu.ShowGroupSummaryEditorItem = false;
            view.OptionsMenu.ShowSplitItem = false;

            view.OptionsView.ShowAutoFilterRow = false;
            view.OptionsView.ShowGroupPanel = false;
            view.OptionsView.ShowDetailButtons = false;
            view.OptionsView.ShowGroupExpandCollapseButtons = false;
            view.OptionsView.EnableAppearanceEvenRow = true;
            view.OptionsView.EnableAppearanceOddRow = true;
            // The alternating row colours come from ConsoleGridBase properties. They are read when
            // the view is built, so later changes only reach views that OnPropertyChanged
            // propagates to.
            view.Appearance.EvenRow.BackColor = this.EvenRowBackColor;
            view.Appearance.EvenRow.ForeColor = this.EvenRowForeColor;
            view.Appearance.EvenRow.Options.UseBackColor = true;
            view.Appearance.EvenRow.Options.UseForeColor = true;
            view.Appearance.OddRow.BackColor = this.OddRowBackColor;
            view.Appearance.OddRow.ForeColor = this.OddRowForeColor;
            view.Appearance.OddRow.Options.UseBackColor = true;
            view.Appearance.OddRow.Options.UseForeColor = true;
            view.Appearance.HorzLine.BackColor = Color.Gray;
            view.Appearance.HorzLine.Options.UseBackColor = true;
            view.Appearance.VertLine.BackColor = Color.Gray;
            view.Appearance.VertLine.Options.UseBackColor = true;


            if (bHeader)
            {
                view.Appearance.OddRow.BackColor = _HeaderGridBackColor;
                view.Appearance.OddRow.ForeColor = _HeaderGridForeColor;
                view.Appearance.OddRow.Options.UseForeColor = true;
                view.FocusRectStyle = DrawFocusRectStyle.None;
                view.OptionsSelection.EnableAppearanceFocusedCell = false;
                view.OptionsSelection.EnableAppearanceFocusedRow = false;
                view.OptionsSelection.EnableAppearanceHideSelection = false;
                view.OptionsView.ShowIndicator = false;
                view.OptionsView.ColumnAutoWidth = true;
                view.HorzScrollVisibility = ScrollVisibility.Never;
                view.VertScrollVisibility = ScrollVisibility.Never;
                view.IndicatorWidth = 0;
            }
            else
            {
                view.OptionsView.ColumnAutoWidth = false;
                view.HorzScrollVisibility = ScrollVisibility.Auto;
                view.VertScrollVisibility = ScrollVisibility.Auto;
                view.ScrollStyle = ScrollStyleFlags.LiveVertScroll | ScrollStyleFlags.LiveHorzScroll;
                view.HorzScrollStep = 3;
                view.IndicatorWidth = 30;
            }
        }

        /// <summary>
        /// Builds a translation tag from the caption with its spaces removed; for example, "Step
        /// Time" becomes "{Schedule_StepTime}". If Translate returns the tag unchanged, the
        /// original caption is used.
        /// </summary>
        private string GetTranslatedColumnCaption(string colDescription)
        {
            string tag = "{Schedule_" + colDescription.Replace(" ", "") + "}";
            string translation = Translate.TranslateString(tag);

            if (translation == tag)
                return colDescription;
            else
                return translation;
        }

        /// <summary>
        /// Column captions are translated while field names stay as given, and every column is
        /// read-only and unsortable. Header columns override the grid font with _HeaderGridFont and
        /// centre their text.
        /// </summary>
        private void SetGridColumnProperties(ref GridColumn column, string colName, string colCaption, bool bHeader)
        {
            column.Caption = GetTranslatedColumnCaption(colCaption);
            column.FieldName = colName;
            column.OptionsColumn.ReadOnly = true;

            column.OptionsColumn.AllowSort = DefaultBoolean.False;
            column.Visible = true;

            column.AppearanceCell.Font = this.GridFont;
            
            if (bHeader)
            {
                column.AppearanceCell.Font = _HeaderGridFont;
                column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
                column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            }
        }

        private void CreateNotePage(ref XtraTabPage tab, ref SchedulePage page)
        {
            // A page with no columns gets no memo, which leaves its tab empty and noteTabEditor
            // unchanged.
            if (page.aryCols.Count == 0)
            {
                return;
            }

            MemoEdit memo = new MemoEdit();
            memo.Top = 0;
            memo.Left = 0;

            // Anchor it within its parent
            memo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            memo.Font = NoteTabFont;
            memo.Properties.ReadOnly = true;
            memo.BackColor = Color.LightGray;

            // Each value of the first column becomes one line of the memo; any other columns are
            // ignored.
            string[] strValues =  new string[page.aryCols[0].values.Count];

            for (int i = 0; i < page.aryCols[0].values.Count; i++)
            {
                strValues[i] = page.aryCols[0].values[i];
            }
            memo.Lines = strValues;

            // Add it to the tab
            tab.Controls.Add(memo);

            // Only the most recent note memo is kept, and NoteTabFont updates only that one.
            noteTabEditor = memo;
        }

        /// <summary>
        /// Used by list pages: rows are numbered from 1 by adding 1 to the row handle, and the
        /// indicator image is removed.
        /// </summary>
        private void GridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            if (e.Info.IsRowIndicator)
            {
                if (e.RowHandle >= 0)
                {
                    e.Info.DisplayText = (e.RowHandle + 1).ToString();
                    e.Info.ImageIndex = -1;        
                }
            }
        }

        /// <summary>
        /// Used by matrix pages: the units row at handle 0 keeps its default indicator, and data
        /// rows show their handle, which equals the step number.
        /// </summary>
        private void GridView_CustomDrawDataRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            if (e.Info.IsRowIndicator)
            {
                if (e.RowHandle >= 1)
                {
                    e.Info.DisplayText = e.RowHandle.ToString();
                    e.Info.ImageIndex = -1;
                }
            }
        }

        // Fires for each cell as its about to be drawn
        private void GridDataView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            // The row of the current step is painted white on dark blue. The row of the previous
            // step is repainted with the alternating row colours chosen by its handle's parity:
            // for example, step 3 gets the even-row colours and step 4 the odd-row colours.
            if (iCurrentStep > 0 && e.RowHandle == iCurrentStep)
            {
                e.Appearance.BackColor = Color.DarkBlue;
                e.Appearance.ForeColor = Color.White;  
            }
            else if (iCurrentStepPrev > 0 && e.RowHandle == iCurrentStepPrev)
            {
                if ((iCurrentStepPrev % 2) == 1)
                {
                    e.Appearance.BackColor = this.EvenRowBackColor;
                    e.Appearance.ForeColor = this.EvenRowForeColor;
                }
                else
                {
                    e.Appearance.BackColor = this.OddRowBackColor;
                    e.Appearance.ForeColor = this.OddRowForeColor;
                }
            }      
        }

        /// <summary>
        /// Called from OnUpdateUI. The control bar is refreshed first when it is visible. The
        /// method stops early when the schedule name channel can be read and names a different
        /// schedule, so the step highlight and header grids only follow the schedule that is
        /// loaded.
        /// </summary>
        private void UpdateScheduleData(object o, EventArgs e)
        {
            if (toolStripSchedulePanel.Visible)
            {
                UpdateScheduleCtrlBar();
            }

            // update schedule name
            System.Text.StringBuilder sScheduleNameBuilder = new System.Text.StringBuilder(128);

            // If reading the name channel fails, the comparison is skipped and the step and header
            // updates still run.
            if (Shared.RDB.RDBGetHandleRead(schdata.strSchNameChan, "String Value", sScheduleNameBuilder) == 0)
            {
                string strSch = schdata.GetScheduleName(sScheduleNameBuilder.ToString());
                string strTmp = schdata.GetScheduleName(ScheduleFile);

                if (string.Compare(strSch, strTmp, true) != 0)
                {
                    return;
                }
            }

            if (schdata.strStepChan != "")
            {
                double dVal = 0.0;

                if (Shared.RDB.RDBGetHandleRead(schdata.strStepChan, "dEU", ref dVal) == 0)
                {
                    // The step value is rounded to an int. A change moves the highlight: the old
                    // step becomes iCurrentStepPrev so it can be repainted, and the grid scrolls
                    // to the new row.
                    int iTmp = Convert.ToInt32(dVal);

                    if (iCurrentStep != iTmp)
                    {
                        iCurrentStepPrev = iCurrentStep;
                        iCurrentStep = iTmp;

                        if (dataGridView != null)
                        {
                            // Invalidating the view makes GridDataView_CustomDrawCell repaint both
                            // the new current row and the previous one.
                            dataGridView.Invalidate();

                            dataGridView.FocusedRowHandle = iTmp;
                            dataGridView.MakeRowVisible(iTmp);
                        }
                    }
                }
            }

            // The header grids are refreshed on every call that gets past the name check, whether
            // or not the step changed.
            UpdateHeaderGrids();
        }

        /// <summary>
        /// Enables and disables toolbar items from the selected test and the numSysSchState value,
        /// then sets the edit controls from CanEdit. Without a selection every action button is
        /// disabled. When the state channel cannot be read, all buttons except Edit keep their
        /// previous states.
        /// </summary>
        private void UpdateScheduleCtrlBar()
        {
            if (toolStripCboTests.SelectedIndex == -1)
            {
                // Without a selection, the combo box stays usable except while circuit tests are
                // shown, and the method returns before the edit controls are refreshed.
                toolStripCboTests.Enabled = !_ShowCircuitTest;
                toolStripBtnStart.Enabled = false;
                toolStripBtnStop.Enabled = false;
                toolStripBtnPause.Enabled = false;
                toolStripBtnResume.Enabled = false;
                toolStripBtnNextStep.Enabled = false;
                toolStripBtnGotoStep.Enabled = false;
                toolStripBtnEdit.Enabled = false;

                return;
            }

            double val = 0.0;

            //Get MasterScheduleStatus
            // -2 => Not Installed; 2 => Running

            short type = 0;
            double dVal = 0.0;
            // The master schedule status is read through the handle obtained in OnCreateControl;
            // the trailing numeric argument is passed as given.
            Shared.RDB.RDBRead(m_MSStatusHandle, ref dVal, ref type, (short)8);
            bool bMasterSchRunning = false;
            // Only an exact 2.0 counts as running. While it does, the buttons that states 2 and 3
            // would otherwise enable are switched off again.
            if (2.0 == dVal)
                bMasterSchRunning = true;

            if (Shared.RDB.RDBGetHandleRead("numSysSchState", "dEU", ref val) == 0)
            {
                int stat = (int)val;

                // 1 idle test not running
                // 2 running
                // 3 paused
                // 4 pausing
                // 5 stopping
                // 6 off-line loading
                // 7 stopped by on step time limit or
                //   completed by shutdown
                if (stat == 1)
                {
                    toolStripCboTests.Enabled = true;
                    toolStripBtnStart.Enabled = true;
                    toolStripBtnStop.Enabled = false;
                    toolStripBtnPause.Enabled = false;
                    toolStripBtnResume.Enabled = false;
                    toolStripBtnNextStep.Enabled = false;
                    toolStripBtnGotoStep.Enabled = false;
                }
                else if (stat == 2)
                {
                    toolStripCboTests.Enabled = false;
                    toolStripBtnStart.Enabled = false;
                    toolStripBtnStop.Enabled = true;
                    toolStripBtnPause.Enabled = true;
                    toolStripBtnResume.Enabled = false;
                    toolStripBtnNextStep.Enabled = true;
                    toolStripBtnGotoStep.Enabled = true;
                    // While a master schedule runs, states 2 and 3 leave Stop disabled, along with
                    // Pause for state 2 and Resume for state 3.
                    if (bMasterSchRunning)
                    {
                        toolStripBtnStop.Enabled = false;
                        toolStripBtnPause.Enabled = false;
                    }
                }
                else if (stat == 3)
                {
                    toolStripCboTests.Enabled = false;
                    toolStripBtnStart.Enabled = false;
                    toolStripBtnStop.Enabled = true;
                    toolStripBtnPause.Enabled = false;
                    toolStripBtnResume.Enabled = true;
                    toolStripBtnNextStep.Enabled = false;
                    toolStripBtnGotoStep.Enabled = false;

                    if (bMasterSchRunning)
                    {
                        toolStripBtnStop.Enabled = false;
                        toolStripBtnResume.Enabled = false;
                    }
                }
                else if (stat == 4)
                {
                    // States 4 to 7 disable only the combo box and Start; the other buttons keep
                    // whatever state the previous update left them in.
                    toolStripCboTests.Enabled = false;
                    toolStripBtnStart.Enabled = false;
                }
                else if (stat == 5)
                {
                    toolStripCboTests.Enabled = false;
                    toolStripBtnStart.Enabled = false;
                }
                else if (stat == 6)
                {
                    toolStripCboTests.Enabled = false;
                    toolStripBtnStart.Enabled = false;
                }
                else if (stat == 7)
                {
                    toolStripCboTests.Enabled = false;
                    toolStripBtnStart.Enabled = false;
                }
                else
                {
                    // Any state value outside 1–7 disables every action button but leaves the
                    // combo box enabled.
                    toolStripCboTests.Enabled = true;
                    toolStripBtnStart.Enabled = false;
                    toolStripBtnStop.Enabled = false;
                    toolStripBtnPause.Enabled = false;
                    toolStripBtnResume.Enabled = false;
                    toolStripBtnNextStep.Enabled = false;
                    toolStripBtnGotoStep.Enabled = false; 
                }
            }

            // The edit controls are updated on every call that has a selection. The context-menu
            // item's visibility is changed only when it differs from the permission, so the bar
            // item is not reassigned needlessly.
            bool enableEdit = CanEdit;
            toolStripBtnEdit.Enabled = enableEdit;
            if ((menuEdit.Visibility == BarItemVisibility.Always) != (enableEdit))
            {
                menuEdit.Visibility = enableEdit ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
        }

        #region Tool Tips
        /// <summary>
        /// Builds a tooltip for the matrix cell under the mouse. The page is looked up by
        /// strCurTabName. Tooltips come from the column's stored tooltip list, indexed by step
        /// minus 1, with "%&lt;channel&gt;%" placeholders replaced by channel values. Columns of
        /// other types instead look up the cell's own text as a channel.
        /// </summary>
        private void toolTipCtrl_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            ToolTipControlInfo info = null;
            // Hit positions are always worked out against dataGridView, the first matrix view.
            GridHitInfo hitInfo = dataGridView.CalcHitInfo(e.ControlMousePosition);

            // Verify the RowCell element
            if (hitInfo.InRowCell)
            {
                // Obtain the hit column and row
                int columnHandle = hitInfo.Column.ColumnHandle;
                int rowHandle = hitInfo.RowHandle;

                // Row handle 0 is the units row, which has no tooltip.
                if (rowHandle == 0)
                    return;

                // find the page
                SchedulePage page = null;
                string strTooltip = "";

                int pagecount = schdata.aryPages.Count;
                for (int i = 0; i < pagecount; i++)
                {
                    if (schdata.aryPages[i].PageType == "MATRIX")
                    {
                        if (schdata.aryPages[i].PageName == strCurTabName)
                        {
                            page = schdata.aryPages[i];
                            break;
                        }
                    }
                }

                if (page == null)
                    return;

                // Hidden columns still count here, because the column handle indexes the page's
                // columns directly.
                if (columnHandle >= page.aryCols.Count)
                    return;

                if (page.aryCols[columnHandle].Type == "EOS")
                {
                    strTooltip = page.aryCols[columnHandle].tooltips[rowHandle -1];
                    if (strTooltip.Length > 0)
                    {
                        // Placeholders are replaced one at a time until no "%<" remains. For
                        // example, "Limit %<Vmax>%" becomes "Limit " followed by the value
                        // BcTS.GetCellChannelValue returns for "Vmax" on the current circuit.
                        int idx = strTooltip.IndexOf("%<");

                        while (idx != -1)
                        {
                            int idxend = strTooltip.IndexOf(">%");

                            String strChan = strTooltip.Substring(idx + 2, idxend - idx - 2);

                            string strVal = BcTS.GetCellChannelValue(strChan, _CircuitIndex);

                            strChan = "%<" + strChan + ">%";

                            strTooltip = strTooltip.Replace(strChan, strVal);

                            idx = strTooltip.IndexOf("%<");
                        }
                    }
                }
                else if ((page.aryCols[columnHandle].Type == "JUMPTO") || (page.aryCols[columnHandle].Type == "JUMPS") || (page.aryCols[columnHandle].Type.IndexOf("JUMPCOUNTER") == 0))
                {
                    strTooltip = page.aryCols[columnHandle].tooltips[rowHandle -1];
                    int idx = strTooltip.IndexOf("%<");
                    while (idx != -1)
                    {
                        int idxend = strTooltip.IndexOf(">%");

                        String strChan = strTooltip.Substring(idx + 2, idxend - idx - 2);

                        string strVal = BcTS.GetCellChannelValue(strChan, _CircuitIndex);

                        // The JUMPCOUNTER placeholder is filled from the grid instead of a
                        // channel: from two columns to the right for JUMPTO, one column to the
                        // right for JUMPS, and the hovered cell itself for the JUMPCOUNTER types.
                        if (String.Compare(strChan, "JUMPCOUNTER") == 0)
                        {
                            if (page.aryCols[columnHandle].Type == "JUMPTO")
                            {
                                strVal = dataGridView.GetRowCellValue(rowHandle, dataGridView.Columns[columnHandle + 2]).ToString();
                            }
                            else if (page.aryCols[columnHandle].Type == "JUMPS")
                            {
                                strVal = dataGridView.GetRowCellValue(rowHandle, dataGridView.Columns[columnHandle + 1]).ToString();
                            }
                            else
                            {
                                strVal = dataGridView.GetRowCellValue(rowHandle, hitInfo.Column).ToString();
                            }
                        }

                        strChan = "%<" + strChan + ">%";

                        strTooltip = strTooltip.Replace(strChan, strVal);

                        idx = strTooltip.IndexOf("%<");
                    }
                }
                else if (page.aryCols[columnHandle].Type == "CAPACITY")
                {
                    // Capacity columns show their stored tooltip as is, without any placeholder
                    // replacement.
                    strTooltip = page.aryCols[columnHandle].tooltips[rowHandle - 1];
                }
                else
                {
                    // For any other column type, the displayed cell text is treated as a channel
                    // name and its value becomes the tooltip.
                    strTooltip = BcTS.GetCellChannelValue(dataGridView.GetRowCellValue(rowHandle, hitInfo.Column).ToString(), _CircuitIndex);
                }

                // Pass the ToolTip information to the XtraGrid
                info = new ToolTipControlInfo(hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString(), strTooltip);
            }

            // The tooltip key joins the hit-test kind with the row handle, so moving to another
            // row produces a new tooltip.
            if (info != null)
                e.Info = info;
        }
        #endregion

        #region Header Grids
        /// <summary>
        /// Builds the left header grid with four columns and one empty row. UpdateHeaderGrids
        /// writes to these columns by index: 0 for the schedule name, 1 for the battery spec or
        /// MID, 2 for the circuit or project folder, and 3 for the data file.
        /// </summary>
        public void CreateHeaderSchInfoGrid()
        {
            // create the grid control
            GridControl gridControl = new GridControl();
            schInfoGridView = new GridView();

            // set docking properties
            gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            gridControl.ViewCollection.Add(schInfoGridView);
            gridControl.MainView = schInfoGridView;
            gridControl.LookAndFeel.UseDefaultLookAndFeel = false;
            gridControl.LookAndFeel.SkinName = "VS2010";

            // set grid view properties
            SetGridViewProperties(ref schInfoGridView, true);

            tableLayout.Controls.Add(gridControl, 0, 0);
            
            GridColumn column = schInfoGridView.Columns.Add();
            SetGridColumnProperties(ref column, PanelsResources.SCHEDULE_VIEWER_SCHEDULENAME, PanelsResources.SCHEDULE_VIEWER_SCHEDULENAME, true);

            column = schInfoGridView.Columns.Add();
            // On BcTS solutions the second and third captions describe the battery and the
            // circuit; elsewhere they describe the MID and the project folder. The data written to
            // them follows _CircuitIndex, not this choice.
            if (bBcTS)
                SetGridColumnProperties(ref column, PanelsResources.SCHEDULE_VIEWER_BATTSPEC, PanelsResources.SCHEDULE_VIEWER_BATTSPEC, true);
            else
                SetGridColumnProperties(ref column, PanelsResources.SCHEDULE_VIEWER_MID, PanelsResources.SCHEDULE_VIEWER_MID, true);

            column = schInfoGridView.Columns.Add();
            if (bBcTS)
                SetGridColumnProperties(ref column, PanelsResources.SCHEDULE_VIEWER_CIRCUIT, PanelsResources.SCHEDULE_VIEWER_CIRCUIT, true);
            else
                SetGridColumnProperties(ref column, PanelsResources.SCHEDULE_VIEWER_PROJ_FOLDER, PanelsResources.SCHEDULE_VIEWER_PROJ_FOLDER, true);

            column = schInfoGridView.Columns.Add();
            SetGridColumnProperties(ref column, PanelsResources.SCHEDULE_VIEWER_DATAFILE, PanelsResources.SCHEDULE_VIEWER_DATAFILE, true);


            // create data table
            DataTable dt = new DataTable();
            for (int i = 0; i < schInfoGridView.Columns.Count; i++)
            {
                dt.Columns.Add(schInfoGridView.Columns[i].ToString());
            }
            // The single empty row is what SetRowCellValue(0, …) writes into later; the header
            // grids are never given more rows.
            DataRow dr = dt.NewRow();
            dt.Rows.Add(dr);

            // set datasource
            gridControl.DataSource = dt;
        }

        /// <summary>
        /// Builds the right header grid. UpdateHeaderGrids fills its columns by index: 0 step, 1
        /// step time, 2 test time, 3 step time left, 4 status.
        /// </summary>
        public void CreateHeaderSchStepGrid()
        {
            // create the grid control
            GridControl gridControl = new GridControl();
            schStepGridView = new GridView();
            
            // set docking properties
            gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            gridControl.ViewCollection.Add(schStepGridView);
            gridControl.MainView = schStepGridView;
            gridControl.LookAndFeel.UseDefaultLookAndFeel = false;
            gridControl.LookAndFeel.SkinName = "VS2010";

            // set grid view properties
            SetGridViewProperties(ref schStepGridView, true);

            tableLayout.Controls.Add(gridControl, 1, 0);

            GridColumn column = schStepGridView.Columns.Add();
            SetGridColumnProperties(ref column, PanelsResources.SCHEDULE_VIEWER_STEPNUMBER, PanelsResources.SCHEDULE_VIEWER_STEPNUMBER, true);

            column = schStepGridView.Columns.Add();
            SetGridColumnProperties(ref column, PanelsResources.SCHEDULE_VIEWER_STEPTIME, PanelsResources.SCHEDULE_VIEWER_STEPTIME, true);

            column = schStepGridView.Columns.Add();
            SetGridColumnProperties(ref column, PanelsResources.SCHEDULE_VIEWER_TESTTIME, PanelsResources.SCHEDULE_VIEWER_TESTTIME, true);

            column = schStepGridView.Columns.Add();
            SetGridColumnProperties(ref column, PanelsResources.SCHEDULE_VIEWER_STEPTIMELEFT, PanelsResources.SCHEDULE_VIEWER_STEPTIMELEFT, true);

            column = schStepGridView.Columns.Add();
            SetGridColumnProperties(ref column, PanelsResources.SCHEDULE_VIEWER_STATUS, PanelsResources.SCHEDULE_VIEWER_STATUS, true);


            // create data table
            DataTable dt = new DataTable();
            for (int i = 0; i < schStepGridView.Columns.Count; i++)
            {
                dt.Columns.Add(schStepGridView.Columns[i].ToString());
            }
            DataRow dr = dt.NewRow();
            dt.Rows.Add(dr);

            // set datasource
            gridControl.DataSource = dt;
        }

        /// <summary>
        /// Fills both header grids from channels: circuit-indexed channels such as vsBattID[n] when
        /// _CircuitIndex is set, and system channels otherwise. One StringBuilder is reused for
        /// every string read, and the return codes of the reads are not checked.
        /// </summary>
        public void UpdateHeaderGrids()
        {
            // update data for header grid 1
            string strMID = "";

            StringBuilder sStringBuilder = new StringBuilder(128);

            if (_CircuitIndex != -1)
            {             
                Shared.RDB.RDBGetHandleRead("vsBattID[" + _CircuitIndex.ToString() + "]", "String Value", sStringBuilder);
            }
            else
            {
                Shared.RDB.RDBGetHandleRead("vsSysSchMID", "String Value", sStringBuilder);
            }

            strMID = sStringBuilder.ToString();             
          
            schInfoGridView.SetRowCellValue(0, schInfoGridView.Columns[1], strMID);

            // update data for header grid 2
            string strCircuitTest = "";

            if (_CircuitIndex != -1)
            {
                // In circuit mode this cell shows the circuit ID from BcTS with the index in
                // parentheses, for example "ID (3)".
                strCircuitTest = BcTS.GetCircuitIDFromIndex(_CircuitIndex) + " (" + _CircuitIndex.ToString() + ")";
            }
            else
            {
                Shared.RDB.RDBGetHandleRead("vsSysProjectFolder", "String Value", sStringBuilder);
                strCircuitTest = sStringBuilder.ToString();
            }
            schInfoGridView.SetRowCellValue(0, schInfoGridView.Columns[2], strCircuitTest);

            // update datafile
            string strDataFile = "";

            if (_CircuitIndex != -1)
            {
                Shared.RDB.RDBGetHandleRead("vsDataFile[" + _CircuitIndex.ToString() + "]", "String Value", sStringBuilder);
            }
            else
            {
                Shared.RDB.RDBGetHandleRead("vsSysSchDataFile", "String Value", sStringBuilder);
            }

            strDataFile = sStringBuilder.ToString();             

            schInfoGridView.SetRowCellValue(0, schInfoGridView.Columns[3], strDataFile);

            // update data for header grid 3
            string strStep = "";
            double dTemp = 0.0;
            Shared.RDB.RDBGetHandleRead(schdata.strStepChan, "dEU", ref dTemp);
            // A step of 0 or less is shown as an empty cell rather than as "0".
            if (dTemp > 0)
                strStep = Convert.ToInt32(dTemp).ToString();
            else
                strStep = "";
            schStepGridView.SetRowCellValue(0, schStepGridView.Columns[0], strStep);

            if (_CircuitIndex != -1)
            {
                Shared.RDB.RDBGetHandleRead("StepTimer[" + _CircuitIndex.ToString() + "]", "dEU", ref dTemp);
            }
            else
            {
                Shared.RDB.RDBGetHandleRead("timSysTestOnStep", "dEU", ref dTemp);
            }

            // All three timers are formatted with BcTS.GetTimeFormat using 0 decimals. dTemp is
            // reused, so each read overwrites the previous timer's value.
            string strSTime = BcTS.GetTimeFormat(dTemp, 0);
            
            schStepGridView.SetRowCellValue(0, schStepGridView.Columns[1], strSTime);

            if (_CircuitIndex != -1)
            {
                Shared.RDB.RDBGetHandleRead("TestTimer[" + _CircuitIndex.ToString() + "]", "dEU", ref dTemp);
            }
            else
            {
                Shared.RDB.RDBGetHandleRead("timSysTest", "dEU", ref dTemp);
            }

            string strSTCompleted = BcTS.GetTimeFormat(dTemp, 0);

            schStepGridView.SetRowCellValue(0, schStepGridView.Columns[2], strSTCompleted);

            if (_CircuitIndex != -1)
            {
                Shared.RDB.RDBGetHandleRead("StepTimeLeft[" + _CircuitIndex.ToString() + "]", "dEU", ref dTemp);
            }
            else
            {
                Shared.RDB.RDBGetHandleRead("timSysStepLeft", "dEU", ref dTemp);
            }

            string strSTRemaining = BcTS.GetTimeFormat(dTemp, 0);

            schStepGridView.SetRowCellValue(0, schStepGridView.Columns[3], strSTRemaining);

            if (_CircuitIndex != -1)
            {
                Shared.RDB.RDBGetHandleRead("vsCctStatus[" + _CircuitIndex.ToString() + "]", "String Value", sStringBuilder);
            }
            else
            {
                Shared.RDB.RDBGetHandleRead("vsSysSchState", "String Value", sStringBuilder);
            }

            string strStat = sStringBuilder.ToString();             
            
            schStepGridView.SetRowCellValue(0, schStepGridView.Columns[4], strStat);

        }
        #endregion

        /// <summary>
        /// Writes one value into a matrix or list grid page found by name, ignoring case. Row and
        /// column are 1-based; row 0 or -1 fills the whole column, skipping the units row on matrix
        /// pages. Pages of other types, unknown pages and out-of-range positions are ignored.
        /// </summary>
        public void SetCell(string strPageName, int row, int col, string strValue)
        {
            GridView view = null;
            int offset = 0;

            // find the page
            int pagecount = schdata.aryPages.Count;
            for (int i = 0; i < pagecount; i++)
            {
                if (String.Compare(schdata.aryPages[i].PageName, strPageName, true) == 0)
                {
                    if (schdata.aryPages[i].PageType == "MATRIX")
                    {
                        // The grid is found through the tab at the same index as the page, which
                        // relies on LoadSchedule adding exactly one tab per page in aryPages
                        // order.
                        GridControl grid = SchTabCtrl.TabPages[i].Controls.OfType<GridControl>().FirstOrDefault();
                        view = (grid != null) ? grid.MainView as GridView : null;
                        // Matrix row handle 0 is the units row, so step rows are shifted by 1.
                        offset = 1;
                        break;
                    }
                    else if (schdata.aryPages[i].PageType == "LIST")
                    {
                        GridControl grid = SchTabCtrl.TabPages[i].Controls.OfType<GridControl>().FirstOrDefault();
                        view = (grid != null) ? grid.MainView as GridView : null;
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            if (view == null)
            {
                return;
            }

            // For example, a matrix page with 10 steps has RowCount 11: row 10 is accepted and row
            // 11 is rejected because 11+1 > 11. Column 0 and columns beyond the column count are
            // rejected as well.
            if (row < -1 || (row + offset) > view.RowCount || col <= 0 || col > view.Columns.Count)
            {
                return;
            }

            if (row == -1 || row == 0)
            {
                // Bulk writes start at offset, so a matrix page's units row is never overwritten.
                for (int i = offset; i < view.RowCount; i++)
                {
                    view.SetRowCellValue(i, view.Columns[col - 1], strValue);
                }
            }
            else
            {
                // Row r is written at handle r+offset-1, so on a matrix page row 3 lands at handle
                // 3, and on a list page at handle 2.
                view.SetRowCellValue(row + offset - 1, view.Columns[col - 1], strValue);
                view.MakeRowVisible(row + offset);
            }
        }
        #endregion

        /// <summary>
        /// On non-BcTS solutions, closing a viewer whose schedule is named in the schedule name
        /// channel asks for confirmation while that schedule is in state 1, 2 or 3, and No cancels
        /// the close. A close requested by $HideSchedule skips the prompt once. Every close that is
        /// not cancelled announces itself with $SCHEXIT.
        /// </summary>
        private void ParentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!Shared.INI.IsSolutionBcTS())
            {
                StringBuilder strCurrSch = new StringBuilder(128);
                if (Shared.RDB.RDBGetHandleRead(schdata.strSchNameChan, "String Value", strCurrSch) == 0)
                {
                    string text = schdata.GetScheduleName(strCurrSch.ToString());
                    string strTmp = schdata.GetScheduleName(ScheduleFile);
                    if (string.Compare(text, strTmp, true) == 0)
                    {
                        // The no-prompt flag is consumed here, so only the close that set it skips
                        // the prompt.
                        if (bCloseNoPrompt)
                        {
                            bCloseNoPrompt = false;
                        }
                        else
                        {
                            double val = 0.0;
                            if (Shared.RDB.RDBGetHandleRead("numSysSchState", "dEU", ref val) == 0)
                            {
                                int stat = (int)val;

                                if (stat == 1 || stat == 2 || stat == 3)
                                {
                                    if (XtraMessageBox.Show(string.Format(PanelsResources.SCHEDULE_VIEWER_NO_CLOSE, text), PanelsResources.SCHEDULE_VIEWER, MessageBoxButtons.YesNo) == DialogResult.No)
                                    {
                                        e.Cancel = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // When the close has been cancelled, whether here or by another handler, no exit
            // message is sent.
            if (e.Cancel)
                return;

            String strTemp = "$SCHEXIT;" + schdata.GetScheduleName(ScheduleFile);
            Mailbox.Send(strMailslotSentBy, "Softpanel", strTemp);
        }

        private void SchTabCtrl_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
        {
            // The name is taken from the page being switched to and used by the tooltip handler to
            // find that page's columns.
            strCurTabName = e.Page.Text;
        }

        private void ScheduleViewerPanel_Load(object sender, EventArgs e)
        {
            // The controls are restacked once the panel loads, because the designer positions do
            // not account for toolbar visibility.
            PositionPanelControls();
        }

        /// <summary>
        /// Fills the combo box with the .sc2 files under the schedule folder that are not excluded
        /// and match CtrlBarFileFilter. Files in subfolders are listed as "Folder\Name" using only
        /// their first folder level. "Components" folders and excluded names are skipped, and the
        /// box is resized to the widest entry.
        /// </summary>
        private void FillTestComboBox()
        {
            toolStripCboTests.Items.Clear();
            // The base path is used exactly as the INI value gives it, so an unexpanded
            // "$SUPPORTDIR" usually fails Directory.Exists and the list stays empty.
            string schedulePath = Shared.INI.Read("TableFilePath", "$SUPPORTDIR\\Schedules\\");

            // This counts the segments of the root path. For example, "C:\S\Schedules\" splits
            // into "C:", "S", "Schedules" and "", which is 4 segments. A missing trailing
            // backslash is added before counting.
            int baseRootLevels = (schedulePath.TrimEnd(new char[] { '\\' }) + "\\").Split(new char[] { '\\' }).Length;

            //Get .sc2 files from folder and subfolders
            List<string> schfilelist = new List<string>();
            if (Directory.Exists(schedulePath))
            {
                schfilelist = Directory.GetFiles(schedulePath, "*.sc2", SearchOption.AllDirectories).ToList();
            }

            //Get Maximmum length of list
            Label tmplabel = new Label();
            // The widest PreferredWidth of a hidden label holding each item's text becomes the
            // combo width; with no items the width is 0.
            int width = 0;

            //Check filter
            String filter = CtrlBarFileFilter;
            string path = "";
            String name = filter;
            // For example, the filter "Sub*\Cyc*.sc2" splits into the folder pattern "Sub*" and
            // the name pattern "Cyc*.sc2", and the extension is then removed from the name
            // pattern. A filter with no backslash is a name pattern only.
            int idx = filter.LastIndexOf("\\");
            if (idx != -1)
            {
                path = filter.Substring(0, idx);
                name = filter.Substring(idx + 1);
            }

            if (name.Length > 4 && name.Substring(name.Length - 4).ToLower() == ".sc2")
                name = name.Substring(0, name.Length - 4);

            foreach (string strResult in schfilelist)
            {
                string strFile = Path.GetFileNameWithoutExtension(strResult);
                String matchname = strFile;

                // Exclusion compares the file name without extension against ScheduleFolders.xml
                // entries, ignoring case.
                if (IsExcludedSc2File(strFile))
                    continue;

                string[] curpath = strResult.Split(new char[] { '\\' });
                string subpath = "";
                // For example, with root "C:\S\Schedules\" (4 levels), "C:\S\Schedules\A.sc2"
                // splits into 4 parts and is treated as top-level. "C:\S\Schedules\Sub\Deep\B.sc2"
                // splits into 6 parts, its subpath is "Sub", and it is listed as "Sub\B".
                if (curpath.Length > baseRootLevels)
                {
                    subpath = curpath[baseRootLevels - 1];
                    if (String.Compare(subpath, "Components", true) == 0)
                    {
                        continue;
                    }
                    //Filter
                    else if (path.Length == 0 && name.Length > 0)
                    {
                        // A name-only filter lists top-level files only, so every subfolder file
                        // is skipped.
                        continue;
                    }
                    else if (path.Length > 0)
                    {
                        String psfilter = path;
                        // A leading backslash on the folder pattern is dropped before matching, so
                        // "\Sub*" and "Sub*" behave the same.
                        if (psfilter.Substring(0, 1) == "\\")
                        {
                            psfilter = psfilter.Substring(1);
                        }
                        try
                        {
                            // "*" becomes ".*", and the pattern is anchored at both ends and
                            // ignores case. Other characters match only themselves.
                            Boolean bPathCondition = Regex.IsMatch(subpath, "^" + Regex.Escape(psfilter).Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase);
                            if (!bPathCondition)
                            {
                                continue;
                            }
                        }
                        catch (Exception )
                        {
                            //Invalid file name
                            return;
                        }                        
                    }

                    // Subfolder files are listed with their first folder level; top-level files
                    // are listed by bare name.
                    strFile = subpath + "\\" + strFile;
                }
                else if (path.Length > 0 && path != "*")
                {
                    // A folder pattern other than "*" limits the list to subfolder files, so
                    // top-level files are skipped.
                    continue;
                }

                if (subpath.Length==0 && path.Length > 0 && path != "*")
                    continue;
                
	            // The name pattern is matched against the bare file name, without the folder
	            // prefix, using the same "*" expansion as the folder pattern.
	            if (name.Length > 0)
	            {
                    //Test Name
                    Boolean bNameCondition = Regex.IsMatch(matchname, "^" + Regex.Escape(name).Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase);
                    if (!bNameCondition)
                    {
                        continue;
                    }
	            }

                toolStripCboTests.Items.Add(strFile);

                tmplabel.Text = strFile;
                if (tmplabel.PreferredWidth > width)
                    width = tmplabel.PreferredWidth;
            }

            tmplabel.Dispose();
            toolStripCboTests.Width = width;

            // After the list is rebuilt, the item for the loaded schedule is selected again, if it
            // is still listed.
            UpdateTestComboBox();
        }

        /// <summary>
        /// Selects the first combo item whose text, after removing everything up to and including
        /// its first backslash, equals the loaded schedule's name, ignoring case. Assigning a
        /// different index raises SelectedIndexChanged, which reloads the schedule from that item;
        /// assigning the index already selected raises nothing.
        /// </summary>
        private void UpdateTestComboBox()
        {
            // With no schedule loaded the selection is left as it is.
            if (ScheduleFile == "")
                return;

            string strPathName = schdata.GetScheduleName(ScheduleFile);

            for (int i = 0; i < toolStripCboTests.Items.Count; i++)
            {
                string strName = toolStripCboTests.Items[i].ToString();

                int idx = strName.IndexOf("\\");
                if (idx != -1)
                {
                    strName = strName.Substring(idx + 1);
                }

                if (String.Compare(strName, strPathName, true) == 0)
                {
                    toolStripCboTests.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Selecting an item sets ScheduleFile to the item text, including any "Folder\" prefix,
        /// which reloads the schedule. The same text is then written to the schedule name channel,
        /// which UpdateScheduleData and FormClosing compare against later.
        /// </summary>
        private void toolStripCboTests_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScheduleFile = toolStripCboTests.Text.ToString();
            Shared.RDB.RDBGetHandleWriteStr(schdata.strSchNameChan, toolStripCboTests.Text.ToString());
        }

        #region Excluded Schedule File Helper functions
        /// <summary>
        /// Returns the trimmed text of every Schedule element in ScheduleFolders.xml inside the
        /// schedule folder, or an empty array when the file does not exist. A malformed file makes
        /// Load throw, which escapes into the constructor.
        /// </summary>
        private string[] GetExcludedScheduleFiles()
        {
            string strExcludeXmlFilename = Shared.INI.Read("TableFilePath", "$SUPPORTDIR\\Schedules\\") + "\\ScheduleFolders.xml";
            if (!File.Exists(strExcludeXmlFilename))
                return new string[0];

            //file exists, so we need to figure out which files are excluded.
            XmlDocument xmlDoc = new XmlDocument();
            // With no XmlResolver, the document loads without resolving any external resources it
            // refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(strExcludeXmlFilename);

            XmlNodeList nodelist = xmlDoc.GetElementsByTagName("Schedule");

            string[] filenames = new string[nodelist.Count];

            for (int i = 0; i < nodelist.Count; i++)
			{ 
                filenames[i] = nodelist[i].InnerText.Trim();
			}

            return filenames;
        }

        /// <summary>
        /// Matching is exact and ignores case; a name with an extension would not match a bare
        /// entry.
        /// </summary>
        private bool IsExcludedSc2File(string strFile)
        {
            for (int i = 0; i < lstExcludedSch.Length; i++)
			{
			    if (String.Compare(strFile, lstExcludedSch[i], true) == 0)
                {
                    return true;
                }
			}

            return false;
        }
        #endregion

        #region ToolBar Button
        /// <summary>
        /// Each control button starts a sequence on Data_Engine whose script name comes from the
        /// INI file, falling back to the default given here; only the script name is sent.
        /// </summary>
        private void toolStripBtnStart_Click(object sender, EventArgs e)
        {
            String strScript = Shared.INI.Read("ScheduleStartScript", "ScheduleStart");
            Mailbox.Send(strMailslotSentBy, "Data_Engine", "sequence start " + strScript);
        }

        private void toolStripBtnStop_Click(object sender, EventArgs e)
        {
            String strScript = Shared.INI.Read("ScheduleStopScript", "ScheduleStop");
            Mailbox.Send(strMailslotSentBy, "Data_Engine", "sequence start " + strScript);
        }

        private void toolStripBtnPause_Click(object sender, EventArgs e)
        {
            String strScript = Shared.INI.Read("SchedulePauseScript", "SchedulePause");
            Mailbox.Send(strMailslotSentBy, "Data_Engine", "sequence start " + strScript);
        }

        private void toolStripBtnResume_Click(object sender, EventArgs e)
        {
            String strScript = Shared.INI.Read("ScheduleResumeScript", "ScheduleResume");
            Mailbox.Send(strMailslotSentBy, "Data_Engine", "sequence start " + strScript);
        }

        private void toolStripBtnNextStep_Click(object sender, EventArgs e)
        {
            String strScript = Shared.INI.Read("ScheduleNextStepScript", "ScheduleNextStep");
            Mailbox.Send(strMailslotSentBy, "Data_Engine", "sequence start " + strScript);
        }

        private void toolStripBtnGotoStep_Click(object sender, EventArgs e)
        {

            // The Goto script starts only when the dialog returns OK, and the message carries only
            // the script name.
            ScheduleGotoStepDlg dlg = new ScheduleGotoStepDlg();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                String strScript = Shared.INI.Read("ScheduleGotoStepScript", "ScheduleGotoStep");
                Mailbox.Send(strMailslotSentBy, "Data_Engine", "sequence start " + strScript);
            }
        }
        #endregion

        #region Schedule File Watcher
        /// <summary>
        /// Changed events for the loaded schedule reload it, unless the file's write time equals
        /// lastRead. Created, deleted and renamed files rebuild the combo list instead. The watcher
        /// raises events on the UI thread, so retries here block the UI.
        /// </summary>
        private void ReloadSchList(object sender, FileSystemEventArgs e)
        {
            //Check to make sure the panel loaded correctly
            if (!IsHandleCreated)
            {
                return;
            }
            
            if (e.ChangeType == WatcherChangeTypes.Changed)
            {
                //inturrupted writes can cause the data in the file to no longer be good
                //so we need to know what file is being updated and reload as needed
                try
                {
                    // The loaded schedule is recognised by file name alone, so a same-named file
                    // in another folder also triggers a reload.
                    if (String.Compare(Path.GetFileNameWithoutExtension(e.FullPath), Path.GetFileNameWithoutExtension(this.ScheduleFile), true) == 0)
                    {
                        //we need to do 2 things.  We need to make sure we aren't being just spammed with the same updates
                        //also, we need to make sure that we reload with a delay since the file is most likely locked
                        
                        //Don't reload if we know it isn't new.
                        DateTime dt = File.GetLastWriteTime(e.FullPath);
                        if (dt != lastRead)
                        {
                            // Give the reload multiple chances to catch the queued data if reload failed
                            bool retLoad = LoadSchedule(ViewType);

                            // After a failed load, up to 10 more attempts are made one second
                            // apart, so a file that stays unreadable blocks the UI for about 10
                            // seconds across 11 loads.
                            int iReloadTries = 0;

                            while (!retLoad)
                            {
                                System.Threading.Thread.Sleep(1000);
                                retLoad = LoadSchedule(ViewType);

                                iReloadTries++;

                                if (iReloadTries > 9)
                                    break;
                            }

                            // The event's write time is stored even when every retry failed, so
                            // further events for that same write are ignored.
                            lastRead = dt;
                        }
                    }
                }
                catch (Exception )
                {
                    //An error has occured, but nothing we can really do, so just eat it.
                }
            }
            else
            {
                // The combo list is rebuilt and the selection is matched to the loaded schedule
                // again; any exception here is not caught.
                FillTestComboBox();
                UpdateTestComboBox();
            }
        }
        #endregion

        #region Pop-up Menu and PreView
        private void toolStripBtnEdit_Click(object sender, EventArgs e)
        {
            Edit();
        }
        /// <summary>
        /// Editing is blocked in design mode and when CanEdit is false. Otherwise the schedule's
        /// full path is resolved through schdata using its ScheduleType, and the file is opened
        /// through SolutionBuilderLock with the parent form as owner.
        /// </summary>
        private void Edit()
        {
            if (Shared.AppInfo.DesignMode)
            {
                return; 
            }
            if (!CanEdit)
            {
                return;
            }
            String strSchFilePathName = schdata.GetScheduleFilePath(ScheduleFile, schdata.ScheduleType);
            Shared.SolutionBuilderLock.EditFile(this.ParentForm, strSchFilePathName);
        }

        private void menuEdit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Edit();
        }

        private void popupMenu1_BeforePopup(object sender, CancelEventArgs e)
        {
            // The context menu never opens in design mode. The preview item is shown only when
            // schdata reports that the loaded schedule can be previewed.
            if (Shared.AppInfo.DesignMode)
            {
                e.Cancel = true;
                return;
            }
            if (schdata.CanPreview())
                menuPreview.Visibility = BarItemVisibility.Always;
            else
                menuPreview.Visibility = BarItemVisibility.Never;
        }

        /// <summary>
        /// Feeds one row per step into a preview form and shows it modally. Set and rate values are
        /// always read, while capacity and dwell time are read only when GetPreviewPage found those
        /// columns. A null page means there is nothing to preview.
        /// </summary>
        private void menuPreview_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            int setCol = -1;
            int rateCol = -1;
            int capacityCol = -1;
            int dwellTimeCol = -1;

            SchedulePage page = schdata.GetPreviewPage(ref setCol, ref rateCol, ref capacityCol, ref dwellTimeCol);

            if (page == null)
                return;

            SchedulePreviewForm sPreviewController = new SchedulePreviewForm();
            sPreviewController.ScheduleName = schdata.ScheduleFileName;

            // The number of rows comes from the set column, and the other columns are indexed with
            // the same row numbers.
            for (int i = 0; i < page.aryCols[setCol].values.Count; i++)
            {
                string strSet = page.aryCols[setCol].values[i];
                string strRate = page.aryCols[rateCol].values[i];
                string strCapacity = "";
                string strDwellTime = "";

                // A column index of -1 means the column is absent, and an empty string is passed
                // in its place.
                if (capacityCol == -1)
                    strCapacity = "";
                else
                    strCapacity = page.aryCols[capacityCol].values[i];

                if (dwellTimeCol == -1)
                    strDwellTime = "";
                else
                    strDwellTime = page.aryCols[dwellTimeCol].values[i];

                sPreviewController.AddScheduleStepData(strSet, strRate, strCapacity, strDwellTime);
            }
            // Chart data is generated only after every step has been added, and then the form is
            // shown modally over this panel.
            sPreviewController.GenerateChartData();
            sPreviewController.ShowDialog(this);
        }
        #endregion
    }
}
