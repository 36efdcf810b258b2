/*
 * Hosts a grid panel that lists test circuits, shows per-row action buttons (check, start, stop,
 * pause, next, details, select test request, scan, view test) and reacts to text commands from the
 * console message router. The constructor reads settings from INI and the RDB, builds the grid
 * helpers and creates one pair of button editors per action, an active one and a disabled one.
 * Router commands name a circuit by number or by ID. They are resolved to a row index in
 * aryCirData, and GridButtonClicked then runs as if the user had pressed that row's button.
 * Appearance properties mark the panel dirty so its settings get saved, and two entry points in
 * schedulesupp.dll export and import BMS mapping files per circuit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Console;
using Console.Shared;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace Panels.BRIRIBEX
{
    [ConsolePanel]
    [SingleInstance(true)]
    [DisplayNameLocalized(typeof(Resource1), "CIRCUIT_MONITOR")]
    public partial class CircuitMonitorPanel : ConsoleGridBase, IXmlNodeSerialize, IConsolePanel, IAutomationSupport
    {
        //TestRequest自動選取資料庫，為了可以顯示在BTSAPP正確的位置
        const string _cstrTRChanName = "vsSysLXSched_TR";
        #region "Private Variables"
        //Control attributes
        private Color _GroupLabelForeColor = Color.White;
        private Color _GroupLabelBackColor = Color.DarkGray;
        private Color _SlaveCirForeColor = Color.White;
        private Color _SlaveCirBackColor = Color.LightGray;
        /// <summary>
        /// A new bold Font built from Defaults.DefaultFont, owned by this panel and used as the
        /// default group label font until the GroupLabelFont property replaces it.
        /// </summary>
        private Font _GroupLabelFont = new Font(Defaults.DefaultFont, FontStyle.Bold);
        private bool _ShowSelectTRCol = false;
        private bool _DisableManualControl = false;
        private bool _ShowScanCol;
        private bool _ReadOnly;
        private int BTN_START = 0;
        private int BTN_STOP = 1;
        private int BTN_PAUSE = 2;
        private int BTN_NEXT = 3;
        private int BTN_SELTR = 4;
        private int BTN_SCAN = 5;
        /// <summary>
        /// Sort direction for the grid's sort column, whose title is kept in strSortColTitle. It
        /// starts descending until toggled.
        /// </summary>
        private bool bSortAscending = false;
        private bool bStartCircuitThreadStarted = false;
        private bool bStopCirctuiBtnClicked = false;
        private string STATUS_RUNNING = "Running";
        private string STATUS_COMPLETE = "Complete";
        private string STATUS_FAULTED = "Faulted";
        private string STATUS_PAUSED = "Paused";
        private string STATUS_IDLE = "Idle";
        private string STATUS_STOPPED = "Stopped";
        private bool bHeaderChecked = false;
        private bool bSupervisorMode = false;

        //GRID support
        private System.Data.DataTable data = new System.Data.DataTable();
        private List<string> ColNames = new List<string>();
        /// <summary>
        /// Index fields here start at -1, the same value GetCircuitRowOnCircuitMonitor returns when
        /// no row matches.
        /// </summary>
        private int idxColMode = -1;
        private List<int> iRebuildBatteryList = new List<int>();
        private List<int> iRebuildTestList = new List<int>();
        private List<string> aryBattNames = new List<string>();
        private List<string> aryTestNames = new List<string>();
        private List<int> aryColWidth = new List<int>();
        private int idxPopupMenuRow = -1;

        //For Schedule Operator MSG support
        private string MailBoxSentBy = "CircuitMonitor";

        private string strSortColTitle = "";
        private string strDisplayLabelField = "Channel Name";
        /// <summary>
        /// Drives horizontal cell merging on gridView1. It is created in the constructor only after
        /// InitializeComponent, because it needs the grid view.
        /// </summary>
        private GridViewHoriztonalMerge GridMergeHandler;
        private List<MyMergedCellInfo> mergedCells = new List<MyMergedCellInfo>();
        private List<DevExpress.XtraEditors.Repository.RepositoryItemComboBox> aryTestCbos = new List<DevExpress.XtraEditors.Repository.RepositoryItemComboBox>();
        private List<string> aryDriverNames = new List<string>();

        /// <summary>
        /// Base folder for test request files, read from INI in the constructor and combined by
        /// GetTRFilePath.
        /// </summary>
        private string m_strLabSchedulerFolder;
        private EventWaitHandle _MSStartWait;
        /// <summary>
        /// Answer from the master schedule restart dialog. The constructor sets it to Cancel, so a
        /// waiter released without a real answer sees Cancel.
        /// </summary>
        private Console.MasterScheduleRestartDlg.RestartResult _MSStartResult;
        private bool _MSStartApplyAll;
        private bool _MSStartExiting;
        private CircuitMonitorTestFilter _TestFilters;
        private List<CI_CIRCUIT_CHAN> aryCirChan;
        /// <summary>
        /// aryCirData is indexed the same way as the grid rows: GetCircuitRowOnCircuitMonitor
        /// returns an index into this list, and OnMessage passes it straight to GridButtonClicked
        /// as the row.
        /// </summary>
        private List<CI_CIRCUIT_DATA> aryCirData;
        private List<CIRCUIT_MON_ROW> aryCirMonRows;
        private string _ID;
        //Control
        public CircuitMonitorDlg dlgCirMon;
        #region Controls
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnChecked;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnUnchecked;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnStart;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnStartDisabled;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnStop;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnStopDisabled;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnPause;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnPauseDisabled;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnNext;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnNextDisabled;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnDetails;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnDetailsDisabled;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnSelTR;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnSelTRDisabled;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnScan;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnScanDisabled;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnViewTest;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnViewTestDisabled;
        #endregion

        #endregion

        /// <summary>
        /// Test request files are stored per channel: LabScheduler folder, then "TestRequests",
        /// then the name read from the RDB channel, then the file name. The channel value lets the
        /// file be shown in the correct place in the BRIRIBEX app.
        /// </summary>
        private string GetTRFilePath(string strTRFileName)
        {
            // The channel is read from the RDB on every call, so a change to it affects the next
            // path built. Path.Combine skips an empty channel segment: folder "Lab", channel "A",
            // file "t.xml" gives "Lab\TestRequests\A\t.xml", and an empty channel gives
            // "Lab\TestRequests\t.xml".
            string strTRChan = RDB.RDBGetHandleReadStr(_cstrTRChanName);
            return System.IO.Path.Combine(m_strLabSchedulerFolder, "TestRequests", strTRChan, strTRFileName);
        }

        public CircuitMonitorPanel()
        {
            // The folder is read before InitializeComponent so it is set before any control code
            // can run.
            m_strLabSchedulerFolder = INI.Read("", "$SystemDir\\LabScheduler\\", "");
            // Manual reset, so once it is signalled every waiter is released until it is reset. It
            // starts unsignalled and with the Cancel result until a master schedule restart answer
            // arrives.
            _MSStartWait = new EventWaitHandle(false, EventResetMode.ManualReset);
            _MSStartResult = Console.MasterScheduleRestartDlg.RestartResult.Cancel;
            // The three circuit lists start empty rather than null, so loops over aryCirData.Count
            // in OnMessage and GetCircuitRowOnCircuitMonitor do nothing until data is loaded.
            aryCirChan = new List<CI_CIRCUIT_CHAN>();
            aryCirData = new List<CI_CIRCUIT_DATA>();
            aryCirMonRows = new List<CIRCUIT_MON_ROW>();
            _ID = "";

            // Must come before GridViewHoriztonalMerge and the OptionsView change below, since
            // both use gridView1.
            InitializeComponent();

            _TestFilters = CircuitMonitorTestFilter.Create(INI.Read(null, "$SUPPORTDIR", ""));
            
            // Read once here. It decides whether the RefreshBRIRIBEXLists message reloads the
            // supervisor test list or only sets rebuild flags.
            bSupervisorMode = INI.ReadBOOL("BRIRIBEXSupervisorMode", false, "");

            GridMergeHandler = new GridViewHoriztonalMerge(gridView1);
            gridView1.OptionsView.ShowVerticalLines = DefaultBoolean.False;

            float fFixtureLabelIndex = 0;
            // The label type comes back as a float and is cast to int to index RDB.LabelFields, so
            // 2.0 selects entry 2 and a fractional value is truncated. It starts at 0, so entry 0
            // is used if the read leaves the value unchanged.
            RDB.RDBGetHandleRead("voSysDisplayLabelType", "EU", ref fFixtureLabelIndex);
            strDisplayLabelField = RDB.LabelFields[(int)fFixtureLabelIndex];

            // Ten fixed column titles, in order: check, start, stop, pause, next, details, select
            // TR, scan, circuit ID and circuit index.
            ColNames.Add(Resource1.CIRMON_CHECK);
            ColNames.Add(Resource1.CIRMON_START);
            ColNames.Add(Resource1.CIRMON_DLG_STOP);
            ColNames.Add(Resource1.CIRMON_PAUSE);
            ColNames.Add(Resource1.CIRMON_NEXT);
            ColNames.Add(Resource1.CIRMON_DETAILS);
            ColNames.Add(Resource1.CIRMON_SELECT_TR);
            ColNames.Add(Resource1.CIRMON_SCAN);
            ColNames.Add(Resource1.CIRMON_CIRCUIT_ID);
            ColNames.Add(Resource1.CIRMON_CIRCUIT_INDEX);
            
            // The checked and unchecked editors pass false, so they get no ButtonClick handler.
            // Toggling goes through their Click event to OnCircuitCheck_Clicked instead.
            cellBtnChecked = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnChecked, Resource1.Checked, "", false);
            cellBtnChecked.Click += OnCircuitCheck_Clicked;

            cellBtnUnchecked = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnUnchecked, Resource1.Unchecked, "", false);
            cellBtnUnchecked.Click += OnCircuitCheck_Clicked;

            cellBtnStart = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnStart, Resource1.CircuitStart, Resource1.CIRMON_START, true);
            // The disabled start, stop, pause and next editors pass false, so pressing them raises
            // nothing. The details, select TR, scan and view test disabled editors further down
            // pass true, so their clicks still reach OnCircuitButton_Clicked and only the image
            // differs.
            cellBtnStartDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnStartDisabled, Resource1.CircuitStartDisabled, Resource1.CIRMON_START, false);

            cellBtnStop = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnStop, Resource1.CircuitStop, Resource1.CIRMON_DLG_STOP, true);

            cellBtnStopDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnStopDisabled, Resource1.CircuitStopDisabled, Resource1.CIRMON_DLG_STOP, false);

            cellBtnPause = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnPause, Resource1.CircuitPause, Resource1.CIRMON_PAUSE, true);
            cellBtnPauseDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnPauseDisabled, Resource1.CircuitPauseDisabled, Resource1.CIRMON_PAUSE, false);

            cellBtnNext = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnNext, Resource1.CircuitNext, Resource1.CIRMON_NEXT, true);
            cellBtnNextDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnNextDisabled, Resource1.CircuitNextDisabled, Resource1.CIRMON_NEXT, false);

            cellBtnDetails = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnDetails, Resource1.CircuitDisplay, Resource1.CIRCUIT_MONITOR_DLG, true);
            cellBtnDetailsDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnDetailsDisabled, Resource1.CircuitDisplayDisabled, Resource1.CIRCUIT_MONITOR_DLG, true);

            cellBtnSelTR = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnSelTR, Resource1.SelectTR, Resource1.CIRMON_SELTR, true);
            cellBtnSelTRDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnSelTRDisabled, Resource1.SelectTRDisabled, Resource1.CIRMON_SELTR, true);

            cellBtnScan = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnScan, Resource1.BarCode, Resource1.CIRMON_SCAN_TT, true);
            cellBtnScanDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnScanDisabled, Resource1.BarCodeDisabled, Resource1.CIRMON_SCAN_TT, true);

            cellBtnViewTest = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnViewTest, Resource1.CircuitViewTest, Resource1.CIRMON_VIEW_TEST, true);
            cellBtnViewTestDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            SetButtonProperty(ref cellBtnViewTestDisabled, Resource1.CircuitViewTestDisabled, Resource1.CIRMON_VIEW_TEST, true);
        }

        /// <summary>
        /// Turns a button editor into an icon-only, read-only cell by reusing its first button.
        /// Each call adds another ButtonClick subscription when bEnable is true, so it should be
        /// called only once per editor or clicks would be handled twice.
        /// </summary>
        private void SetButtonProperty(ref DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit btn, Bitmap image, string strTooltip, bool bEnable)
        {
            btn.Buttons[0].Kind = ButtonPredefines.Glyph;
            // The image is cleared before the style changes and set again below, so the glyph is
            // placed with the final MiddleCenter layout.
            btn.Buttons[0].Image = null;
            btn.Buttons[0].Caption = "";
            // Hiding the text editor together with ReadOnly and AllowFocused false keeps the cell
            // from entering edit mode, so a press acts only as a button click.
            btn.TextEditStyle = TextEditStyles.HideTextEditor;
            btn.Buttons[0].ImageLocation = ImageLocation.MiddleCenter;
            btn.Buttons[0].Image = image;
            btn.Buttons[0].ToolTip = strTooltip;
            btn.AllowFocused = false;
            btn.ReadOnly = true;
            if (bEnable)
            {
                btn.ButtonClick += OnCircuitButton_Clicked;
            }

        }

        #region "IConsolePanel Handling"
        #region Defauilt Properties

        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Console.Shared.Resources), "APID")]
        [DescriptionLocalized(typeof(Console.Shared.Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            set
            {
                // The panel is removed from AutomatedProperties while it still holds the old ID
                // and added back after the new ID is stored, so the registration is replaced
                // rather than duplicated.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        public IAutomationSupport AutomationParent { get; set; }

        /// <summary>
        /// The panel offers no actions menu through IConsolePanel. popupMenuActions is a separate
        /// field of the panel.
        /// </summary>
        PopupMenu IConsolePanel.Actions => null;
        #endregion

        #region Appearance

        [CategoryLocalizedAttribute(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalizedAttribute(typeof(Resource1), "CIRMON_GROUP_LABEL_FORECOLOR")]
        [DescriptionLocalizedAttribute(typeof(Resource1), "CIRMON_GROUP_LABEL_FORECOLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public System.Drawing.Color GroupLabelForeColor
        {
            get
            {
                return _GroupLabelForeColor;
            }
            // Like the other appearance setters, this only stores the value and marks the panel
            // dirty for saving. It does not repaint the grid.
            set
            {
                _GroupLabelForeColor = value;
                _Dirty = true;
            }
        }

        [CategoryLocalizedAttribute(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalizedAttribute(typeof(Resource1), "CIRMON_GROUP_LABEL_BACKCOLOR")]
        [DescriptionLocalizedAttribute(typeof(Resource1), "CIRMON_GROUP_LABEL_BACKCOLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public System.Drawing.Color GroupLabelBackColor
        {
            get
            {
                return _GroupLabelBackColor;
            }
            set
            {
                _GroupLabelBackColor = value;
                _Dirty = true;
            }
        }

        [CategoryLocalizedAttribute(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalizedAttribute(typeof(Resource1), "CIRMON_SLAVE_CIR_FORECOLOR")]
        [DescriptionLocalizedAttribute(typeof(Resource1), "CIRMON_SLAVE_CIR_FORECOLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public System.Drawing.Color SlaveCirForeColor
        {
            get
            {
                return _SlaveCirForeColor;
            }
            set
            {
                _SlaveCirForeColor = value;
                _Dirty = true;
            }
        }

        [CategoryLocalizedAttribute(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalizedAttribute(typeof(Resource1), "CIRMON_SLAVE_CIR_BACKCOLOR")]
        [DescriptionLocalizedAttribute(typeof(Resource1), "CIRMON_SLAVE_CIR_BACKCOLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public System.Drawing.Color SlaveCirBackColor
        {
            get
            {
                return _SlaveCirBackColor;
            }
            set
            {
                _SlaveCirBackColor = value;
                _Dirty = true;
            }
        }

        [CategoryLocalizedAttribute(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalizedAttribute(typeof(Resource1), "CIRMON_GROUP_LABEL_FONT")]
        [DescriptionLocalizedAttribute(typeof(Resource1), "CIRMON_GROUP_LABEL_FONT_DESC")]
        [ConsoleBrowsable(true, false)]
        public System.Drawing.Font GroupLabelFont
        {
            get
            {
                return _GroupLabelFont;
            }
            set
            {
                _GroupLabelFont = value;
                _Dirty = true;
            }
        }

        [CategoryLocalizedAttribute(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalizedAttribute(typeof(Resource1), "CIRMON_GROUP_SHOW_SELECTTR_COL")]
        [DescriptionLocalizedAttribute(typeof(Resource1), "CIRMON_GROUP_SHOW_SELECTTR_COL_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool ShowSelectTRCol
        {
            get
            {
                return _ShowSelectTRCol;
            }
            set
            {
                // The column count guard lets the property be set before the grid columns exist.
                // In that case only the flag is stored.
                if (gridView1.Columns.Count > IDX_BTN_SELTR)
                {
                    gridView1.Columns[IDX_BTN_SELTR].Visible = value;
                }
                _ShowSelectTRCol = value;
                _Dirty = true;
            }
        }

        [CategoryLocalizedAttribute(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalizedAttribute(typeof(Resource1), "CIRMON_GROUP_DISABLE_MANUAL_CONTROL")]
        [DescriptionLocalizedAttribute(typeof(Resource1), "CIRMON_GROUP_DISABLE_MANUAL_CONTROL_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool DisableManualControl
        {
            get
            {
                return _DisableManualControl;
            }
            set
            {
                _DisableManualControl = value;
                // The setting is pushed to the details dialog only if one already exists.
                if (dlgCirMon != null)
                {
                    dlgCirMon.DisableManualControl = _DisableManualControl;
                }
                _Dirty = true;
            }
        }

        [CategoryLocalizedAttribute(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalizedAttribute(typeof(Resource1), "CIRMON_GROUP_SHOW_SCAN_COL")]
        [DescriptionLocalizedAttribute(typeof(Resource1), "CIRMON_GROUP_SHOW_SCAN_COL_DESC")]
        [ConsoleBrowsable(true, false)]
        public bool ShowScanCol
        {
            get
            {
                return _ShowScanCol;
            }
            set
            {
                // Same guard as ShowSelectTRCol: before the scan column exists, only the flag is
                // kept.
                if (gridView1.Columns.Count > IDX_BTN_SCAN)
                {
                    gridView1.Columns[IDX_BTN_SCAN].Visible = value;
                }
                _ShowScanCol = value;
                _Dirty = true;
            }
        }

        /// <summary>
        /// Write-only with an empty body, so any value assigned is discarded.
        /// </summary>
        public int CircuitIndex { set { } }

        private bool _Dirty = false;
        public bool IsDirty
        {
            get
            {
                return _Dirty;
            }
            set
            {
                _Dirty = value;
            }
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Grid-related property changes are applied to gridView1 through the base class, and
            // every change marks the panel dirty.
            base.SetGridProperty(e, ref gridView1);
            _Dirty = true;
        }
        #endregion

        //Receive messages from the MessageRouter
        void IConsolePanel.OnMessage(string Message)
        {
            // An exact, case-sensitive match. The other commands are matched by prefix.
            if (Message == "ShowCircuitInfoDlg")
            {
                CheckCircuitBatteryID("all", -1);
            }
            else if (Message == "RefreshBRIRIBEXLists")
            {
                // In supervisor mode the test list is reloaded directly. Otherwise, rebuild flags
                // are set so the lists are rebuilt later.
                if (bSupervisorMode == true)
                    LoadSupervisorModeCircuitTestList(false);
                else
                    SetRebuildFlags(1, REBUILD_MODE_ALL);
            }
            else if (Message.StartsWith("$ReloadCircuitBattery;", System.StringComparison.OrdinalIgnoreCase))
            {
                // The text after the 22-character "$ReloadCircuitBattery;" prefix is the battery
                // spec. For "$ReloadCircuitBattery; B1 " it is "B1".
                string strBatt = Message.Substring(22).Trim();
                for (int i = 0; i < aryCirData.Count; i++)
                {
                    // Group label rows are skipped. The spec match is case-sensitive, and there is
                    // no break, so every circuit using that spec is handled.
                    if (aryCirData[i].bGroupLabel == false && string.Compare(aryCirData[i].szSpec, strBatt) == 0)
                    {
                        // A running circuit is left unchanged, and a message naming the spec and
                        // circuit ID is shown. Only idle matches get their battery spec data
                        // reloaded.
                        if (this.IsBatteryRunning(i))
                            XtraMessageBox.Show(string.Format(Resource1.CIRMON_BATT_RUNNING, strBatt, aryCirData[i].szCirID));
                        else
                        {
                            SetBatterySpecData(i);
                        }
                    }
                }
            }
            else if (Message.StartsWith("MasterSchedule["))
            {
                // Unlike the other prefixes, this StartsWith is case-sensitive.
                HandleMasterScheduleMessage(Message);
            }
            else if (Message.StartsWith("$SCHEDULEOPERATORMSGACK", System.StringComparison.OrdinalIgnoreCase))
            {
                // Skips the 23-character prefix plus one separator character, then trims to get
                // the circuit ID whose paused test is resumed.
                string strCircuitID = Message.Substring(24).Trim();
                ResumeTestForScheduleOperatorMessage(strCircuitID.Trim());
            }
            else if (Message.StartsWith("$SCHEDULEOPERATORMSG", System.StringComparison.OrdinalIgnoreCase))
            {
                // Skips the 20-character prefix plus one separator. Only the text up to the first
                // space is kept as the circuit ID. "$SCHEDULEOPERATORMSG C01 check temp" gives
                // "C01". Outside battery applications "NA " is put in front, so the ID passed on
                // is "NA".
                string strCircuitID = Message.Substring(21).Trim();
                if (!INI.IsApplicationBattery())
                    strCircuitID = "NA " + strCircuitID;

                int iEmptyIdx = strCircuitID.IndexOf(" ");
                string _strCircuitID = strCircuitID.Substring(0, iEmptyIdx);
                PauseTestForScheduleOperatorMessage(_strCircuitID);
            }
            else if (Message.StartsWith("$ShowCircuitDetailsDlg;", System.StringComparison.OrdinalIgnoreCase))
            {
                // The circuit can be named by number or by ID. If it is not found, nothing
                // happens. If it is found, the row's details button is simulated, so the command
                // follows the same path as a user click.
                int idxRow = GetCircuitRowOnCircuitMonitor(Message.Substring(23).Trim());
                if (idxRow != -1)
                {
                    GridButtonClicked(idxRow, gridView1.Columns[IDX_BTN_DETAIL]);
                }
            }
            else if (Message.StartsWith("$StartCircuit;", System.StringComparison.OrdinalIgnoreCase))
            {
                // Start, stop and pause commands use the same lookup and simulate the matching row
                // button. The prefix lengths are 14, 13 and 14 characters.
                int idxRow = GetCircuitRowOnCircuitMonitor(Message.Substring(14).Trim());
                if (idxRow != -1)
                {
                    GridButtonClicked(idxRow, gridView1.Columns[IDX_BTN_START]);
                }
            }
            else if (Message.StartsWith("$StopCircuit;", System.StringComparison.OrdinalIgnoreCase))
            {
                int idxRow = GetCircuitRowOnCircuitMonitor(Message.Substring(13).Trim());
                if (idxRow != -1)
                {
                    GridButtonClicked(idxRow, gridView1.Columns[IDX_BTN_STOP]);
                }
            }
            else if (Message.StartsWith("$PauseCircuit;", System.StringComparison.OrdinalIgnoreCase))
            {
                int idxRow = GetCircuitRowOnCircuitMonitor(Message.Substring(14).Trim());
                if (idxRow != -1)
                {
                    GridButtonClicked(idxRow, gridView1.Columns[IDX_BTN_PAUSE]);
                }
            }
            else if (Message.StartsWith("$HideCircuitDetailsDlg", System.StringComparison.OrdinalIgnoreCase))
            {
                // Closing the detail dialog is skipped when no details dialog has been created.
                if (dlgCirMon != null)
                {
                    dlgCirMon.CloseCircuitDetailDlg();
                }
            }
            else if (Message.StartsWith("$CircuitDetailsDlgManualModeOn", System.StringComparison.OrdinalIgnoreCase))
            {
                // Manual mode can be switched only while the details dialog exists and is visible.
                // Otherwise, a normal notification is logged instead.
                if (dlgCirMon != null && dlgCirMon.Visible)
                {
                    dlgCirMon.ManualModeOn();
                }
                else
                {
                    MainFrame._MsgNotify("$CircuitDetailsDlgManualModeOn - " + Resource1.CIRDLG_NOTAVAILABLE, MsgLog.eMsgType.Normal);
                }
            }
            else if (Message.StartsWith("$CircuitDetailsDlgManualModeOff", System.StringComparison.OrdinalIgnoreCase))
            {
                if (dlgCirMon != null && dlgCirMon.Visible)
                {
                    dlgCirMon.ManualModeOff();
                }
                else
                {
                    MainFrame._MsgNotify("$CircuitDetailsDlgManualModeOff - " + Resource1.CIRDLG_NOTAVAILABLE, MsgLog.eMsgType.Normal);
                }
            }
            else if (Message.StartsWith("$CircuitMonitorLoadBatterySpec", System.StringComparison.OrdinalIgnoreCase))
            {
                // The whole message, prefix included, is handed on for parsing.
                OnLoadBatterySpec(Message);
            }
            else if (Message.StartsWith("$CircuitMonitorLoadTest", System.StringComparison.OrdinalIgnoreCase))
            {
                OnLoadTest(Message);
            }
        }
        #endregion

        /// <summary>
        /// Resolves a circuit reference to an index in aryCirData, returning the first match or -1.
        /// Text that parses as an integer is matched only against iCircuitIdx: "12" finds the
        /// circuit whose index is 12, never one whose ID text is "12". Any other text is compared
        /// with szCirID.
        /// </summary>
        private int GetCircuitRowOnCircuitMonitor(string strCirID)
        {
            int idxRow = -1;
            int iCircuitIdx = -1;
            if (int.TryParse(strCirID, out iCircuitIdx))
            {
                for (int i = 0; i < aryCirData.Count; i++)
                {
                    if (aryCirData[i].iCircuitIdx == iCircuitIdx)
                    {
                        idxRow = i;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < aryCirData.Count; i++)
                {
                    // A case-insensitive comparison, so "c01" matches a circuit with ID "C01".
                    if (string.Compare(aryCirData[i].szCirID, strCirID, true) == 0)
                    {
                        idxRow = i;
                        break;
                    }
                }
            }
            return idxRow;
        }

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl1;
        /// <summary>
        /// gridView1 is used in the constructor right after InitializeComponent returns, so it has
        /// to be assigned by then.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit textEditCircuitRunning;
        private DevExpress.XtraEditors.TextEdit textEditCircuitTotal;
        private DevExpress.XtraEditors.SimpleButton btnStart;
        private DevExpress.XtraEditors.SimpleButton btnStop;
        private DevExpress.XtraEditors.SimpleButton btnPause;
        private DevExpress.XtraBars.PopupMenu popupMenuActions;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private BarButtonItem menuSelectColumn;
        private BarButtonItem menuRefreshTestBatt;
        private BarSubItem menuApplyTest;
        private BarSubItem menuApplyBattery;
        private BarButtonItem menuUnAssignBattID;
        private BarButtonItem menuAddGroup;
        private BarButtonItem menuRenameGroup;
        private BarButtonItem menuDeleteGroup;
        private BarButtonItem menuMoveUp;
        private BarButtonItem menuMoveDown;
        private SimpleButton btnCirInfo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private BarButtonItem menuMoveSpecimen;
        private BarSubItem menuApplyTestInGroup;
        private BarSubItem menuApplyBatteryInGroup;
        private BarButtonItem menuExportBMSMapping;
        private BarButtonItem menuImportBMSMapping;
        /// <summary>
        /// With CharSet.Unicode, this binds to the wide-character FindWindowW entry point.
        /// </summary>
        [DllImport("USER32.DLL", CharSet = CharSet.Unicode)]
        public static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);

        #region "DLL Transactions"
        /// <summary>
        /// No CharSet is given, so the path string is marshalled as an ANSI char*, matching the
        /// native signature noted beside it. The int result is returned as is.
        /// </summary>
        [DllImport("schedulesupp.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int BMSMappingExport(int iCircuit, string FilePath);//int iCircuit, char * FilePath
        /// <summary>
        /// SupportDir defaults to null, which reaches the native side as a null pointer, so callers
        /// can leave it out.
        /// </summary>
        [DllImport("schedulesupp.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int BMSMappingImport(int iCircuit, string FilePath, string SupportDir = null);//int iCircuit, char * FilePath, char * SupportDir=NULL

        #endregion
    }
}
