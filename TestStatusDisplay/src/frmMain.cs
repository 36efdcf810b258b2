/*
 * Runs the main window of a procedure monitor and script debugger: a 100 ms timer polls a shared
 * status record and a mailslot, and the results feed a grid of running procedures, tabbed
 * procedure editors, a watch grid, a breakpoint grid and status-bar counters. Each polling pass
 * goes DoUpdate, then UpdateTestStatus (copies the TestStatus record from the RDB store into
 * _status), then UpdateData on the UI thread, which reconciles _listTestStatus with the snapshot
 * and attaches open editors to their rows. ProcessMailslotMessage parses breakpoint lists, routes
 * variable values to the selected editor and reloads every tab after a build. _listTestStatus
 * doubles as the lock for the snapshot and for the directory-change flag set from a
 * FileSystemWatcher thread. Display line numbers and script line numbers differ by a per-procedure
 * hidden-line count cached in GetHiddenLines.
 */
namespace TestStatusDisplay
{
    /// <summary>
    /// MDI container in which each open procedure editor is an frmProcDlg child shown as a tab;
    /// several loops cast every tab's MdiChild straight to frmProcDlg, so a child of any other type
    /// would throw there.
    /// </summary>
    public class frmMain : DevExpress.XtraEditors.XtraForm
    {
        #region Fields

        /// <summary>
        /// Ticks every 100 ms once the handle exists; OnTick runs the status refresh only on every
        /// Nth tick but drains the mailslot on every tick.
        /// </summary>
        private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Latest status snapshot, overwritten in place by UpdateTestStatus under the
        /// _listTestStatus lock; UpdateData and UpdateStatusBar read its parallel arrays, of which
        /// only the first numtests entries count.
        /// </summary>
        private TestStatus _status;
        /// <summary>
        /// Created only when Program.SupportDir is set; its Changed event only raises
        /// _bTestDirChanged, and the test info is re-read on the next DoUpdate.
        /// </summary>
        private System.IO.FileSystemWatcher _fswTest;
        /// <summary>
        /// Number of lines in the blackbox file, counted once in the constructor and shown as the
        /// channel count in the status bar.
        /// </summary>
        private int _nBboxChans;
        /// <summary>
        /// Tick counter that OnTick reduces modulo the ticks per refresh to decide when to poll
        /// status.
        /// </summary>
        private int _nTicks;

        /// <summary>
        /// Rows bound to the Active Tests grid. UpdateData edits them in place rather than
        /// rebuilding the list, so the grid keeps its scroll position. The same instance is the
        /// lock object for the snapshot and the directory flag.
        /// </summary>
        public SortableBindingList<TestStatusRow> _listTestStatus = new SortableBindingList<TestStatusRow>();

        /// <summary>
        /// RDB handles for the status-bar values; -1 means unresolved, and UpdateStatusBar then
        /// shows 0 for that value instead of reading it.
        /// </summary>
        private int _iHandleBps = -1, _iHandleBboxState = -1, _iHandleProcCnt = -1, _iHandleExceptionCnt = -1, _iHandleLimitStatus = -1;
        private bool _IsClosing;

        /// <summary>
        /// Single instances of the details and snapshot windows, recreated by OnDetails and
        /// OnSnapshot once disposed.
        /// </summary>
        private frmPerfDlg m_dlgPerf;
        private frmSnapDlg m_dlgSnap;

        /// <summary>
        /// Set by the watcher thread and cleared by DoUpdate, both under the _listTestStatus lock.
        /// </summary>
        private bool _bTestDirChanged;
        /// <summary>
        /// Context-menu targets: each BeforePopup handler captures the row under the mouse here,
        /// and the matching item-click handlers act on it.
        /// </summary>
        private TestStatusRow _popupTargetProc;
        private DebugTestParser.DebugValue _menuDebugValueTarget;
        /// <summary>
        /// Current breakpoints and also the Breakpoints grid's data source; ProcessBreakpoints
        /// replaces the whole list and rebinds the grid rather than editing it.
        /// </summary>
        private System.Collections.Generic.List<Breakpoint> _listBreakpoints = new System.Collections.Generic.List<Breakpoint>();
        private Breakpoint _menuBreakpointTarget;

        /// <summary>
        /// Hidden-line counts keyed by procedure name, filled by GetHiddenLines; nothing here
        /// removes entries, so a count stays as first computed, even across a solution reload.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> _mapProcNameToHiddenLines = new System.Collections.Generic.Dictionary<string, int>();

        /// <summary>
        /// Refresh period in milliseconds; at 5 Hz, 200 ms divided by the 100 ms tick means OnTick
        /// polls status on every second tick.
        /// </summary>
        private REFRESH_RATE _RefreshRate = REFRESH_RATE._5Hz;
        /// <summary>
        /// True in debug mode; OnTick polls status and UpdateWatch shows live values only while it
        /// is set.
        /// </summary>
        private bool _Debugging = true;

        private System.ComponentModel.IContainer components;

        #endregion

        #region Properties

        public bool IsClosing
        {
            get
            {
                return _IsClosing;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Binds and labels the grid. Then, only when a support directory is configured, it counts
        /// blackbox channels, starts the directory watcher, resolves RDB handles, takes a first
        /// snapshot and hooks the handle events that start and stop polling. Without a support
        /// directory the timer is never started, so the form shows no live data.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();

            // Each status item keeps its designer caption, a format template with {0}/{1}
            // placeholders, in Tag. UpdateStatusBar formats from the Tag on every refresh, so the
            // Caption can be overwritten again and again without losing the template.
            barStaticItemBlackbox.Tag = barStaticItemBlackbox.Caption;
            barStaticItemSysTime.Tag = barStaticItemSysTime.Caption;
            barStaticItemActiveLimits.Tag = barStaticItemActiveLimits.Caption;
            barStaticItemProcs.Tag = barStaticItemProcs.Caption;
            barStaticItemExceptions.Tag = barStaticItemExceptions.Caption;

            // Columns are generated from TestStatusRow properties when the list is bound, so the
            // by-name column lookups below depend on those property names.
            dataGridViewTests.DataSource = _listTestStatus;

            dataGridViewTests.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dataGridViewTests.Columns["Name"].HeaderText = Properties.Resources.VCLScope_Name_Label;
            dataGridViewTests.Columns["Name"].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            dataGridViewTests.Columns["Name"].Width = 270;

            dataGridViewTests.Columns["RunningTime"].HeaderText = Properties.Resources.VCLScope_RunningTime_Label;
            dataGridViewTests.Columns["RunningTime"].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            // F2 shows seconds with two decimals, e.g. 3725.456 as 3725.46;
            // DataGridViewTests_CellFormatting replaces this text when Format Time is checked.
            dataGridViewTests.Columns["RunningTime"].DefaultCellStyle.Format = "F2";

            dataGridViewTests.Columns["StartMode"].HeaderText = Properties.Resources.VCLScope_StartMode_Label;

            dataGridViewTests.Columns["NumLines"].HeaderText = Properties.Resources.VCLScope_NumLines_Label;
            dataGridViewTests.Columns["NumLines"].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;

            dataGridViewTests.Columns["CurrentLine"].HeaderText = Properties.Resources.VCLScope_CurrentLine_Label;
            dataGridViewTests.Columns["CurrentLine"].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;

            dataGridViewTests.Columns["Status"].HeaderText = Properties.Resources.VCLScope_Status_Label;

            dataGridViewTests.Columns["ParentName"].HeaderText = Properties.Resources.VCLScope_ParentName_Label;
            dataGridViewTests.Columns["ParentName"].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            dataGridViewTests.Columns["ParentName"].Width = 270;
           
            dataGridViewTests.CellFormatting += DataGridViewTests_CellFormatting;

            if (!string.IsNullOrEmpty(Program.SupportDir))
            {
                // Each line of the blackbox list file counts as one channel, blank lines included.
                string sBlackBoxFile = Console.Shared.INI.Read("dummy", "$DATADIR\\blackbox.lol", "");
                if (System.IO.File.Exists(sBlackBoxFile))
                {
                    System.IO.StreamReader stmBlackBoxFile = new System.IO.StreamReader(sBlackBoxFile);
                    while (stmBlackBoxFile.Peek() >= 0)
                    {
                        stmBlackBoxFile.ReadLine();
                        _nBboxChans++;
                    }
                }

                // Watches file names and write times under the support test directory,
                // subdirectories included; no handler is attached until VCLScope_HandleCreated
                // adds _fswTest_Changed.
                _fswTest = new System.IO.FileSystemWatcher(Console.Shared.INI.FixPath(System.IO.Path.Combine(Program.SupportDir, "test")))
                {
                    NotifyFilter = System.IO.NotifyFilters.FileName | System.IO.NotifyFilters.LastWrite,
                    IncludeSubdirectories = true,
                    EnableRaisingEvents = true
                };

                // rc is overwritten by each call and never examined; the handle fields start at
                // -1, which the readers treat as unresolved.
                short rc = -1;
                Console.Shared.RDB.RDBGetHandle("BITS_SEC", "dEU", ref rc, ref _iHandleBps);
                Console.Shared.RDB.RDBGetHandle("CRS_CONTROL", "dEU", ref rc, ref _iHandleBboxState);
                Console.Shared.RDB.RDBGetHandle("voSysNumProcs", "dEU", ref rc, ref _iHandleProcCnt);
                Console.Shared.RDB.RDBGetHandle("voSysNumExceptions", "dEU", ref rc, ref _iHandleExceptionCnt);
                Console.Shared.RDB.RDBGetHandle("voSysLimitState", "dEU", ref rc, ref _iHandleLimitStatus);

                // The window handle does not exist yet, so this only reads the snapshot;
                // UpdateData is not invoked until IsHandleCreated is true.
                DoUpdate();

                HandleCreated += VCLScope_HandleCreated;
                HandleDestroyed += VCLScope_HandleDestroyed;
            }

            // The handler is attached before EditValue is assigned, so the assignment runs
            // BarRate_EditValueChanged, which maps "5 Hz" (item index 2) to REFRESH_RATE._5Hz.
            barRate.EditValueChanged += BarRate_EditValueChanged;
            barRate.EditValue = "5 Hz";

            dataGridViewTests.DataError += DataGridViewTests_DataError;

            // Empty placeholder until a procedure tab is selected;
            // XtraTabbedMdiManager1_SelectedPageChanged swaps in that editor's parser values.
            dataGridViewWatch.DataSource = new System.ComponentModel.BindingList<DebugTestParser.DebugValue>();
            dataGridViewBreakpoints.DataSource = _listBreakpoints;

            xtraTabbedMdiManager1.SelectedPageChanged += XtraTabbedMdiManager1_SelectedPageChanged;

            FormClosed += frmMain_FormClosed;
            FormClosing += frmMain_FormClosing;

            // Without development features the debug/edit toggle is hidden and the watch and
            // breakpoint menu items start disabled; the BeforePopup handlers repeat the same check
            // whenever they re-enable items.
            if (false == Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures)
            {
                barToggleDebugEdit.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                menuWatch_ModifyValue.Enabled = false;
                menuBreakpointEnable.Enabled = false;
                menuBreakpointDisable.Enabled = false;
                menuBreakpointDelete.Enabled = false;
                menuBreakpointEnableAll.Enabled = false;
                menuBreakpointDisableAll.Enabled = false;
                menuBreakpointDeleteAll.Enabled = false;
            }

            // Request current breakpoints.
            Console.Shared.Mailbox.Send("\\\\.\\mailslot\\TestStatusDisplay", "\\\\.\\mailslot\\Data_Engine", "GenericMsg GetCurrentBPs");
        }

        #endregion

        #region Inner types

        /// <summary>
        /// Each member's value is the refresh period in milliseconds; OnTick divides it by the 100
        /// ms timer interval, giving a refresh every 10, 5 or 2 ticks.
        /// </summary>
        public enum REFRESH_RATE : int
        {
            _1Hz = 1000,
            _2Hz = 500,
            _5Hz = 200,
        }

        /// <summary>
        /// BindingList that supports column-header sorting: the grid calls ApplySortCore with the
        /// clicked column's property, the items are sorted in place, and a Reset notification makes
        /// bound grids redraw every row.
        /// </summary>
        public class SortableBindingList<T> : System.ComponentModel.BindingList<T>
        {
            private bool _isSorted;
            private System.ComponentModel.ListSortDirection _sortDirection;
            private System.ComponentModel.PropertyDescriptor _sortProperty;

            public SortableBindingList() { }

            public SortableBindingList(System.Collections.Generic.IList<T> list) : base(list) { }

            protected override bool SupportsSortingCore => true;

            protected override bool IsSortedCore => _isSorted;

            protected override System.ComponentModel.PropertyDescriptor SortPropertyCore => _sortProperty;

            protected override System.ComponentModel.ListSortDirection SortDirectionCore => _sortDirection;

            protected override void ApplySortCore(System.ComponentModel.PropertyDescriptor prop, System.ComponentModel.ListSortDirection direction)
            {
                if (prop == null)
                    throw new System.ArgumentNullException("prop");

                // The parameterless constructor leaves Items as a List<T>, which is what this cast
                // and the in-place Sort depend on.
                System.Collections.Generic.List<T> items = (System.Collections.Generic.List<T>)Items;
                PropertyComparer<T> comparer = new PropertyComparer<T>(prop, direction);
                items.Sort(comparer);

                _sortProperty = prop;
                _sortDirection = direction;
                _isSorted = true;

                // Reset with index -1 tells listeners the whole list changed, since any item may
                // have moved.
                OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, -1));
            }

            /// <summary>
            /// Only clears the sort state; the items keep their last sorted order.
            /// </summary>
            protected override void RemoveSortCore()
            {
                _isSorted = false;
                _sortProperty = null;
            }
        }

        /// <summary>
        /// Orders items by one property's value through Comparer&lt;object&gt;.Default, which needs
        /// the values to implement IComparable (nulls sort first), and negates the result for
        /// descending order.
        /// </summary>
        public class PropertyComparer<T> : System.Collections.Generic.IComparer<T>
        {
            private readonly System.ComponentModel.PropertyDescriptor _property;
            private readonly System.ComponentModel.ListSortDirection _direction;

            private readonly System.Collections.Generic.IComparer<object> _comparer = System.Collections.Generic.Comparer<object>.Default;

            public PropertyComparer(System.ComponentModel.PropertyDescriptor property, System.ComponentModel.ListSortDirection direction)
            {
                _property = property ?? throw new System.ArgumentNullException(nameof(property));
                _direction = direction;
            }

            public int Compare(T x, T y)
            {
                object xValue = _property.GetValue(x);
                object yValue = _property.GetValue(y);

                int result = _comparer.Compare(xValue, yValue);

                // Example: values 3 and 7 compare to a negative number; Descending flips the sign
                // so 7 comes first.
                return _direction == System.ComponentModel.ListSortDirection.Ascending ? result : -result;
            }
        }

        #endregion

        #region Event handlers
        #region Form
        /// <summary>
        /// Asks up to twice before closing: first whether to discard unsaved edits in any tab,
        /// then, when development features are on and breakpoints exist, whether to delete them all
        /// (Yes), keep them (No) or stay open (Cancel).
        /// </summary>
        private void frmMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // e.Cancel starts true only when some tab is dirty, and becomes false only if the user
            // confirms with OK.
            e.Cancel = IsDirty;
            if (e.Cancel)
            {
                e.Cancel = System.Windows.Forms.DialogResult.OK != DevExpress.XtraEditors.XtraMessageBox.Show(
                    Properties.Resources.VCLScope_PromptDirtyClose,
                    Console.Shared.AppInfo.Name,
                    System.Windows.Forms.MessageBoxButtons.OKCancel);
            }

            if (!e.Cancel && _listBreakpoints.Count > 0 && Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures)
            {
                switch (DevExpress.XtraEditors.XtraMessageBox.Show(
                    Properties.Resources.VCLScope_PromptClearBreakpoints,
                    Console.Shared.AppInfo.Name,
                    System.Windows.Forms.MessageBoxButtons.YesNoCancel))
                {
                    case System.Windows.Forms.DialogResult.No:
                        break;
                    case System.Windows.Forms.DialogResult.Yes:
                        SolutionEditors.ScriptEditor.OnBreakpointDelete(null);
                        break;
                    case System.Windows.Forms.DialogResult.Cancel:
                        e.Cancel = true;
                        return;
                }
            }

            _IsClosing = e.Cancel;
        }

        /// <summary>
        /// Reads or writes one integer registry value. On read, a null key (the subkey does not
        /// exist) or a missing value yields the default, and a stored value that is not a boxed int
        /// makes the cast throw. On write, a null key makes the call do nothing.
        /// </summary>
        private void ReadWriteSetting(
            bool bRead,
            Microsoft.Win32.RegistryKey rk,
            string sEntry,
            int iDefaultValue,
            ref int iValue)
        {
            if (bRead)
            {
                object oTest = rk?.GetValue(sEntry);
                iValue = oTest != null ? (int)oTest : iDefaultValue;
                return;
            }

            rk?.SetValue(sEntry, iValue);
        }

        /// <summary>
        /// Boolean wrapper that stores true as 1 and false as 0; on read only a stored 1 counts as
        /// true, so any other number reads as false.
        /// </summary>
        private void ReadWriteSetting(
            bool bRead,
            Microsoft.Win32.RegistryKey rk,
            string sEntry,
            bool bDefaultValue,
            ref bool bValue)
        {
            int iDefault = bDefaultValue ? 1 : 0;
            int iValue = bValue ? 1 : 0;
            ReadWriteSetting(bRead, rk, sEntry, iDefault, ref iValue);
            if (bRead)
                bValue = iValue == 1;
        }

        /// <summary>
        /// Persists Format Time and the window rectangle under one HKCU key. Reading opens the key,
        /// which is null if absent, so every value falls back to its default; writing creates the
        /// key when needed. The defaults are the current bounds, so a first run keeps the designer
        /// size.
        /// </summary>
        private void ReadWriteSettings(bool bRead)
        {
            Microsoft.Win32.RegistryKey rk = bRead
                ? Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\BRARANIX\\VCLScope\\Settings")
                : Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\BRARANIX\\VCLScope\\Settings");

            bool bFormatTime = menuFormatTime.Checked;
            ReadWriteSetting(bRead, rk, "FormatTime", false, ref bFormatTime);

            // These start from the current DesktopBounds; on write they are the values stored, on
            // read they are replaced by the stored ones.
            int iW = DesktopBounds.Width;
            int iH = DesktopBounds.Height;
            int iX = DesktopBounds.X;
            int iY = DesktopBounds.Y;

            ReadWriteSetting(bRead, rk, "Width", Bounds.Width, ref iW);
            ReadWriteSetting(bRead, rk, "Height", Bounds.Height, ref iH);
            ReadWriteSetting(bRead, rk, "X", Location.X, ref iX);
            ReadWriteSetting(bRead, rk, "Y", Location.Y, ref iY);

            if (bRead)
            {
                menuFormatTime.Checked = bFormatTime;

                // The stored size is raised to at least MinimumSize (1024x768 from the designer),
                // e.g. a stored 800x600 becomes 1024x768, before EnsureVisible adjusts the
                // rectangle and it is applied.
                System.Drawing.Rectangle rc = new System.Drawing.Rectangle(iX, iY,
                    System.Math.Max(iW, MinimumSize.Width),
                    System.Math.Max(iH, MinimumSize.Height));

                Console.Shared.DrawingHelper.EnsureVisible(ref rc);

                SetDesktopBounds(rc.X, rc.Y, rc.Width, rc.Height);
            }
        }

        /// <summary>
        /// Settings are written only after the form has closed, once no handler can cancel the
        /// close.
        /// </summary>
        private void frmMain_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            ReadWriteSettings(false);
        }
        #endregion

        #region xtraTabbedMdiManager
        /// <summary>
        /// Editor in the selected tab, or null when no tab is selected or its child is not an
        /// frmProcDlg; that null is why so many callers use ?. on it.
        /// </summary>
        private frmProcDlg CurrentProc
        {
            get
            {
                DevExpress.XtraTabbedMdi.XtraMdiTabPage xtp = xtraTabbedMdiManager1.SelectedPage;
                return xtp?.MdiChild as frmProcDlg;
            }
        }

        /// <summary>
        /// Points the watch grid at the newly selected editor's parser values and pushes the
        /// current breakpoint list into that editor; with no editor selected the grid gets a fresh
        /// empty list.
        /// </summary>
        private void XtraTabbedMdiManager1_SelectedPageChanged(object sender, System.EventArgs e)
        {
            frmProcDlg procDlg = CurrentProc;
            if (procDlg != null)
            {
                dataGridViewWatch.DataSource = procDlg.Parser.DebugValues;
                procDlg.UpdateBreakpoints(dataGridViewBreakpoints.DataSource as System.Collections.Generic.List<Breakpoint>);
            }
            else
                dataGridViewWatch.DataSource = new System.ComponentModel.BindingList<DebugTestParser.DebugValue>();
        }
        #endregion

        #region dataGridViewTests
        /// <summary>
        /// Handling DataError with an empty body stops the grid from showing its default error
        /// dialog for values it cannot format or parse.
        /// </summary>
        private void DataGridViewTests_DataError(object sender, System.Windows.Forms.DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// With Format Time checked, column 1 shows the row's RunningTime as hh:mm:ss.ff. Example:
        /// 3725.456 s gives 3725 whole seconds and (int)(0.456*100) = 45, so 1, 62 % 60 = 2 and 5
        /// format as 01:02:05.45. Hours do not wrap, so 90000 s shows 25:00:00.00.
        /// </summary>
        private void DataGridViewTests_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == 1 && e.RowIndex >= 0)
            {
                TestStatusRow tsr = dataGridViewTests.Rows[e.RowIndex].DataBoundItem as TestStatusRow;
                if (tsr != null && menuFormatTime.Checked)
                {
                    double fSeconds = System.Math.Truncate(tsr.RunningTime);
                    int iSeconds = (int)fSeconds;
                    int iFractional = (int)((tsr.RunningTime - fSeconds) * 100);

                    string sFormatted = string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D2}",
                        iSeconds / 3600,
                        (iSeconds / 60) % 60,
                        iSeconds % 60,
                        iFractional);

                    e.Value = sFormatted;
                    e.FormattingApplied = true;
                }
            }
        }
        #endregion

        #region Menus and toolbars
        /// <summary>
        /// Maps the chosen combo item's position to a rate; a value not among the items gives index
        /// -1, which IndexToRefreshRate turns into 5 Hz.
        /// </summary>
        private void BarRate_EditValueChanged(object sender, System.EventArgs e)
        {
            int idx = repositoryItemRate.Items.IndexOf(barRate.EditValue);
            RefreshRate = IndexToRefreshRate(idx);
        }

        /// <summary>
        /// Index order matches the combo items "1 Hz", "2 Hz", "5 Hz"; any other index falls back
        /// to 5 Hz.
        /// </summary>
        private REFRESH_RATE IndexToRefreshRate(int idx)
        {
            REFRESH_RATE rr = REFRESH_RATE._5Hz;
            switch (idx)
            {
                case 0: rr = REFRESH_RATE._1Hz; break;
                case 1: rr = REFRESH_RATE._2Hz; break;
                case 2: rr = REFRESH_RATE._5Hz; break;
            }
            return rr;
        }

        /// <summary>
        /// Inverse of IndexToRefreshRate, returning -1 for a value outside the three members.
        /// </summary>
        private int RefreshRateToIndex(REFRESH_RATE rr)
        {
            switch (rr)
            {
                case REFRESH_RATE._2Hz: return 1;
                case REFRESH_RATE._5Hz: return 2;
            }

            if (rr == REFRESH_RATE._1Hz)
                return 0;

            return -1;
        }

        /// <summary>
        /// Detaches the watcher and timer handlers so no tick or change event runs against a form
        /// whose window handle is gone.
        /// </summary>
        private void VCLScope_HandleDestroyed(object sender, System.EventArgs e)
        {
            if (!DesignMode)
            {
                _fswTest.Changed -= _fswTest_Changed;
                _timer.Tick -= OnTick;
                _timer.Stop();
            }
        }

        /// <summary>
        /// Polling starts only here, once the window handle exists, because OnTick and UpdateData
        /// call Invoke, which needs a handle. The saved settings are applied here as well, even in
        /// design mode.
        /// </summary>
        private void VCLScope_HandleCreated(object sender, System.EventArgs e)
        {
            if (!DesignMode)
            {
                _timer.Tick += OnTick;
                _timer.Interval = 100;
                _timer.Start();
                _fswTest.Changed += _fswTest_Changed;
            }

            ReadWriteSettings(true);
        }

        /// <summary>
        /// Runs on a watcher thread, so it only sets a flag under the lock DoUpdate uses; the
        /// costly re-read happens on the next DoUpdate, and a burst of file events collapses into
        /// one re-read.
        /// </summary>
        private void _fswTest_Changed(object sender, System.IO.FileSystemEventArgs e)
        {
            lock (_listTestStatus)
            {
                _bTestDirChanged = true;
            }
        }
        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// A new period takes effect on the next tick, because OnTick reads _RefreshRate every
        /// time.
        /// </summary>
        [System.ComponentModel.EditorBrowsable]
        public REFRESH_RATE RefreshRate
        {
            get
            {
                return _RefreshRate;
            }
            set
            {
                _RefreshRate = value;
            }
        }

        /// <summary>
        /// Takes one snapshot: re-reads test info if the test directory changed, fills _status from
        /// the RDB, then runs UpdateData on the UI thread. Invoke is synchronous, so the lock is
        /// held until the grid is reconciled and the watcher thread cannot set the flag mid-update.
        /// OnTick and ProcessBreakpoints run on the timer's UI thread, where Invoke calls the
        /// delegate directly.
        /// </summary>
        internal void DoUpdate()
        {
            lock (_listTestStatus)
            {
                if (_bTestDirChanged)
                {
                    _bTestDirChanged = false;
                    Console.Shared.TestInfo.Read(Program.SupportDir);
                }

                UpdateTestStatus(ref _status);

                if (IsHandleCreated)
                {
                    Invoke(new System.Action(UpdateData));
                }
            }
        }

        private int GetHiddenLines(string sName, int iHandle = -1)
        {
            // Without a handle from the caller, the name is hashed and looked up in the test info.
            if (-1 == iHandle)
                iHandle = Console.Shared.TestInfo.GetHandle(Console.Shared.TestInfo.hashid(sName));

            if (-1 == iHandle)
                return -1;

            if (this._mapProcNameToHiddenLines.ContainsKey(sName))
                return this._mapProcNameToHiddenLines[sName];

            int cHiddenLines = 1; // Account for final line of procedure.

            string sCode = Console.Shared.TestInfo.GetCode(iHandle);
            int iReturn = sCode.IndexOf("\n$RETURN None");
            if (-1 != iReturn)
                cHiddenLines++;

            this._mapProcNameToHiddenLines[sName] = cHiddenLines;

            return cHiddenLines;
        }

        /// <summary>
        /// Returns the first row whose name matches ignoring case, skipping rows with no handle or
        /// no name; when one procedure runs several times, only its first row is found.
        /// </summary>
        private TestStatusRow GetTestStatusRow(string sProcName)
        {
            foreach (TestStatusRow tsr in _listTestStatus)
            {
                if (-1 != tsr.Handle && !string.IsNullOrEmpty(tsr.Name) && tsr.Name.Equals(sProcName, System.StringComparison.OrdinalIgnoreCase))
                    return tsr;
            }

            return null;
        }

        /// <summary>
        /// EventHandler-shaped overload so ProcessBreakpoints can marshal the call through Invoke,
        /// passing the row as sender.
        /// </summary>
        private void ViewProcedure(object sender, System.EventArgs e)
        {
            ViewProcedure(sender as TestStatusRow);
        }

        /// <summary>
        /// Parses breakpoint messages of the form Type:Text. ProcOnBreakPoint:Name,Line reports
        /// where a procedure stopped and opens its editor unless it is already selected. The list
        /// types carry Name,ScriptLine=Status,... groups separated by ';'. The result is pushed to
        /// the selected editor and becomes _listBreakpoints.
        /// </summary>
        private void ProcessBreakpoints(string sMsg)
        {
            string[] tokens = sMsg.Split(':');
            string sMessageType = tokens[0];
            string sMessageText = tokens[1];

            if (sMessageType == "ProcOnBreakPoint")
            {
                Breakpoint bp = new Breakpoint();

                // Format: <ProcName>,<Line#>
                string[] tokens2 = sMessageText.Split(',');
                bp.Name = tokens2[0];

                // Called from OnTick on the UI thread, so the forced DoUpdate below runs
                // UpdateData at once and the row can be looked up again straight after.
                TestStatusRow tsr = this.GetTestStatusRow(bp.Name);
                // The status is refreshed once when the procedure named in the message is not
                // yet in the running list. The message is ignored if it still does not appear.
                if (tsr == null)
                {
                    this.DoUpdate(); // Force refresh of _listTestStatus.
                    tsr = this.GetTestStatusRow(bp.Name);
                }
                if (tsr == null)
                    return;
                // The reported line is a display line; adding the hidden count gives the script
                // line, e.g. 12 + 2 = 14.
                bp.Line = int.Parse(tokens2[1]);
                bp.ScriptLine = bp.Line + this.GetHiddenLines(tsr.Name, tsr.Handle);

                // The editor is switched only when another procedure, or none, is selected, so a
                // stop in the visible procedure does not reselect its tab.
                string sProcName = CurrentProc?.ProcedureName;
                if (string.IsNullOrEmpty(sProcName) || !sProcName.Equals(bp.Name, System.StringComparison.OrdinalIgnoreCase))
                {
                    object[] argsVPNI = { tsr, System.EventArgs.Empty };   // both arguments: Mono does not fill in e for an EventHandler
                    Invoke(new System.EventHandler(this.ViewProcedure), argsVPNI);
                }

                return;
            }

            // bOnlyThisBPProc is true for every type except BreakPointLines, and then the list
            // starts empty; for BreakPointLines it starts as a copy of _listBreakpoints, and each
            // named procedure's old entries are removed before its new ones are added.
            bool bOnlyThisBPProc = !sMessageType.Equals("BreakPointLines");
            System.Collections.Generic.List<Breakpoint> bpList = bOnlyThisBPProc
                ? new System.Collections.Generic.List<Breakpoint>()
                : new System.Collections.Generic.List<Breakpoint>(_listBreakpoints);

            string[] tokens3 = sMessageText.Split(';'); // Loop over individual procs with BPs.
            foreach (string sBPs in tokens3)
            {
                // Format: <ProcName>,<Line#>,<Status>
                string[] tokens4 = sBPs.Split(',');
                string sProcName = tokens4[0];
                if (!string.IsNullOrEmpty(sProcName))
                {
                    if (!bOnlyThisBPProc)
                        bpList.RemoveAll(x => { return x.Name.Equals(sProcName); });

                    for (int j = 1; j < tokens4.Length; j++)
                    {
                        if (!string.IsNullOrEmpty(tokens4[j]))
                        {
                            Breakpoint bp = new Breakpoint
                            {
                                Name = sProcName
                            };

                            string[] tokens5 = tokens4[j].Split('=');
                            bp.ScriptLine = int.Parse(tokens5[0]);
                            bp.Line = bp.ScriptLine - this.GetHiddenLines(sProcName, -1);
                            int i = int.Parse(tokens5[1]);
                            bp.Status = (SolutionEditors.TextEditorControl.BREAKPOINT_STATUS_TYPE)i;
                            bpList.Add(bp);
                        }
                    }
                }
            }

            // The list reaches the selected editor first, then replaces _listBreakpoints;
            // assigning DataSource rebinds the grid to the new list object.
            this.CurrentProc?.UpdateBreakpoints(bpList);
            dataGridViewBreakpoints.DataSource = this._listBreakpoints = bpList;
        }

        /// <summary>
        /// Blocks the calling thread, sleeping 100 ms between RDB reads of two system variables,
        /// until its exit test passes.
        /// </summary>
        private void WaitRunning()
        {
            // Wait for test system to stop running before showing an info box.
            // This prevents the dialog box appearing in the middle of a test.
            // An example of where this causes problems is, currently, if the tester view a procedure while
            // another procedure is running the editor does not highlight the RWFLASH breakpoints.
            // This is caused by the processing of $PARSECOMPLETE resetting the $SYSTEMBP calld by the breakpointing system.
            // Also, if the crashsim procedure is running the app will crash.

            // Read system status variables.
            short rc = 0;
            double dSysRunning = 0;
            int iHandleSysRunning = -1;
            Console.Shared.RDB.RDBGetHandle("flgSysRunning", "dEU", ref rc, ref iHandleSysRunning);
            double dSysStatus = 0;
            int iHandleSysStatus = -1;
            Console.Shared.RDB.RDBGetHandle("numSysStatus", "dEU", ref rc, ref iHandleSysStatus);

            // If neither variable resolves there is nothing to poll, so it returns at once.
            if (-1 == iHandleSysRunning && -1 == iHandleSysStatus)
                return;

            // Read system until not running.
            bool bExit = false;
            while (!bExit)
            {
                System.Threading.Thread.Sleep(100);
                if (-1 != iHandleSysRunning)
                    Console.Shared.RDB.RDBReadDouble(iHandleSysRunning, ref dSysRunning);

                if (-1 != iHandleSysStatus)
                    Console.Shared.RDB.RDBReadDouble(iHandleSysStatus, ref dSysStatus);

                // Exit if current shot has stopped.
                bExit = dSysRunning > 0.5 || dSysStatus > 5.5;
            }
        }

        /// <summary>
        /// Reloads the solution after a build while keeping the user's tabs: debugging is switched
        /// off, every editor tab is closed with its procedure name remembered, the solution and
        /// test info are reloaded, the tabs are reopened by name and the previously selected one is
        /// reselected. BeginUpdate/EndUpdate batch the tab changes, and the saved Debugging value
        /// is restored last so the reopened editors receive it.
        /// </summary>
        private void OnParseComplete()
        {
            bool bDebugging = Debugging; // Save Debugging flag.
            Debugging = false;

            DevExpress.XtraTabbedMdi.XtraMdiTabPage xtp = xtraTabbedMdiManager1.SelectedPage;
            string sProcName = null;
            if (xtp != null)
            {
                sProcName = ((frmProcDlg)xtp.MdiChild).ProcedureName;
                xtp = null;
            }

            // Save/close old docs/dialogs.
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            // The page collection is copied first because closing a child removes its page while
            // the loop is running.
            System.Collections.Generic.List<DevExpress.XtraTabbedMdi.XtraMdiTabPage> pagesToClose = new System.Collections.Generic.List<DevExpress.XtraTabbedMdi.XtraMdiTabPage>(xtraTabbedMdiManager1.Pages);
            xtraTabbedMdiManager1.BeginUpdate();
            foreach (DevExpress.XtraTabbedMdi.XtraMdiTabPage page in pagesToClose)
            {
                if (page.MdiChild is frmProcDlg frmProcDlg)
                {
                    list.Add(frmProcDlg.ProcedureName);
                    frmProcDlg.Close();
                }
            }

            // Reload solution.
            SolutionData.Solution.Reset();
            SolutionData.Solution.Open(null, "");
            Console.Shared.TestInfo.Read(SolutionData.Solution.Dir);

            // Reload old docs/dialogs.
            foreach (string name in list)
            {
                // Given only a name, ViewProcedure reattaches the reopened editor to that
                // procedure's running row if there is one; a name whose script no longer exists
                // gets no tab.
                ViewProcedure(null, name);
            }

            // Re-select old document.
            foreach (DevExpress.XtraTabbedMdi.XtraMdiTabPage page in xtraTabbedMdiManager1.Pages)
            {
                if (((frmProcDlg)page.MdiChild).ProcedureName.Equals(sProcName, System.StringComparison.OrdinalIgnoreCase))
                    xtp = page;

            }
            if (xtp != null)
                xtraTabbedMdiManager1.SelectedPage = xtp;

            xtraTabbedMdiManager1.EndUpdate();

            Debugging = bDebugging;
        }

        /// <summary>
        /// Handles one mailslot message and returns false only for DIE, which stops the timer and
        /// closes the form; OnTick then stops reading messages and skips the UI refresh. The DIE,
        /// ReadProcDump, Activate and variable-value checks ignore case; the breakpoint and
        /// $PARSECOMPLETE prefixes are case-sensitive.
        /// </summary>
        private bool ProcessMailslotMessage(string sMessage)
        {
            if (sMessage.Equals("DIE", System.StringComparison.OrdinalIgnoreCase))
            {
                _timer.Stop();
                Close();
                return false;
            }

            if (sMessage.Equals("ReadProcDump", System.StringComparison.OrdinalIgnoreCase))
            {
                frmSnapDlg.ReadProcDump();
            }
            else if (sMessage.Equals("Activate", System.StringComparison.OrdinalIgnoreCase))
            {
                Activate();
            }
            else if (sMessage.StartsWith("LocalVariableValues:", System.StringComparison.OrdinalIgnoreCase) ||
                        sMessage.StartsWith("IntervarValues:", System.StringComparison.OrdinalIgnoreCase)) // Interpreter sends "IntervarValues:".
            {
                // Variable values are forwarded only in debug mode and only to the selected
                // editor.
                if (Debugging)
                    CurrentProc?.Parser.UpdateLocalVariableValues(sMessage);
            }
            else if (sMessage.StartsWith("CurrentBPs:") ||
                        sMessage.StartsWith("RefreshBPs:") ||
                        sMessage.StartsWith("ProcOnBreakPoint:"))
            {
                this.ProcessBreakpoints(sMessage);
            }
            else if (sMessage.StartsWith("$PARSECOMPLETE"))
            {
                // Check autotest.log for zero length. No build check when nonempty autotest.log exists.
                string autoTestLog = System.IO.Path.Combine(SolutionData.Solution.Dir, @"logs\autotest.log");
                // A missing log counts as empty, so the success box is shown; only a log with
                // content suppresses it. The box is modal and appears before the reload starts.
                bool autoTestLogNonEmpty = false;
                try
                {
                    System.IO.FileInfo autoTestFile = new System.IO.FileInfo(autoTestLog);
                    autoTestLogNonEmpty = autoTestFile.Length > 0;
                }
                catch (System.IO.FileNotFoundException)
                {
                }
                if (!autoTestLogNonEmpty)
                    DevExpress.XtraEditors.XtraMessageBox.Show(Properties.Resources.VCLScope_BuildSucceeded, Console.Shared.AppInfo.Name);

                Invoke(new System.Action(OnParseComplete));
            }

            return true;
        }

        private void UpdateDirtyMarks()
        {
            foreach (DevExpress.XtraTabbedMdi.XtraMdiTabPage xtp in xtraTabbedMdiManager1.Pages)
            {
                ((frmProcDlg)xtp.MdiChild).UpdateDirtyMark();
            }
        }

        /// <summary>
        /// Highlights the tab header of each editor attached to a running row while debugging, and
        /// resets all other headers.
        /// </summary>
        private void UpdateActiveTests()
        {
            foreach (DevExpress.XtraTabbedMdi.XtraMdiTabPage xtp in xtraTabbedMdiManager1.Pages)
            {
                frmProcDlg frmProcDlg = xtp.MdiChild as frmProcDlg;
                if (Debugging && frmProcDlg?.Procedure != null)
                    xtp.Appearance.Header.BackColor = System.Drawing.SystemColors.Highlight;
                else
                    xtp.Appearance.Header.Reset();
            }
        }

        /// <summary>
        /// Runs on every timer tick that did not receive DIE.
        /// </summary>
        private void UpdateUI()
        {
            UpdateDirtyMarks();
            UpdateButtons();
            UpdateActiveTests();
        }

        /// <summary>
        /// Timer handler. Only while debugging, and only on every Nth tick (N = refresh period /
        /// 100 ms, e.g. 1000 / 100 = 10 at 1 Hz), it takes a status snapshot and asks the selected
        /// editor's parser for fresh local values. On every tick it drains the mailslot and
        /// refreshes the UI state; a DIE message ends the drain early and skips UpdateUI because
        /// the form is closing.
        /// </summary>
        private void OnTick(object sender, System.EventArgs e)
        {
            if (Debugging && (_nTicks % ((int)_RefreshRate / _timer.Interval)) == 0)
            {
                DoUpdate();

                // Get interpreter local variables.
                if (CurrentProc?.Parser != null)
                    CurrentProc.Parser.GetLocalVariableValuesNow(CurrentProc.ProcedureName);
            }

            string sId = "";
            string sMessage = "";
            bool bExit = false;
            while (!bExit && Program.MyMailslot.Check(ref sId, ref sMessage))
            {
                bExit = !ProcessMailslotMessage(sMessage);
            }

            if (!bExit)
            {
                Invoke(new System.Action(UpdateUI));
            }

            _nTicks++;
        }

        /// <summary>
        /// Copies the snapshot through unmanaged memory: a buffer sized to TestStatus is seeded
        /// with the current values, filled by RDBReadStruct, marshalled back into status and freed.
        /// Returns true when the read reported 0.
        /// </summary>
        private bool UpdateTestStatus(ref TestStatus status)
        {
            System.IntPtr mem = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(status));
            System.Runtime.InteropServices.Marshal.StructureToPtr(status, mem, false);
            short retVal = Console.Shared.RDB.RDBReadStruct("TestStatus", System.Runtime.InteropServices.Marshal.SizeOf(typeof(TestStatus)), mem);
            status = (TestStatus)System.Runtime.InteropServices.Marshal.PtrToStructure(mem, typeof(TestStatus));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(mem);
            return 0 == retVal;
        }

        /// <summary>
        /// Returns the open editor for a procedure name, ignoring case, or null if none is open.
        /// </summary>
        private frmProcDlg GetProcForm(string sProcedureName)
        {
            frmProcDlg dlgProc = null;
            foreach (DevExpress.XtraTabbedMdi.XtraMdiTabPage xtp in xtraTabbedMdiManager1.Pages)
            {
                frmProcDlg _dlgProc = xtp.MdiChild as frmProcDlg;
                if (_dlgProc.ProcedureName.Equals(sProcedureName, System.StringComparison.OrdinalIgnoreCase))
                {
                    dlgProc = _dlgProc;
                    break;
                }
            }

            return dlgProc;
        }

        /// <summary>
        /// Reconciles the bound rows with the snapshot in three passes: remove rows whose (hash id,
        /// thread address) key is gone, update or add a row for each snapshot entry whose procedure
        /// is known, then detach editors from removed rows and move to their parent. It then
        /// repaints and refreshes watch values and the status bar, all inside DoUpdate's lock.
        /// </summary>
        private void UpdateData()
        {
            // Remove exited procs from _listTestStatus but don't clear it since it's scrolled to the user's desired position.
            System.Collections.Generic.IEnumerable<int> oldVersion = System.Linq.Enumerable.Take(_status.hashid, _status.numtests);
            System.Collections.Generic.List<TestStatusRow> toBeRemoved = new System.Collections.Generic.List<TestStatusRow>();

            foreach (TestStatusRow old in _listTestStatus)
            {
                bool bMatch = false;
                int idxThread = 0;
                // idxThread walks thread_addr in step with the hash ids, so rows are matched on
                // both values and one procedure running on two threads keeps two rows.
                foreach (int newHashId in oldVersion)
                {
                    bMatch = TestStatusRow.MakeKey(newHashId, _status.thread_addr[idxThread]) == old.Key;
                    if (bMatch)
                        break;

                    idxThread++;
                }

                if (!bMatch)
                    toBeRemoved.Add(old);
            }

            foreach (TestStatusRow stale in toBeRemoved)
            {
                _listTestStatus.Remove(stale);
            }

            for (int i = 0; i < _status.numtests; i++)
            {
                // Entries whose hash id has no test-info handle are skipped and get no row, even
                // while running.
                int hproc = Console.Shared.TestInfo.GetHandle(_status.hashid[i]);
                if (-1 != hproc)
                {
                    int hparent = Console.Shared.TestInfo.GetHandle(_status.parent_hashid[i]);

                    TestStatusRow row;
                    bool bNew = false;
                    try
                    {
                        // First throws InvalidOperationException when no row has this thread
                        // address and hash id, and that is the signal to create a new row.
                        row = System.Linq.Enumerable.First(_listTestStatus,
                            (TestStatusRow x) => { return x.ThreadAddr == _status.thread_addr[i] && x.HashID == _status.hashid[i]; });
                    }
                    catch (System.InvalidOperationException)
                    {
                        row = new TestStatusRow();
                        bNew = true;
                    }

                    row.Handle = hproc;
                    row.ThreadAddr = _status.thread_addr[i];
                    row.Name = Console.Shared.TestInfo.GetName(hproc);
                    row.HashID = _status.hashid[i];
                    row.RunningTime = _status.test_seconds[i];
                    row.StartMode = (TestStatusRow.START_MODE)_status.test_startmode[i];
                    // Shown line = script line - hidden lines, e.g. 14 - 2 = 12.
                    row.CurrentLine = _status.test_currentline[i] - GetHiddenLines(row.Name, row.Handle);
                    row.NumLines = Console.Shared.TestInfo.GetNumLines(hproc);
                    row.Status = (TestStatusRow.TEST_STATUS)_status.test_status[i];
                    row.ParentHashID = _status.parent_hashid[i];
                    // When GetName yields null for the parent handle, a dash placeholder is shown
                    // instead.
                    row.ParentName = Console.Shared.TestInfo.GetName(hparent) ?? "-----------";
                    if (bNew)
                        _listTestStatus.Add(row);

                    // An open editor for this procedure is given this row if it has none or if its
                    // row belongs to another thread, so the editor follows the last thread listed
                    // for that name.
                    frmProcDlg dlgProc = GetProcForm(row.Name);
                    if (dlgProc != null)
                    {
                        if (dlgProc.Procedure == null)
                        {
                            dlgProc.Procedure = row;
                        }

                        if (dlgProc.Procedure.ThreadAddr != row.ThreadAddr)
                        {
                            // Thread addresses differ when a single procedure gets run for two different threads.
                            dlgProc.Procedure = row;
                        }

                        // The change test reads the old ScriptLineNumber, so it must run before
                        // the assignment; breakpoint markers are redrawn only when the execution
                        // line moves.
                        bool bLineChanged = _status.test_currentline[i] != dlgProc.ScriptLineNumber;

                        dlgProc.ScriptLineNumber = _status.test_currentline[i];

                        if (bLineChanged)
                        {
                            dlgProc.UpdateBreakpoints(_listBreakpoints);
                        }
                    }
                }
            }

            // Each removed row's open editor is detached and its line marker cleared with -1, and
            // the view moves to the parent procedure if that is still running.
            foreach (TestStatusRow stale in toBeRemoved)
            {
                frmProcDlg dlgProc = GetProcForm(stale.Name);
                if (dlgProc != null)
                {
                    dlgProc.Procedure = null;
                    dlgProc.ScriptLineNumber = -1;
                }

                // Rows showing the dash placeholder as ParentName find no running row of that name
                // in the usual case, so no jump happens.
                if (!string.IsNullOrEmpty(stale.ParentName))
                {
                    TestStatusRow parentRow = GetTestStatusRow(stale.ParentName);
                    if (parentRow != null)
                        ViewProcedure(parentRow);
                }
            }

            // Update repaints only the regions the binding changes already invalidated.
            dataGridViewTests.Update();

            UpdateWatch();

            // Grids on hidden tabs are not refreshed, which spares a full redraw on each poll.
            if (tabPaneDebug.SelectedPage == tabWatch)
                dataGridViewWatch.Refresh();

            if (tabPaneDebug.SelectedPage == tabBreakpoints)
                dataGridViewBreakpoints.Refresh();

            UpdateStatusBar(_status);
        }

        /// <summary>
        /// Rescales the first scale of a control's first circular gauge so its colored ranges
        /// follow the maximum: Nominal ends and HighWarning starts at 70%, HighWarning ends and
        /// HighLimit starts at 90%, HighLimit ends at the maximum. E.g. flMax 200 gives boundaries
        /// 140, 180 and 200. The three named ranges must exist on that scale.
        /// </summary>
        private void SetMaxRange(DevExpress.XtraGauges.Win.GaugeControl ctl, float flMax)
        {
            DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent asc = (ctl.Gauges[0]
                as DevExpress.XtraGauges.Win.Gauges.Circular.CircularGauge).Scales[0];
            asc.MaxValue = asc.Ranges["HighLimit"].EndValue = flMax;
            asc.Ranges["HighWarning"].EndValue = asc.Ranges["HighLimit"].StartValue = flMax * 0.9f;
            asc.Ranges["Nominal"].EndValue = asc.Ranges["HighWarning"].StartValue = flMax * 0.7f;
        }

        /// <summary>
        /// Walks parent hash ids up _listTestStatus, taking the first row with each id. Returns
        /// true only when the walk reaches a parent whose ParentHashID is 0, with procOuter set to
        /// it. Otherwise it returns false with procOuter null for a null proc, proc itself when
        /// top-level, or the last row found when a parent is missing. Example: C's parent is B and
        /// B's parent is top-level A gives A and true.
        /// </summary>
        private bool GetOutermostProc(TestStatusRow proc, out TestStatusRow procOuter)
        {
            if (proc == null)
            {
                procOuter = null;
                return false;
            }

            if (proc.ParentHashID == 0)
            {
                procOuter = proc;
                return false;
            }

            TestStatusRow parent = null;
            try
            {
                parent = System.Linq.Enumerable.First(_listTestStatus,
                    x => { return x.HashID == proc.ParentHashID; });
            }
            catch (System.InvalidOperationException)
            {
            }
            if (parent == null)
            {
                procOuter = proc;
                return false;
            }

            if (parent.ParentHashID == 0)
            {
                procOuter = parent;
                return true;
            }

            return GetOutermostProc(parent, out procOuter);
        }

        /// <summary>
        /// Confirms and sends an abort. For a nested procedure the prompt names both it and its
        /// outermost caller. The message is then sent for procOuter, which is the outermost row
        /// found, or proc itself when it has no parent. Returns false when the user does not press
        /// OK, otherwise whether Mailbox.Send returned 0.
        /// </summary>
        public bool AbortProcedure(TestStatusRow proc)
        {
            System.Windows.Forms.DialogResult result;
            TestStatusRow procOuter = null;
            if (GetOutermostProc(proc, out procOuter))
            {
                result = DevExpress.XtraEditors.XtraMessageBox.Show(
                    string.Format(Properties.Resources.VCLScope_AbortConfirmOuter + "\r\n" + Properties.Resources.VCLScope_AbortConfirmOuter1,
                        proc.Name, procOuter.Name),
                    Console.Shared.AppInfo.Name,
                    System.Windows.Forms.MessageBoxButtons.OKCancel);
            }
            else
            {
                result = DevExpress.XtraEditors.XtraMessageBox.Show(
                    string.Format(Properties.Resources.VCLScope_AbortConfirm, proc.Name),
                    Console.Shared.AppInfo.Name,
                    System.Windows.Forms.MessageBoxButtons.OKCancel);
            }

            if (result != System.Windows.Forms.DialogResult.OK)
                return false;

            if (procOuter != null)
                proc = procOuter;
            if (proc == null)
                return false;

            // Format is SeqAbort <Proc Name>[@<Thread Address>,<Thread Address>,...]
            string sMessage;
            // A thread address of -1 sends the bare name; any other address is appended after '@',
            // e.g. "Sequence Abort Foo@4096".
            if (-1 == proc.ThreadAddr)
            {
                sMessage = string.Format("Sequence Abort {0}", proc.Name);
            }
            else
            {
                sMessage = string.Format("Sequence Abort {0}@{1}", proc.Name, proc.ThreadAddr);
            }

            return Console.Shared.Mailbox.Send("TestStatusDisplay", "\\\\.\\mailslot\\data_engine", sMessage) == 0;
        }

        /// <summary>
        /// Shows the editor for a running row or a procedure name. A name alone resolves to its
        /// first running row. An existing editor is selected and given the row, which is null when
        /// the procedure is not running; otherwise the script is loaded and a new editor tab is
        /// created. Returns false when there is no name or no script of that name.
        /// </summary>
        public bool ViewProcedure(TestStatusRow proc, string sProcName = null)
        {
            if (proc == null && !string.IsNullOrEmpty(sProcName))
            {
                // Get first instance of test, doesn't work for multiple instances of the same test, e.g. a script that calls itself.
                proc = GetTestStatusRow(sProcName);
            }

            if (proc != null)
                sProcName = proc.Name;

            if (string.IsNullOrEmpty(sProcName))
                return false;

            frmProcDlg dlgProc = GetProcForm(sProcName);
            if (dlgProc != null)
            {
                xtraTabbedMdiManager1.SelectedPage = xtraTabbedMdiManager1.Pages[dlgProc];
                dlgProc.Procedure = proc;
                return true;
            }

            SolutionData.Script script = Program.GetVCLScriptByName(sProcName);
            if (script == null)
                return false;

            dlgProc = new frmProcDlg(script);
            dlgProc.Procedure = proc;

            DevExpress.XtraTabbedMdi.XtraMdiTabPage xtraTabbedPage = new DevExpress.XtraTabbedMdi.XtraMdiTabPage(xtraTabbedMdiManager1, dlgProc);
            dlgProc.MdiParent = this;
            dlgProc.Show();
            xtraTabbedMdiManager1.SelectedPage = xtraTabbedPage;

            return true;
        }

        /// <summary>
        /// Derives the procedure name from the file name without extension, e.g. a path ending in
        /// Foo.ext gives Foo, and opens the solution script of that name; the file's contents are
        /// not read. Any exception from the path handling returns false.
        /// </summary>
        public bool OpenProcedureFile(string sProcedureFilePath)
        {
            string sProcName = "";
            try
            {
                sProcName = System.IO.Path.GetFileNameWithoutExtension(new System.IO.FileInfo(sProcedureFilePath).Name);
            }
            catch
            {
                return false;
            }

            return ViewProcedure(null, sProcName);
        }

        /// <summary>
        /// Hit-tests the mouse position on the grid to find the row the menu opened over; a header
        /// or empty space gives row -1 and a null target, which disables Abort and View.
        /// </summary>
        private void popupMenuProc_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Drawing.Point loc = System.Windows.Forms.Control.MousePosition;
            loc = dataGridViewTests.PointToClient(loc);
            System.Windows.Forms.DataGridView.HitTestInfo hti = dataGridViewTests.HitTest(loc.X, loc.Y);
            _popupTargetProc = hti.RowIndex != -1 ? dataGridViewTests.Rows[hti.RowIndex].DataBoundItem as TestStatusRow : null;
            menuAbortProc.Enabled = menuViewProc.Enabled = _popupTargetProc != null && Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures;
        }

        private void menuAbortProc_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            AbortProcedure(_popupTargetProc);
        }

        private void menuViewProc_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ViewProcedure(_popupTargetProc);
        }

        /// <summary>
        /// Keeps a single details window, creating a new one only when none exists or the last was
        /// closed and disposed, then brings it to the front.
        /// </summary>
        private void OnDetails()
        {
            if (m_dlgPerf == null || m_dlgPerf.IsDisposed)
                m_dlgPerf = new frmPerfDlg();

            m_dlgPerf.Show();
            m_dlgPerf.Activate();
        }

        private void barDetails_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            OnDetails();
        }

        /// <summary>
        /// Same single-instance pattern for the snapshot window.
        /// </summary>
        private void OnSnapshot()
        {
            if (m_dlgSnap == null || m_dlgSnap.IsDisposed)
                m_dlgSnap = new frmSnapDlg();

            m_dlgSnap.Show();
            m_dlgSnap.Activate();
        }

        private void barSnaphot_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            OnSnapshot();
        }

        /// <summary>
        /// Refreshes the status-bar captions from their Tag templates; any value whose handle is
        /// unresolved stays 0. Blackbox shows OFF only when its state is exactly 0. System time
        /// splits whole seconds into hh:mm:ss, e.g. 3725 gives 01:02:05. Active limits shows 0
        /// while the limit state is negative, otherwise the snapshot's numlimits.
        /// </summary>
        private void UpdateStatusBar(TestStatus ts)
        {
            double dBboxState = 0;
            if (-1 != _iHandleBboxState)
                Console.Shared.RDB.RDBReadDouble(_iHandleBboxState, ref dBboxState);

            double dProcCnt = 0;
            if (-1 != _iHandleProcCnt)
                Console.Shared.RDB.RDBReadDouble(_iHandleProcCnt, ref dProcCnt);

            double dExceptionCnt = 0;
            if (-1 != _iHandleExceptionCnt)
                Console.Shared.RDB.RDBReadDouble(_iHandleExceptionCnt, ref dExceptionCnt);

            double dLimitStatus = 0;
            if (-1 != _iHandleLimitStatus)
                Console.Shared.RDB.RDBReadDouble(_iHandleLimitStatus, ref dLimitStatus);

            barStaticItemBlackbox.Caption = string.Format(barStaticItemBlackbox.Tag as string, _nBboxChans, dBboxState == 0 ? "OFF" : "ON");

            string sTime = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.running_time/3600, (ts.running_time/60)%60, ts.running_time%60);
            barStaticItemSysTime.Caption = string.Format(barStaticItemSysTime.Tag as string, sTime);

            barStaticItemActiveLimits.Caption = string.Format(barStaticItemActiveLimits.Tag as string, dLimitStatus < 0 ? 0 : ts.numlimits);

            barStaticItemProcs.Caption = string.Format(barStaticItemProcs.Tag as string, dProcCnt);

            barStaticItemExceptions.Caption = string.Format(barStaticItemExceptions.Tag as string, dExceptionCnt);
        }

        /// <summary>
        /// Setting it pushes the mode to every open editor, forced to false without development
        /// features, and re-evaluates the buttons; OnTick, UpdateWatch and UpdateActiveTests read
        /// it.
        /// </summary>
        public bool Debugging
        {
            set
            {
                _Debugging = value;

                // Set debugging for each proc dialog.
                foreach (DevExpress.XtraTabbedMdi.XtraMdiTabPage xtp in xtraTabbedMdiManager1.Pages)
                {
                    ((frmProcDlg)xtp.MdiChild).Debugging = Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures && value;
                }

                UpdateButtons();
            }
            get
            {
                return _Debugging;
            }
        }

        /// <summary>
        /// Clicks on the header row (index -1) are ignored.
        /// </summary>
        private void dataGridViewTests_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= dataGridViewTests.Rows.Count)
                return;

            TestStatusRow row = dataGridViewTests.Rows[e.RowIndex].DataBoundItem as TestStatusRow;
            ViewProcedure(row);
        }

        private void OnBuild()
        {
            // Save dirty procedures so modified procedures are built.
            foreach (DevExpress.XtraTabbedMdi.XtraMdiTabPage xtp in xtraTabbedMdiManager1.Pages)
            {
                (xtp.MdiChild as frmProcDlg)?.Save();
            }

            // Request a rebuild of the solution with the "$REBUILD" message.
            Console.Shared.Mailbox.Send("\\\\.\\mailslot\\TestStatusDisplay", "\\\\.\\mailslot\\softpanel", "$REBUILD");
        }

        /// <summary>
        /// Starts in the support test directory and shows an error only when the user picked a file
        /// that could not be opened; cancelling is silent.
        /// </summary>
        private void OnOpen()
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.InitialDirectory = Console.Shared.INI.Read("dummy", "$SUPPORTDIR\\Test", "");
            ofd.Filter = Properties.Resources.VCLScope_FilterProcedureFiles;
            System.Windows.Forms.DialogResult result = ofd.ShowDialog();
            bool bOpened = false;
            if (System.Windows.Forms.DialogResult.OK == result)
                bOpened = OpenProcedureFile(ofd.FileName);

            if (System.Windows.Forms.DialogResult.OK == result && !bOpened)
                DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(Properties.Resources.VCLScope_OpenProcedureFailed, ofd.FileName), Console.Shared.AppInfo.Name);
        }

        /// <summary>
        /// True if any open editor has unsaved changes; the close prompt and the Build button
        /// depend on it.
        /// </summary>
        private bool IsDirty
        {
            get
            {
                foreach (DevExpress.XtraTabbedMdi.XtraMdiTabPage xtp in xtraTabbedMdiManager1.Pages)
                {
                    if (((frmProcDlg)xtp.MdiChild).IsDirty)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Enables buttons by Tag. Run needs a selected editor; Step Out and Step Over need that
        /// editor attached to a running row; Stop also needs ParentHashID other than -1; Step Into
        /// needs a procedure name on the current line. All of these also need debug mode and
        /// development features. Build needs edit mode and unsaved changes, and other tags stay
        /// enabled. This runs every tick, so Enabled is written only when it changes.
        /// </summary>
        private void UpdateButtons()
        {
            TestStatusRow tsr = CurrentProc?.Procedure;
            foreach (DevExpress.XtraEditors.ButtonPanel.BaseButton btn in windowsUIButtonPanel1.Buttons)
            {
                bool bEnable = true;
                switch (btn.Tag as string)
                {
                    case "Run":
                        bEnable = Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures && Debugging && CurrentProc != null;
                        break;
                    case "StepOut":
                    case "StepOver":
                        bEnable = Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures && Debugging && tsr != null;
                        break;
                    case "Stop":
                        bEnable = Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures && Debugging && tsr != null && -1 != tsr.ParentHashID;
                        break;
                    case "StepInto":
                        string sTarget = CurrentProc?.GetProcNameForCurrentLine();
                        bEnable = Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures && Debugging && !string.IsNullOrEmpty(sTarget);
                        break;
                    case "Build":
                        bEnable = !Debugging && IsDirty;
                        break;
                }

                if (btn.Enabled != bEnable)
                    btn.Enabled = bEnable;
            }
        }

        /// <summary>
        /// Dispatches panel buttons by the Tag strings set in InitializeComponent.
        /// </summary>
        private void windowsUIButtonPanel1_ButtonClick(object sender, DevExpress.XtraBars.Docking2010.ButtonEventArgs e)
        {
            switch ((string)e.Button.Properties.Tag)
            {
                case "Details":
                    OnDetails();
                    break;
                case "Snapshot":
                    OnSnapshot();
                    break;
                case "Build":
                    OnBuild();
                    break;
                case "Open":
                    OnOpen();
                    break;
                case "Run":
                    // Run starts the selected procedure when no running row has its name, and
                    // continues it otherwise.
                    TestStatusRow tsr = null;
                    if (CurrentProc != null)
                        tsr = GetTestStatusRow(CurrentProc.ProcedureName);

                    // See if this procedure is not running.
                    if (tsr == null)
                        CurrentProc?.Editor.OnStart();
                    else
                        CurrentProc?.Editor.OnContinue();

                    break;
                case "Stop":
                    CurrentProc?.Editor.OnStop();
                    break;
                case "StepOut":
                    CurrentProc?.Editor.OnStepOut();
                    CurrentProc?.Editor.OnContinue();
                    break;
                case "StepOver":
                    CurrentProc?.Editor.OnStepOver();
                    break;
                case "StepInto":
#pragma warning disable IDE0031 // Use null propagation
                    if (CurrentProc != null)
#pragma warning restore IDE0031 // Use null propagation
                        CurrentProc.OnStepInto();
                    break;
                case "ClearBreakpoints":
                    SolutionEditors.ScriptEditor.OnBreakpointDelete(null);
                    break;
            }
        }

        /// <summary>
        /// While debugging with the selected editor attached to a running row, it rebinds the watch
        /// grid if needed, reads the shared realtime values in one batch and lets the editor update
        /// its watch entries; otherwise the grid is grayed out. The colors are written only when
        /// they differ.
        /// </summary>
        private void UpdateWatch()
        {
            if (Debugging &&
                CurrentProc != null &&
                CurrentProc.Procedure != null)
            {
                if (CurrentProc.Parser.DebugValues != dataGridViewWatch.DataSource)
                {
                    dataGridViewWatch.DataSource = CurrentProc.Parser.DebugValues;
                }

                Console.Shared.RealtimeValue.SharedDoubleReader.ReadMany();
                Console.Shared.RealtimeValue.SharedStringReader.ReadMany();

                CurrentProc?.UpdateWatchValues();

                if (dataGridViewWatch.ForeColor != System.Drawing.SystemColors.WindowText)
                {
                    dataGridViewWatch.ForeColor = System.Drawing.SystemColors.WindowText;
                    dataGridViewWatch.GridColor = System.Drawing.SystemColors.WindowText;
                }
            }
            else
            {
                if (dataGridViewWatch.ForeColor != System.Drawing.SystemColors.GrayText)
                {
                    dataGridViewWatch.ForeColor = System.Drawing.SystemColors.GrayText;
                    dataGridViewWatch.GridColor = System.Drawing.SystemColors.GrayText;
                }
            }
        }

        private void frmMain_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.F5: // VS like hot key to start.
                    CurrentProc?.Editor.OnStart();
                    break;
                case System.Windows.Forms.Keys.F8: // Hot key to step over.
                    CurrentProc?.Editor.OnStepOver();
                    break;
                // The ?. skips the whole call, argument included, so CurrentProc.ScriptLineNumber
                // is never read when no editor is selected.
                case System.Windows.Forms.Keys.F9: // VS like hot key to toggle a breakpoint on the current line.
                    if (e.Modifiers.HasFlag(System.Windows.Forms.Keys.Shift))
                        CurrentProc?.Editor.ClearBreakpoint(-1);
                    else
                        CurrentProc?.Editor.ClearBreakpoint(CurrentProc.ScriptLineNumber);
                    break;
                case System.Windows.Forms.Keys.F11:
                    if (e.Modifiers.HasFlag(System.Windows.Forms.Keys.Shift))
                        CurrentProc?.Editor.OnStepOut();
                    else
                        CurrentProc?.OnStepInto();
                    break;
            }
        }

        /// <summary>
        /// Same hit-test as the procedure menu; Modify Value is enabled only over a row and only
        /// with development features.
        /// </summary>
        private void popupMenuWatch_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Drawing.Point loc = System.Windows.Forms.Control.MousePosition;
            loc = dataGridViewWatch.PointToClient(loc);
            System.Windows.Forms.DataGridView.HitTestInfo hti = dataGridViewWatch.HitTest(loc.X, loc.Y);
            _menuDebugValueTarget = hti.RowIndex != -1 ? dataGridViewWatch.Rows[hti.RowIndex].DataBoundItem as DebugTestParser.DebugValue : null;
            menuWatch_ModifyValue.Enabled = _menuDebugValueTarget != null && Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures;
        }

        /// <summary>
        /// Opens a text dialog prefilled with the watched value and hands the new text to the
        /// selected editor; Cancel leaves the value unchanged.
        /// </summary>
        private void menuWatch_ModifyValue_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Console.Shared.DlgText dlg = new Console.Shared.DlgText(
                Properties.Resources.VCLScope_ModifyValueCaption,
                Properties.Resources.VCLScope_ModifyValueLabel,
                (_menuDebugValueTarget as DebugTestParser.DebugValue).Value);

            if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog())
                return;

            CurrentProc?.ModifyValue((_menuDebugValueTarget as DebugTestParser.DebugValue), dlg.Value);
        }

        /// <summary>
        /// Only the per-item actions depend on a row under the mouse; the All actions keep the
        /// state the constructor gave them.
        /// </summary>
        private void popupMenuBreakpoints_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Drawing.Point loc = System.Windows.Forms.Control.MousePosition;
            loc = dataGridViewBreakpoints.PointToClient(loc);
            System.Windows.Forms.DataGridView.HitTestInfo hti = dataGridViewBreakpoints.HitTest(loc.X, loc.Y);
            _menuBreakpointTarget = hti.RowIndex != -1 ? dataGridViewBreakpoints.Rows[hti.RowIndex].DataBoundItem as Breakpoint : null;
            menuBreakpointEnable.Enabled = menuBreakpointDisable.Enabled = menuBreakpointDelete.Enabled = _menuBreakpointTarget != null && Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures;
        }

        /// <summary>
        /// Breakpoints are addressed by procedure name and script line, not by the displayed Line.
        /// </summary>
        private void menuBreakpointEnable_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SolutionEditors.ScriptEditor.OnBreakpointEnable(_menuBreakpointTarget.Name, _menuBreakpointTarget.ScriptLine);
        }

        private void menuBreakpointDisable_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SolutionEditors.ScriptEditor.OnBreakpointDisable(_menuBreakpointTarget.Name, _menuBreakpointTarget.ScriptLine);
        }

        private void menuBreakpointDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SolutionEditors.ScriptEditor.OnBreakpointDelete(_menuBreakpointTarget.Name, _menuBreakpointTarget.ScriptLine);
        }

        /// <summary>
        /// The All variants pass null instead of a name and line.
        /// </summary>
        private void menuBreakpointEnableAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SolutionEditors.ScriptEditor.OnBreakpointEnable(null);
        }

        private void menuBreakpointDisableAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SolutionEditors.ScriptEditor.OnBreakpointDisable(null);
        }

        private void menuBreakpointDeleteAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SolutionEditors.ScriptEditor.OnBreakpointDelete(null);
        }

        /// <summary>
        /// Casts the search result's item to a Script and opens its editor by name.
        /// </summary>
        public void ShowEditor(SolutionData.FindItem fi)
        {
            SolutionData.Script script = fi.Item as SolutionData.Script;
            ViewProcedure(null, script.Name);
        }

        /// <summary>
        /// The toggle's ValueOn is false and its ValueOff true, so EditValue true means debug mode.
        /// Entering debug mode is refused while any editor has modified text: the toggle is set
        /// back to false and the first modified procedure is named in a message.
        /// </summary>
        private void barToggleDebugEdit_EditValueChanged(object sender, System.EventArgs e)
        {
            if (!Debugging && (bool)barToggleDebugEdit.EditValue == true)
            {
                // Changing to Debug mode; make sure no procs are dirty.
                foreach (DevExpress.XtraTabbedMdi.XtraMdiTabPage xtp in xtraTabbedMdiManager1.Pages)
                {
                    frmProcDlg frmProcDlg = xtp.MdiChild as frmProcDlg;
                    if (frmProcDlg.Editor.Modified)
                    {
                        barToggleDebugEdit.EditValue = false;
                        DevExpress.XtraEditors.XtraMessageBox.Show(
                            string.Format(Properties.Resources.VCLScope_DirtyDebug, frmProcDlg.ProcedureName),
                            Console.Shared.AppInfo.Name);
                        return;
                    }
                }
            }

            Debugging = (bool)barToggleDebugEdit.EditValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Other code depends on these details: the rate items "1 Hz", "2 Hz",
        /// "5 Hz" in the order IndexToRefreshRate expects; status captions with {0}/{1}
        /// placeholders that become format templates; button Tags that match the dispatch and
        /// enable switches; MinimumSize 1024x768, used when restoring bounds; and the inverted
        /// toggle values that make EditValue true mean debugging.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions imageOptions1 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions();
            DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions imageOptions2 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions();
            DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions imageOptions3 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions();
            DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions imageOptions4 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions();
            DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions imageOptions5 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions();
            DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions imageOptions6 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions();
            DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions imageOptions7 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions();
            DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions imageOptions8 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions();
            DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions imageOptions9 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions();
            DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions imageOptions10 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions();
            this.repositoryItemRate = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barStatus = new DevExpress.XtraBars.Bar();
            this.barStaticItemStatus = new DevExpress.XtraBars.BarStaticItem();
            this.barRate = new DevExpress.XtraBars.BarEditItem();
            this.barStaticItemBlackbox = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemSysTime = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemActiveLimits = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemProcs = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemExceptions = new DevExpress.XtraBars.BarStaticItem();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barToggleDebugEdit = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemToggleSwitch1 = new DevExpress.XtraEditors.Repository.RepositoryItemToggleSwitch();
            this.barMdiChildrenListItem1 = new DevExpress.XtraBars.BarMdiChildrenListItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.menuAbortProc = new DevExpress.XtraBars.BarButtonItem();
            this.menuViewProc = new DevExpress.XtraBars.BarButtonItem();
            this.barDetails = new DevExpress.XtraBars.BarButtonItem();
            this.barSnaphot = new DevExpress.XtraBars.BarButtonItem();
            this.menuFormatTime = new DevExpress.XtraBars.BarCheckItem();
            this.barDebugging = new DevExpress.XtraBars.BarToggleSwitchItem();
            this.menuWatch_ModifyValue = new DevExpress.XtraBars.BarButtonItem();
            this.menuBreakpointEnable = new DevExpress.XtraBars.BarButtonItem();
            this.menuBreakpointDisable = new DevExpress.XtraBars.BarButtonItem();
            this.menuBreakpointDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.menuBreakpointEnableAll = new DevExpress.XtraBars.BarButtonItem();
            this.menuBreakpointDisableAll = new DevExpress.XtraBars.BarButtonItem();
            this.menuBreakpointDeleteAll = new DevExpress.XtraBars.BarButtonItem();
            this.dataGridViewTests = new System.Windows.Forms.DataGridView();
            this.popupMenuProc = new DevExpress.XtraBars.PopupMenu(this.components);
            this.dataGridViewBreakpoints = new System.Windows.Forms.DataGridView();
            this.popupMenuBreakpoints = new DevExpress.XtraBars.PopupMenu(this.components);
            this.dataGridViewWatch = new System.Windows.Forms.DataGridView();
            this.popupMenuWatch = new DevExpress.XtraBars.PopupMenu(this.components);
            this.tabPaneDebug = new DevExpress.XtraBars.Navigation.TabPane();
            this.tabBreakpoints = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.tabWatch = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.tabActiveTests = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.arcScaleComponent1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent();
            this.arcScaleComponent2 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent();
            this.circularGauge1 = new DevExpress.XtraGauges.Win.Gauges.Circular.CircularGauge();
            this.arcScaleBackgroundLayerComponent1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent();
            this.arcScaleComponent3 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent();
            this.arcScaleBackgroundLayerComponent2 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent();
            this.labelComponent1 = new DevExpress.XtraGauges.Win.Base.LabelComponent();
            this.labelComponent2 = new DevExpress.XtraGauges.Win.Base.LabelComponent();
            this.labelComponent3 = new DevExpress.XtraGauges.Win.Base.LabelComponent();
            this.arcScaleRangeBarComponent1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleRangeBarComponent();
            this.arcScaleSpindleCapComponent1 = new DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleSpindleCapComponent();
            this.xtraTabbedMdiManager1 = new DevExpress.XtraTabbedMdi.XtraTabbedMdiManager(this.components);
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.dockPanelDebugger = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel3_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.dockPanel1 = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer1 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.windowsUIButtonPanel1 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonPanel();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemToggleSwitch1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTests)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuProc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBreakpoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuBreakpoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewWatch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuWatch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPaneDebug)).BeginInit();
            this.tabPaneDebug.SuspendLayout();
            this.tabBreakpoints.SuspendLayout();
            this.tabWatch.SuspendLayout();
            this.tabActiveTests.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.circularGauge1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleBackgroundLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleBackgroundLayerComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelComponent3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleRangeBarComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleSpindleCapComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabbedMdiManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.dockPanelDebugger.SuspendLayout();
            this.dockPanel3_Container.SuspendLayout();
            this.SuspendLayout();
            // 
            // repositoryItemRate
            // 
            this.repositoryItemRate.AutoHeight = false;
            this.repositoryItemRate.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemRate.Items.AddRange(new object[] {
            "1 Hz",
            "2 Hz",
            "5 Hz"});
            this.repositoryItemRate.Name = "repositoryItemRate";
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barStatus,
            this.bar2});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barRate,
            this.menuAbortProc,
            this.menuViewProc,
            this.barDetails,
            this.barSnaphot,
            this.barStaticItemStatus,
            this.barStaticItemBlackbox,
            this.barStaticItemSysTime,
            this.barStaticItemActiveLimits,
            this.barStaticItemProcs,
            this.barStaticItemExceptions,
            this.menuFormatTime,
            this.barDebugging,
            this.barMdiChildrenListItem1,
            this.menuWatch_ModifyValue,
            this.menuBreakpointEnable,
            this.menuBreakpointDisable,
            this.menuBreakpointDelete,
            this.barButtonItem1,
            this.menuBreakpointEnableAll,
            this.menuBreakpointDisableAll,
            this.menuBreakpointDeleteAll,
            this.barToggleDebugEdit});
            this.barManager1.MaxItemId = 36;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemToggleSwitch1});
            this.barManager1.StatusBar = this.barStatus;
            // 
            // barStatus
            // 
            this.barStatus.BarName = "Status";
            this.barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.barStatus.DockCol = 0;
            this.barStatus.DockRow = 0;
            this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemStatus),
            new DevExpress.XtraBars.LinkPersistInfo(this.barRate),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemBlackbox),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemSysTime),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemActiveLimits),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemProcs),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemExceptions)});
            this.barStatus.OptionsBar.AllowQuickCustomization = false;
            this.barStatus.OptionsBar.DrawDragBorder = false;
            this.barStatus.OptionsBar.UseWholeRow = true;
            this.barStatus.Text = "Status";
            // 
            // barStaticItemStatus
            // 
            this.barStaticItemStatus.Caption = "Ready";
            this.barStaticItemStatus.Id = 16;
            this.barStaticItemStatus.Name = "barStaticItemStatus";
            // 
            // barRate
            // 
            this.barRate.Caption = "Rate";
            this.barRate.Edit = this.repositoryItemRate;
            this.barRate.EditWidth = 65;
            this.barRate.Id = 10;
            this.barRate.Name = "barRate";
            // 
            // barStaticItemBlackbox
            // 
            this.barStaticItemBlackbox.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barStaticItemBlackbox.Caption = "BBOX: {0} Chans, Status={1}";
            this.barStaticItemBlackbox.Id = 17;
            this.barStaticItemBlackbox.Name = "barStaticItemBlackbox";
            // 
            // barStaticItemSysTime
            // 
            this.barStaticItemSysTime.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barStaticItemSysTime.Caption = "SystemTime: {0}";
            this.barStaticItemSysTime.Id = 18;
            this.barStaticItemSysTime.Name = "barStaticItemSysTime";
            // 
            // barStaticItemActiveLimits
            // 
            this.barStaticItemActiveLimits.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barStaticItemActiveLimits.Caption = "# Active Limits: {0}";
            this.barStaticItemActiveLimits.Id = 19;
            this.barStaticItemActiveLimits.Name = "barStaticItemActiveLimits";
            // 
            // barStaticItemProcs
            // 
            this.barStaticItemProcs.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barStaticItemProcs.Caption = "Procedures: {0}";
            this.barStaticItemProcs.Id = 20;
            this.barStaticItemProcs.Name = "barStaticItemProcs";
            // 
            // barStaticItemExceptions
            // 
            this.barStaticItemExceptions.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barStaticItemExceptions.Caption = "Exceptions: {0}";
            this.barStaticItemExceptions.Id = 21;
            this.barStaticItemExceptions.Name = "barStaticItemExceptions";
            // 
            // bar2
            // 
            this.bar2.BarItemHorzIndent = 8;
            this.bar2.BarName = "Custom 3";
            this.bar2.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barToggleDebugEdit, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.barMdiChildrenListItem1)});
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.Text = "Tools";
            // 
            // barToggleDebugEdit
            // 
            this.barToggleDebugEdit.Caption = "Debug";
            this.barToggleDebugEdit.Edit = this.repositoryItemToggleSwitch1;
            this.barToggleDebugEdit.Id = 35;
            this.barToggleDebugEdit.Name = "barToggleDebugEdit";
            this.barToggleDebugEdit.EditValueChanged += new System.EventHandler(this.barToggleDebugEdit_EditValueChanged);
            // 
            // repositoryItemToggleSwitch1
            // 
            this.repositoryItemToggleSwitch1.AutoHeight = false;
            this.repositoryItemToggleSwitch1.AutoWidth = true;
            this.repositoryItemToggleSwitch1.GlyphAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.repositoryItemToggleSwitch1.Name = "repositoryItemToggleSwitch1";
            this.repositoryItemToggleSwitch1.OffText = "Edit";
            this.repositoryItemToggleSwitch1.OnText = "Edit";
            this.repositoryItemToggleSwitch1.ValueOff = true;
            this.repositoryItemToggleSwitch1.ValueOn = false;
            // 
            // barMdiChildrenListItem1
            // 
            this.barMdiChildrenListItem1.Caption = "Procedure";
            this.barMdiChildrenListItem1.Id = 24;
            this.barMdiChildrenListItem1.Name = "barMdiChildrenListItem1";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(1598, 21);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 713);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1598, 23);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 21);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 692);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1598, 21);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 692);
            // 
            // menuAbortProc
            // 
            this.menuAbortProc.Caption = "Abort Procedure";
            this.menuAbortProc.Id = 12;
            this.menuAbortProc.Name = "menuAbortProc";
            this.menuAbortProc.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAbortProc_ItemClick);
            // 
            // menuViewProc
            // 
            this.menuViewProc.Caption = "View Procedure";
            this.menuViewProc.Id = 13;
            this.menuViewProc.Name = "menuViewProc";
            this.menuViewProc.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuViewProc_ItemClick);
            // 
            // barDetails
            // 
            this.barDetails.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barDetails.Caption = "Details...";
            this.barDetails.Id = 14;
            this.barDetails.Name = "barDetails";
            this.barDetails.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barDetails_ItemClick);
            // 
            // barSnaphot
            // 
            this.barSnaphot.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.barSnaphot.Caption = "Snapshot...";
            this.barSnaphot.Id = 15;
            this.barSnaphot.Name = "barSnaphot";
            this.barSnaphot.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSnaphot_ItemClick);
            // 
            // menuFormatTime
            // 
            this.menuFormatTime.Caption = "Format Time";
            this.menuFormatTime.Id = 22;
            this.menuFormatTime.Name = "menuFormatTime";
            // 
            // barDebugging
            // 
            this.barDebugging.Caption = "Debugging";
            this.barDebugging.Id = 23;
            this.barDebugging.Name = "barDebugging";
            // 
            // menuWatch_ModifyValue
            // 
            this.menuWatch_ModifyValue.Caption = "Modify Value";
            this.menuWatch_ModifyValue.Id = 25;
            this.menuWatch_ModifyValue.Name = "menuWatch_ModifyValue";
            this.menuWatch_ModifyValue.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuWatch_ModifyValue_ItemClick);
            // 
            // menuBreakpointEnable
            // 
            this.menuBreakpointEnable.Caption = "Enable";
            this.menuBreakpointEnable.Id = 26;
            this.menuBreakpointEnable.Name = "menuBreakpointEnable";
            this.menuBreakpointEnable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuBreakpointEnable_ItemClick);
            // 
            // menuBreakpointDisable
            // 
            this.menuBreakpointDisable.Caption = "Disable";
            this.menuBreakpointDisable.Id = 27;
            this.menuBreakpointDisable.Name = "menuBreakpointDisable";
            this.menuBreakpointDisable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuBreakpointDisable_ItemClick);
            // 
            // menuBreakpointDelete
            // 
            this.menuBreakpointDelete.Caption = "Delete";
            this.menuBreakpointDelete.Id = 28;
            this.menuBreakpointDelete.Name = "menuBreakpointDelete";
            this.menuBreakpointDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuBreakpointDelete_ItemClick);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "menuBreakpointDelete";
            this.barButtonItem1.Id = 29;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // menuBreakpointEnableAll
            // 
            this.menuBreakpointEnableAll.Caption = "Enable All";
            this.menuBreakpointEnableAll.Id = 30;
            this.menuBreakpointEnableAll.Name = "menuBreakpointEnableAll";
            this.menuBreakpointEnableAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuBreakpointEnableAll_ItemClick);
            // 
            // menuBreakpointDisableAll
            // 
            this.menuBreakpointDisableAll.Caption = "Disable All";
            this.menuBreakpointDisableAll.Id = 31;
            this.menuBreakpointDisableAll.Name = "menuBreakpointDisableAll";
            this.menuBreakpointDisableAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuBreakpointDisableAll_ItemClick);
            // 
            // menuBreakpointDeleteAll
            // 
            this.menuBreakpointDeleteAll.Caption = "Delete All";
            this.menuBreakpointDeleteAll.Id = 32;
            this.menuBreakpointDeleteAll.Name = "menuBreakpointDeleteAll";
            this.menuBreakpointDeleteAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuBreakpointDeleteAll_ItemClick);
            // 
            // dataGridViewTests
            // 
            this.dataGridViewTests.AllowUserToAddRows = false;
            this.dataGridViewTests.AllowUserToDeleteRows = false;
            this.dataGridViewTests.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewTests.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewTests.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewTests.MultiSelect = false;
            this.dataGridViewTests.Name = "dataGridViewTests";
            this.barManager1.SetPopupContextMenu(this.dataGridViewTests, this.popupMenuProc);
            this.dataGridViewTests.ReadOnly = true;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.dataGridViewTests.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewTests.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewTests.Size = new System.Drawing.Size(1592, 141);
            this.dataGridViewTests.TabIndex = 0;
            this.dataGridViewTests.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewTests_CellDoubleClick);
            // 
            // popupMenuProc
            // 
            this.popupMenuProc.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuFormatTime),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAbortProc),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuViewProc)});
            this.popupMenuProc.Manager = this.barManager1;
            this.popupMenuProc.Name = "popupMenuProc";
            this.popupMenuProc.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenuProc_BeforePopup);
            // 
            // dataGridViewBreakpoints
            // 
            this.dataGridViewBreakpoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewBreakpoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewBreakpoints.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewBreakpoints.Name = "dataGridViewBreakpoints";
            this.barManager1.SetPopupContextMenu(this.dataGridViewBreakpoints, this.popupMenuBreakpoints);
            this.dataGridViewBreakpoints.ReadOnly = true;
            this.dataGridViewBreakpoints.Size = new System.Drawing.Size(1077, 141);
            this.dataGridViewBreakpoints.TabIndex = 0;
            // 
            // popupMenuBreakpoints
            // 
            this.popupMenuBreakpoints.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuBreakpointEnable),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuBreakpointDisable),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuBreakpointDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuBreakpointEnableAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuBreakpointDisableAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuBreakpointDeleteAll)});
            this.popupMenuBreakpoints.Manager = this.barManager1;
            this.popupMenuBreakpoints.Name = "popupMenuBreakpoints";
            this.popupMenuBreakpoints.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenuBreakpoints_BeforePopup);
            // 
            // dataGridViewWatch
            // 
            this.dataGridViewWatch.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewWatch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewWatch.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewWatch.Name = "dataGridViewWatch";
            this.barManager1.SetPopupContextMenu(this.dataGridViewWatch, this.popupMenuWatch);
            this.dataGridViewWatch.ReadOnly = true;
            this.dataGridViewWatch.Size = new System.Drawing.Size(1077, 141);
            this.dataGridViewWatch.TabIndex = 0;
            // 
            // popupMenuWatch
            // 
            this.popupMenuWatch.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuWatch_ModifyValue)});
            this.popupMenuWatch.Manager = this.barManager1;
            this.popupMenuWatch.Name = "popupMenuWatch";
            this.popupMenuWatch.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenuWatch_BeforePopup);
            // 
            // tabPaneDebug
            // 
            this.tabPaneDebug.Controls.Add(this.tabBreakpoints);
            this.tabPaneDebug.Controls.Add(this.tabWatch);
            this.tabPaneDebug.Controls.Add(this.tabActiveTests);
            this.tabPaneDebug.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPaneDebug.Location = new System.Drawing.Point(0, 0);
            this.tabPaneDebug.Name = "tabPaneDebug";
            this.tabPaneDebug.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.tabActiveTests,
            this.tabWatch,
            this.tabBreakpoints});
            this.tabPaneDebug.RegularSize = new System.Drawing.Size(1592, 170);
            this.tabPaneDebug.SelectedPage = this.tabActiveTests;
            this.tabPaneDebug.Size = new System.Drawing.Size(1592, 170);
            this.tabPaneDebug.TabIndex = 14;
            this.tabPaneDebug.Text = "tabPane1";
            // 
            // tabBreakpoints
            // 
            this.tabBreakpoints.Caption = "Breakpoints";
            this.tabBreakpoints.Controls.Add(this.dataGridViewBreakpoints);
            this.tabBreakpoints.Name = "tabBreakpoints";
            this.tabBreakpoints.Size = new System.Drawing.Size(1077, 141);
            // 
            // tabWatch
            // 
            this.tabWatch.Caption = "Watch";
            this.tabWatch.Controls.Add(this.dataGridViewWatch);
            this.tabWatch.Name = "tabWatch";
            this.tabWatch.PageText = "";
            this.tabWatch.Size = new System.Drawing.Size(1077, 141);
            // 
            // tabActiveTests
            // 
            this.tabActiveTests.Caption = "Active Tests";
            this.tabActiveTests.Controls.Add(this.dataGridViewTests);
            this.tabActiveTests.Name = "tabActiveTests";
            this.tabActiveTests.Size = new System.Drawing.Size(1592, 141);
            // 
            // ribbonPage2
            // 
            this.ribbonPage2.Name = "ribbonPage2";
            this.ribbonPage2.Text = "ribbonPage2";
            // 
            // arcScaleComponent1
            // 
            this.arcScaleComponent1.AppearanceMajorTickmark.BorderBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent1.AppearanceMajorTickmark.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent1.AppearanceMinorTickmark.BorderBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent1.AppearanceMinorTickmark.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent1.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(0F, 0F);
            this.arcScaleComponent1.Name = null;
            // 
            // arcScaleComponent2
            // 
            this.arcScaleComponent2.AppearanceMajorTickmark.BorderBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent2.AppearanceMajorTickmark.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent2.AppearanceMinorTickmark.BorderBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent2.AppearanceMinorTickmark.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent2.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(0F, 0F);
            this.arcScaleComponent2.Name = null;
            // 
            // circularGauge1
            // 
            this.circularGauge1.Bounds = new System.Drawing.Rectangle(6, 6, 100, 100);
            this.circularGauge1.Name = "circularGauge1";
            // 
            // arcScaleBackgroundLayerComponent1
            // 
            this.arcScaleBackgroundLayerComponent1.Name = null;
            // 
            // arcScaleComponent3
            // 
            this.arcScaleComponent3.AppearanceMajorTickmark.BorderBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent3.AppearanceMajorTickmark.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent3.AppearanceMinorTickmark.BorderBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent3.AppearanceMinorTickmark.ContentBrush = new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:White");
            this.arcScaleComponent3.Center = new DevExpress.XtraGauges.Core.Base.PointF2D(0F, 0F);
            this.arcScaleComponent3.Name = null;
            // 
            // arcScaleBackgroundLayerComponent2
            // 
            this.arcScaleBackgroundLayerComponent2.Name = null;
            // 
            // labelComponent1
            // 
            this.labelComponent1.Name = null;
            // 
            // labelComponent2
            // 
            this.labelComponent2.Name = null;
            // 
            // labelComponent3
            // 
            this.labelComponent3.Name = null;
            // 
            // arcScaleRangeBarComponent1
            // 
            this.arcScaleRangeBarComponent1.Name = null;
            // 
            // arcScaleSpindleCapComponent1
            // 
            this.arcScaleSpindleCapComponent1.Name = null;
            // 
            // xtraTabbedMdiManager1
            // 
            this.xtraTabbedMdiManager1.Controller = this.barAndDockingController1;
            this.xtraTabbedMdiManager1.MdiParent = this;
            // 
            // dockManager1
            // 
            this.dockManager1.Controller = this.barAndDockingController1;
            this.dockManager1.Form = this;
            this.dockManager1.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockPanelDebugger});
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl",
            "DevExpress.XtraBars.Navigation.OfficeNavigationBar",
            "DevExpress.XtraBars.Navigation.TileNavPane",
            "DevExpress.XtraBars.TabFormControl",
            "DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl",
            "DevExpress.XtraBars.ToolbarForm.ToolbarFormControl"});
            // 
            // dockPanelDebugger
            // 
            this.dockPanelDebugger.Controls.Add(this.dockPanel3_Container);
            this.dockPanelDebugger.Dock = DevExpress.XtraBars.Docking.DockingStyle.Top;
            this.dockPanelDebugger.ID = new System.Guid("0886da87-9815-4221-86b0-c4e879adc7a0");
            this.dockPanelDebugger.Location = new System.Drawing.Point(0, 21);
            this.dockPanelDebugger.Name = "dockPanelDebugger";
            this.dockPanelDebugger.Options.ShowCloseButton = false;
            this.dockPanelDebugger.OriginalSize = new System.Drawing.Size(200, 200);
            this.dockPanelDebugger.Size = new System.Drawing.Size(1598, 200);
            this.dockPanelDebugger.Text = "Debugging";
            // 
            // dockPanel3_Container
            // 
            this.dockPanel3_Container.Controls.Add(this.tabPaneDebug);
            this.dockPanel3_Container.Location = new System.Drawing.Point(3, 26);
            this.dockPanel3_Container.Name = "dockPanel3_Container";
            this.dockPanel3_Container.Size = new System.Drawing.Size(1592, 170);
            this.dockPanel3_Container.TabIndex = 0;
            // 
            // dockPanel1
            // 
            this.dockPanel1.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.dockPanel1.ID = new System.Guid("4b7b4a4f-d841-4108-b06a-994f909f8f7b");
            this.dockPanel1.Location = new System.Drawing.Point(0, 0);
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.Size = new System.Drawing.Size(200, 200);
            // 
            // controlContainer1
            // 
            this.controlContainer1.Location = new System.Drawing.Point(0, 0);
            this.controlContainer1.Name = "controlContainer1";
            this.controlContainer1.Size = new System.Drawing.Size(200, 100);
            this.controlContainer1.TabIndex = 0;
            // 
            // windowsUIButtonPanel1
            // 
            this.windowsUIButtonPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            imageOptions1.Image = global::TestStatusDisplay.Properties.Resources.score_board;
            imageOptions2.Image = global::TestStatusDisplay.Properties.Resources.camera2;
            imageOptions3.Image = global::TestStatusDisplay.Properties.Resources.Build;
            imageOptions4.Image = global::TestStatusDisplay.Properties.Resources.bullet_triangle;
            imageOptions5.Image = global::TestStatusDisplay.Properties.Resources.bullet_square;
            imageOptions6.Image = global::TestStatusDisplay.Properties.Resources.arrow2_up_left;
            imageOptions7.Image = global::TestStatusDisplay.Properties.Resources.arrow2_down;
            imageOptions8.Image = global::TestStatusDisplay.Properties.Resources.arrow2_down_right;
            imageOptions9.Image = global::TestStatusDisplay.Properties.Resources.delete;
            imageOptions10.Image = global::TestStatusDisplay.Properties.Resources.folder_document;
            this.windowsUIButtonPanel1.Buttons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraBars.Docking2010.WindowsUIButton("Details", true, imageOptions1, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", 0, true, null, true, false, true, "Details", -1, false),
            new DevExpress.XtraBars.Docking2010.WindowsUIButton("Snapshot", true, imageOptions2, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", 1, true, null, true, false, true, "Snapshot", -1, false),
            new DevExpress.XtraBars.Docking2010.WindowsUIButton("Build", true, imageOptions3, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", 2, true, null, true, false, true, "Build", -1, false),
            new DevExpress.XtraBars.Docking2010.WindowsUISeparator(null, true, 3),
            new DevExpress.XtraBars.Docking2010.WindowsUIButton("Run", true, imageOptions4, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", 5, true, null, true, false, true, "Run", -1, false),
            new DevExpress.XtraBars.Docking2010.WindowsUIButton("Stop", true, imageOptions5, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", 6, true, null, true, false, true, "Stop", -1, false),
            new DevExpress.XtraBars.Docking2010.WindowsUIButton("Step Out", true, imageOptions6, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", 7, true, null, true, false, true, "StepOut", -1, false),
            new DevExpress.XtraBars.Docking2010.WindowsUIButton("Step Over", true, imageOptions7, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", 8, true, null, true, false, true, "StepOver", -1, false),
            new DevExpress.XtraBars.Docking2010.WindowsUIButton("Step Into", true, imageOptions8, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", 9, true, null, true, false, true, "StepInto", -1, false),
            new DevExpress.XtraBars.Docking2010.WindowsUIButton("Clear", true, imageOptions9, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "Clear Breakpoints", 10, true, null, true, false, false, "ClearBreakpoints", -1, false),
            new DevExpress.XtraBars.Docking2010.WindowsUIButton("Open", true, imageOptions10, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", 4, true, null, true, false, true, "Open", -1, false)});
            this.windowsUIButtonPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowsUIButtonPanel1.ForeColor = System.Drawing.Color.White;
            this.windowsUIButtonPanel1.Location = new System.Drawing.Point(0, 626);
            this.windowsUIButtonPanel1.Name = "windowsUIButtonPanel1";
            this.windowsUIButtonPanel1.Size = new System.Drawing.Size(1598, 87);
            this.windowsUIButtonPanel1.TabIndex = 16;
            this.windowsUIButtonPanel1.Text = "windowsUIButtonPanel1";
            this.windowsUIButtonPanel1.UseButtonBackgroundImages = false;
            this.windowsUIButtonPanel1.ButtonClick += new DevExpress.XtraBars.Docking2010.ButtonEventHandler(this.windowsUIButtonPanel1_ButtonClick);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1598, 736);
            this.Controls.Add(this.windowsUIButtonPanel1);
            this.Controls.Add(this.dockPanelDebugger);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IconOptions.Image = global::TestStatusDisplay.Properties.Resources.icon2;
            this.IsMdiContainer = true;
            this.MinimumSize = new System.Drawing.Size(1024, 768);
            this.Name = "frmMain";
            this.Text = "VCL Scope";
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.frmMain_PreviewKeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemToggleSwitch1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTests)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuProc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBreakpoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuBreakpoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewWatch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuWatch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPaneDebug)).EndInit();
            this.tabPaneDebug.ResumeLayout(false);
            this.tabBreakpoints.ResumeLayout(false);
            this.tabWatch.ResumeLayout(false);
            this.tabActiveTests.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.circularGauge1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleBackgroundLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleComponent3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleBackgroundLayerComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelComponent3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleRangeBarComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.arcScaleSpindleCapComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabbedMdiManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.dockPanelDebugger.ResumeLayout(false);
            this.dockPanel3_Container.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar barStatus;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        /// <summary>
        /// Rate selector whose item position maps to a REFRESH_RATE.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem barRate;
        private DevExpress.XtraBars.PopupMenu popupMenuProc;

        #endregion

        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent arcScaleComponent1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent arcScaleComponent2;
        private DevExpress.XtraGauges.Win.Gauges.Circular.CircularGauge circularGauge1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent arcScaleBackgroundLayerComponent1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent arcScaleComponent3;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleBackgroundLayerComponent arcScaleBackgroundLayerComponent2;
        private DevExpress.XtraGauges.Win.Base.LabelComponent labelComponent1;
        private DevExpress.XtraGauges.Win.Base.LabelComponent labelComponent2;
        private DevExpress.XtraGauges.Win.Base.LabelComponent labelComponent3;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleRangeBarComponent arcScaleRangeBarComponent1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleSpindleCapComponent arcScaleSpindleCapComponent1;
        private DevExpress.XtraBars.BarButtonItem menuAbortProc;
        private DevExpress.XtraBars.BarButtonItem menuViewProc;

        private DevExpress.XtraBars.BarButtonItem barDetails;
        private DevExpress.XtraBars.BarButtonItem barSnaphot;
        private DevExpress.XtraBars.BarStaticItem barStaticItemStatus;
        private DevExpress.XtraBars.BarStaticItem barStaticItemBlackbox;
        private DevExpress.XtraBars.BarStaticItem barStaticItemSysTime;
        private DevExpress.XtraBars.BarStaticItem barStaticItemActiveLimits;
        private DevExpress.XtraBars.BarStaticItem barStaticItemProcs;
        private DevExpress.XtraBars.BarStaticItem barStaticItemExceptions;

        /// <summary>
        /// Its checked state switches the running-time column format and is saved as FormatTime.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem menuFormatTime;
        private DevExpress.XtraBars.BarToggleSwitchItem barDebugging;

        private DevExpress.XtraTabbedMdi.XtraTabbedMdiManager xtraTabbedMdiManager1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemRate;
        /// <summary>
        /// UpdateData refreshes the watch and breakpoint grids only while their tab is selected.
        /// </summary>
        private DevExpress.XtraBars.Navigation.TabPane tabPaneDebug;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabBreakpoints;
        private System.Windows.Forms.DataGridView dataGridViewBreakpoints;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabWatch;
        private System.Windows.Forms.DataGridView dataGridViewWatch;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabActiveTests;
        private System.Windows.Forms.DataGridView dataGridViewTests;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.Docking.DockPanel dockPanel1;
        private DevExpress.XtraBars.Docking.ControlContainer controlContainer1;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelDebugger;
        private DevExpress.XtraBars.Docking.ControlContainer dockPanel3_Container;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraBars.Docking2010.WindowsUIButtonPanel windowsUIButtonPanel1;
        private DevExpress.XtraBars.BarMdiChildrenListItem barMdiChildrenListItem1;
        private DevExpress.XtraBars.BarButtonItem menuWatch_ModifyValue;
        private DevExpress.XtraBars.PopupMenu popupMenuWatch;
        private DevExpress.XtraBars.PopupMenu popupMenuBreakpoints;
        private DevExpress.XtraBars.BarButtonItem menuBreakpointEnable;
        private DevExpress.XtraBars.BarButtonItem menuBreakpointDisable;
        private DevExpress.XtraBars.BarButtonItem menuBreakpointDelete;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem menuBreakpointEnableAll;
        private DevExpress.XtraBars.BarButtonItem menuBreakpointDisableAll;
        private DevExpress.XtraBars.BarButtonItem menuBreakpointDeleteAll;
        private DevExpress.XtraBars.BarEditItem barToggleDebugEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemToggleSwitch repositoryItemToggleSwitch1;
    }
}
